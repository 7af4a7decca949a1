using UnityEngine;

/// <summary>
/// A health bar that stands above the last enemy hit; the bar's x scale is the share of HP left.
/// </summary>
public class DamageMeter : MonoBehaviour
{
    public Transform m_Bar;
    public float m_Height = 2.5f;

    Transform m_Target;
    MovingObject m_Object;

    public void init(Transform i_Target, MovingObject i_Object)
    {
        m_Target = i_Target;
        m_Object = i_Object;
    }

    void Update()
    {
        if (m_Object != null)
        {
            transform.position = m_Target.position + Vector3.up * m_Height;
            m_Bar.localScale = new Vector3((float)m_Object.m_HP / m_Object.m_MaxHP, 1.0f, 1.0f);
        }
    }
}
