/*
 * A level with no saved result shows the lock. An unlocked level shows its info and lights one
 * star per earned star, leaving the rest as set in the prefab. PlaySound plays the button sound
 * through SoundPlayer.
 */
using UnityEngine;

/// <summary>
/// Level button that reads the result GameData saved under the level name (stars plus one) and shows
/// a lock or lit stars.
/// </summary>
public class LevelIco : MonoBehaviour
{

    [SerializeField] string levelName;
    [SerializeField] GameObject infoObj;
    [SerializeField] GameObject lockObj;

    [SerializeField] GameObject star1Light;
    [SerializeField] GameObject star1Dark;
    [SerializeField] GameObject star2Light;
    [SerializeField] GameObject star2Dark;
    [SerializeField] GameObject star3Light;
    [SerializeField] GameObject star3Dark;

    SoundPlayer soundPlayer;

    private void Awake()
    {
        soundPlayer = FindObjectOfType<SoundPlayer>();

        // A stored 0 (never saved) gives -1 and the lock. A stored 1 gives 0 stars, unlocked with
        // no star lit. A stored 4 gives 3 lit stars.
        int stars = PlayerPrefs.GetInt(levelName, 0) - 1;
        if (stars == -1)
        {
            Locked();
        }
        else
        {
            Unlocked(stars);
        }
    }

    void Locked()
    {
        infoObj.SetActive(false);
        lockObj.SetActive(true);
    }

    void Unlocked(int stars)
    {
        infoObj.SetActive(true);
        lockObj.SetActive(false);

        if (stars >= 1)
        {
            star1Dark.SetActive(false);
            star1Light.SetActive(true);
        }
        if (stars >= 2)
        {
            star2Dark.SetActive(false);
            star2Light.SetActive(true);
        }
        if (stars >= 3)
        {
            star3Dark.SetActive(false);
            star3Light.SetActive(true);
        }
    }

    //播放音效
    public void PlaySound()
    {
        soundPlayer.PlaySound(SoundPlayer.SoundType.button);
    }
}
