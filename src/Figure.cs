/*
 * Marks a platform figure as reached. The first collision plays a sound, swaps to the active
 * sprite, shows particles and reports to GameManager, which counts the remaining figures down
 * toward the win and adds score. Leaving a trigger or a collision makes the collider solid again,
 * undoing the trigger state Cat sets when jumping off.
 */
using UnityEngine;

public class Figure : MonoBehaviour
{
    [SerializeField] Sprite activeSprite;
    [SerializeField] Color figureColor;

    [SerializeField] GameObject particles;

    bool isActivated;

    SoundPlayer soundPlayer;

    private void Start()
    {
        soundPlayer = FindObjectOfType<SoundPlayer>();
        // worldPositionStays false keeps the particles' local offset, so they sit relative to this
        // figure.
        particles.transform.SetParent(transform, false);
    }

    public Color FigureColor { get { return figureColor; } }

    private void OnTriggerExit2D(Collider2D collision)
    {
        GetComponent<Collider2D>().isTrigger = false;
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        GetComponent<Collider2D>().isTrigger = false;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!isActivated)
        {
            soundPlayer.PlaySound(SoundPlayer.SoundType.figure);
            isActivated = true;
            GetComponent<SpriteRenderer>().sprite = activeSprite;
            if (particles != null)
                particles.SetActive(true);

            FindObjectOfType<GameManager>().figures--;
            // A player hit gives 15 points, matching the 15 per figure in GameManager's maxScore.
            // Any other object gives 20 and raises maxScore by 5, so the extra points stay inside
            // the progress bar's range.
            if (collision.gameObject.tag == "Player")
            {
                FindObjectOfType<GameManager>().score += 15;
            }
            else
            {
                FindObjectOfType<GameManager>().score += 20;
                FindObjectOfType<GameManager>().maxScore += 5;
            }
            GameManager.instance.ShowCurrentScores();
        }
    }
}
