using UnityEngine;

/// <summary>
/// The jousting waves around the horse while a charge winds up: shown one after another, the last
/// when the wind-up time is up.
/// </summary>
public class JoustingTimeAdjust : MonoBehaviour
{
    public GameObject[] m_Waves;

    float m_WaveDelay;
    int m_Shown;

    public void StartCharge(float i_Seconds)
    {
        CancelCharge();
        m_WaveDelay = i_Seconds / Mathf.Max(m_Waves.Length - 1, 1);
        ShowNextWave();
    }

    public void CancelCharge()
    {
        CancelInvoke("ShowNextWave");
        m_Shown = 0;
        foreach (GameObject wave in m_Waves)
        {
            wave.SetActive(false);
        }
    }

    void ShowNextWave()
    {
        m_Waves[m_Shown].SetActive(true);
        m_Shown++;
        if (m_Shown < m_Waves.Length)
        {
            Invoke("ShowNextWave", m_WaveDelay);
        }
    }
}
