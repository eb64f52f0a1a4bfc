using UnityEngine;

/// <summary>
/// Plays the game's sound effects through its AudioSource, one clip per SoundType.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
    public static SoundPlayer instance;

    public enum SoundType { button, jump, figure, win, death }

    // In SoundType order.
    [SerializeField] AudioClip[] clips;

    AudioSource audioSource;

    private void Awake()
    {
        instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    public void PlaySound(SoundType type)
    {
        audioSource.PlayOneShot(clips[(int)type]);
    }
}
