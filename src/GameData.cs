/*
 * Keeps coins and level results in PlayerPrefs behind a static instance. The coin property reads
 * and writes the saved value directly, defaulting to 100. Save records a level's best result as
 * stars plus one, so 0 means the level was never unlocked.
 */
using UnityEngine;

public class GameData : MonoBehaviour
{
    public static GameData instance;

    int coinsNumber;

    private void Awake()
    {
        instance = this;
    }

    //金币数据
    public int CoinsNumber
    {
        get { return PlayerPrefs.GetInt("coins", 100); }
        set
        {
            coinsNumber = value;
            PlayerPrefs.SetInt("coins", coinsNumber);
        }
    }

    //关卡完成情况保存
    public void Save(string level, int stars)
    {
        // Example: stars 2 stores 3, and a later 1-star run does not lower it. Stars 0 stores 1,
        // which unlocks the level with no stars and also records it under "last".
        int userStars = 1 + stars;

        if (PlayerPrefs.GetInt(level, 0) < userStars)
        {
            PlayerPrefs.SetInt(level, userStars);
        }

        if (1 == userStars)
        {
            PlayerPrefs.SetString("last", level);
        }

        PlayerPrefs.Save();
    }

    public bool ReduceCoins(int number)
    {
        // With the default 100 coins, ReduceCoins(20) leaves 80 and returns true; with 10 coins it
        // returns false and nothing changes.
        if (CoinsNumber >= number)
        {
            CoinsNumber -= number;
            Debug.Log(CoinsNumber + "  金币");
            return true;
        }
        else
        {
            return false;
        }
    }

    public void AddCoins(int value)
    {
        CoinsNumber += value;
    }

    public void OnDestroy()
    {
        PlayerPrefs.SetString("ApplicationExit", "Exit");
    }
}
