using UnityEngine;

/// <summary>
/// One room of the level.
/// </summary>
public class Room : MonoBehaviour
{
    public Transform __transform;

    void Awake()
    {
        __transform = transform;
    }
}
