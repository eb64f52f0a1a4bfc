using UnityEngine;

/// <summary>
/// Any trigger entry ends the run as a loss and plays the death sound.
/// </summary>
public class DeathZone : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        FindObjectOfType<GameManager>().TryToLose();
        FindObjectOfType<SoundPlayer>().PlaySound(SoundPlayer.SoundType.death);
    }
}
