using UnityEngine;

/// <summary>
/// Something the player picks up by touching it.
/// </summary>
public abstract class AbstractCollectable : MonoBehaviour
{
    public abstract void DoCollect(int i_PlayerIndex);
}
