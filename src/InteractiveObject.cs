using UnityEngine;

/// <summary>
/// Something in the level the knight can act on within its range.
/// </summary>
public class InteractiveObject : MonoBehaviour
{
    public enum Type
    {
        breakable,
    }

    public Type m_Type;
    public float m_Range = 2.0f;

    public bool IsInRange(Vector3 i_Pos)
    {
        return Vector3.Distance(transform.position, i_Pos) <= m_Range;
    }

    /// <summary>A breakable breaks: it leaves the level.</summary>
    public void DoInteraction()
    {
        if (m_Type == Type.breakable)
        {
            gameObject.SetActive(false);
        }
    }
}
