using UnityEngine;

/// <summary>
/// A door that opens when the player reaches it.
/// </summary>
public class Door : MonoBehaviour
{
    public void DoInteraction()
    {
        gameObject.SetActive(false);
    }
}
