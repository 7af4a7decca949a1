using UnityEngine;

/// <summary>
/// Keeps its object turned toward the main camera.
/// </summary>
public class FaceCamera : MonoBehaviour
{
    void LateUpdate()
    {
        transform.LookAt(Camera.main.transform.position);
    }
}
