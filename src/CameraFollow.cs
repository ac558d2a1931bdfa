using UnityEngine;

/// <summary>
/// Holds the target of the camera that it sits on.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public Transform target;

    public void SetPlayerAsTarget()
    {
        target = FindObjectOfType<GameManager_Controller>().player.transform;
    }
}
