/*
 * Moves the camera smoothly toward the target plus a fixed offset each frame while following is
 * on. StopFollow freezes the camera where it is and StartFollow resumes; both are called through
 * the static instance.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public static CameraFollow instance;

    [SerializeField] Transform target;
    [SerializeField] Vector3 offset;
    public float smoothTime = 1f;
    Vector3 velocity = Vector3.zero;
    private bool isFollow = true;

    private void Update()
    {
        if (isFollow)
        {
            Vector3 targetPosition = target.position + offset;
            transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, smoothTime);
        }
    }

    public void StopFollow()
    {
        isFollow = false;
    }
    public void StartFollow()
    {
        isFollow = true;
    }

    private void Awake()
    {
        instance = this;
    }
}
