using UnityEngine;

/// <summary>
/// IntroDialogue loads the scene named after a value, so InGame is also the fight scene's name.
/// </summary>
public enum GameState
{
    InGame,
    card_fllping
}
