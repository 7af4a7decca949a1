using UnityEngine;

/// <summary>
/// The game's run: tournament or not, paused, started, and its end.
/// </summary>
public class GameplayManager : Singleton<GameplayManager>
{
    public bool IsTournament { get; set; }
    public bool IsGamePaused { get; set; }
    public bool IsGameStarted { get; set; }

    void Start()
    {
        IsGameStarted = true;
    }

    public void doEndGame(bool i_Success)
    {
        IsGameStarted = false;
        Debug.Log(i_Success ? "Game ended: success" : "Game ended: failed");
    }
}
