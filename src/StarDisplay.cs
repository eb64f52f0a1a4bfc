using UnityEngine;

/// <summary>
/// Lights as many of its stars as the result GameData saved for a level.
/// </summary>
public class StarDisplay : MonoBehaviour
{
    [SerializeField] GameObject[] stars;

    public void ShowStars(int level)
    {
        // GameData.Save stores stars plus one under "CurrencyLevel" plus the level number.
        int count = PlayerPrefs.GetInt("CurrencyLevel" + level, 1) - 1;

        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < count);
        }
    }
}
