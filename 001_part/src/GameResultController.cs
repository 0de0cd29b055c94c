using UnityEngine;

public class GameResultController : MonoBehaviour
{
    public GameObject resultPanel;

    public void ShowResultPanel(bool win)
    {
        resultPanel.SetActive(true);
        Debug.Log(win ? "YOU WIN" : "YOU LOSE");
    }
}
