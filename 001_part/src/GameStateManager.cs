using UnityEngine;
using System.Collections.Generic;

public class GameStateManager : MonoBehaviour
{
    public static GameStateManager Instance { get; private set; }

    private List<GameState> states = new List<GameState>();

    /// <summary>
    /// The newest state added; InGame while none is held.
    /// </summary>
    public GameState CurrentState
    {
        get { return states.Count > 0 ? states[states.Count - 1] : GameState.InGame; }
    }

    // Kept across scene loads: the menu adds the state, the fight scene reads it.
    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void AddState(GameState state)
    {
        states.Add(state);
    }

    public void SetState(GameState state)
    {
        states.Clear();
        states.Add(state);
    }
}
