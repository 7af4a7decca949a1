using UnityEngine;

/// <summary>
/// The player's progression: the save info, and the test mode that keeps the scene's stats.
/// </summary>
public class ProgressionManager : Singleton<ProgressionManager>
{
    public bool m_TestMode;

    public SaveGameInfo SaveGameInfo { get; set; } = new SaveGameInfo();
}
