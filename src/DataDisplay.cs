/*
 * Fills the menu labels from saved preferences with the running total score and the label of the
 * next level to play. It also asks ServicesManager, if one exists, to show its banners.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataDisplay : MonoBehaviour
{
    public Text totalScore;
    public Text currentLevel;

    GameManager gameManager;

    private void Awake()
    {
        totalScore.text = PlayerPrefs.GetInt("totalScore", 0).ToString();
        // "Last" holds the next level as e.g. "CurrencyLevel7", shown through its key "lv7".
        currentLevel.text = ConvertFromData(PlayerPrefs.GetString("Last", "CurrencyLevel1").Replace("CurrencyLevel", "lv"));
    }

    private void Start()
    {
        // ServicesManager.instance is null when no services object exists, and in that case no
        // banners are requested.
        if (ServicesManager.instance != null)
        {
            ServicesManager.instance.ShowBannerAdmob();
            ServicesManager.instance.ShowBannerUnityAds();
        }
    }
    /// <summary>
    /// Maps the keys lv1 through lv30 to their LEVEL labels. Once level 30 is won, "Last" becomes
    /// CurrencyLevel31, which gives lv31 and the default text.
    /// </summary>
    string ConvertFromData(string name)
    {
        switch (name)
        {
            case "lv1":
                return "LEVEL 1";
            case "lv2":
                return "LEVEL 2";
            case "lv3":
                return "LEVEL 3";
            case "lv4":
                return "LEVEL 4";
            case "lv5":
                return "LEVEL 5";
            case "lv6":
                return "LEVEL 6";
            case "lv7":
                return "LEVEL 7";
            case "lv8":
                return "LEVEL 8";
            case "lv9":
                return "LEVEL 9";
            case "lv10":
                return "LEVEL 10";
            case "lv11":
                return "LEVEL 11";
            case "lv12":
                return "LEVEL 12";
            case "lv13":
                return "LEVEL 13";
            case "lv14":
                return "LEVEL 14";
            case "lv15":
                return "LEVEL 15";
            case "lv16":
                return "LEVEL 16";
            case "lv17":
                return "LEVEL 17";
            case "lv18":
                return "LEVEL 18";
            case "lv19":
                return "LEVEL 19";
            case "lv20":
                return "LEVEL 20";
            case "lv21":
                return "LEVEL 21";
            case "lv22":
                return "LEVEL 22";
            case "lv23":
                return "LEVEL 23";
            case "lv24":
                return "LEVEL 24";
            case "lv25":
                return "LEVEL 25";
            case "lv26":
                return "LEVEL 26";
            case "lv27":
                return "LEVEL 27";
            case "lv28":
                return "LEVEL 28";
            case "lv29":
                return "LEVEL 29";
            case "lv30":
                return "LEVEL 30";

            // Also reached for any stored value not of the CurrencyLevel form, since Replace only
            // strips that prefix.
            default:
                return "NO MORE LEVELS =(";
        }
    }
}
