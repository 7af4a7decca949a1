using UnityEngine;

/// <summary>
/// A key: the player gets one more, and the key leaves the level.
/// </summary>
public class KeyCollectable : AbstractCollectable
{
    public override void DoCollect(int i_PlayerIndex)
    {
        FindObjectOfType<PlayerController>().Key++;
        Destroy(gameObject);
    }
}
