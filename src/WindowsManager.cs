using UnityEngine;

/// <summary>
/// Finds the scene's windows by id.
/// </summary>
public class WindowsManager : Singleton<WindowsManager>
{
    /// <summary>The scene's window with that id, or null.</summary>
    public MonoBehaviour GetWindow(WindowID.ID i_ID)
    {
        HudWindow hud = FindObjectOfType<HudWindow>();
        if (hud != null && hud.m_ID == i_ID)
        {
            return hud;
        }
        return null;
    }
}
