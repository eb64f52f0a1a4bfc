using UnityEngine;

/// <summary>
/// Any trigger entry offers the revive, after which the run ends as a loss, and plays the death sound.
/// </summary>
public class DeathZone : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        FindObjectOfType<GameManager>().TryToLose();
        FindObjectOfType<SoundPlayer>().PlaySound(SoundPlayer.SoundType.death);
    }
}
