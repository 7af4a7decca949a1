using UnityEngine;

/// <summary>
/// The gameplay HUD: the key count and the low-health alert.
/// </summary>
public class HudWindow : MonoBehaviour
{
    public WindowID.ID m_ID = WindowID.ID.Hud;
    public TextMesh m_KeyText;
    public GameObject m_LowHealthAlert;

    public void SetKey(int i_Key)
    {
        m_KeyText.text = i_Key.ToString();
    }

    public void StopAlert()
    {
        m_LowHealthAlert.SetActive(false);
    }
}
