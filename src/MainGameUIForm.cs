using UnityEngine;

/// <summary>
/// The game form's entry: loads a level through the GameManager beside it.
/// </summary>
public class MainGameUIForm : MonoBehaviour
{
    /// <summary>
    /// Loads the level stored under "Last", e.g. "CurrencyLevel7" gives 7; the first level when none is stored.
    /// </summary>
    public void Init()
    {
        string[] last = PlayerPrefs.GetString("Last", "CurrencyLevel1").Split(new char[] { 'l' });

        LoadLevelsGame(System.Convert.ToInt16(last[last.Length - 1]));
    }

    public void LoadLevelsGame(int level)
    {
        GetComponent<GameManager>().LoadLevelMap(level);
    }
}
