/*
 * Freezes the shared camera follow whenever any 2D collider enters this trigger.
 */
using UnityEngine;

public class CameraStopFollowZone : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        CameraFollow.instance.StopFollow();
    }
}
