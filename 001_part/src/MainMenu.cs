/*
 * Button handlers for the menu: load scene 1 to play or restart, scene 2 for the tutorial, or
 * quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public void PlayGame()
    {
        SceneManager.LoadSceneAsync(1);
        Debug.Log("LOAD GAME");

        if (GameStateManager.Instance != null)
        {
            // PlayGame adds InGame, while RestartGame sets it and replaces whatever state was
            // there.
            GameStateManager.Instance.AddState(GameState.InGame);
        }
    }
    public void Tutorial()
    {
        SceneManager.LoadScene(2);
        Debug.Log("LOAD TUTORIAL");
    }

    public void QuitGame()
    {
        Application.Quit();
        Debug.Log("APPLICATION CLOSED");
    }
	public void RestartGame()
	{
		Debug.Log("RESTART BUTTON CLICKED");
		// Restores the time scale, which PlayerBuffController sets to 0 on death, so the reloaded
		// scene runs.
		Time.timeScale = 1;

		SceneManager.LoadSceneAsync(1);

		if (GameStateManager.Instance != null)
		{
			GameStateManager.Instance.SetState(GameState.InGame);
		}
	}
}
