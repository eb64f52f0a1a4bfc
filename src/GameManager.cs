/*
 * Runs one level of play. LoadLevelMap instantiates the map, places the player and calls Init and
 * CameraResize.Init; after that, Update drives the progress bar and starts the win sequence once
 * every Figure has been reached. Score carries from a won level into the next through
 * GameVectoryGetScore, which the win writes and the lose, retry and menu paths reset to 0. Death
 * goes through TryToLose, which offers a revive for five seconds before Lose shows the lose panel.
 * Button handlers destroy this object and load another UI form through GameRootManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public GameObject coinsRespwnButton;

    public static GameManager instance;
    public Transform mapTransform;
    public Transform playerTransform;

    public GameObject wonPanel;
    public GameObject loseAdsPanel;
    public GameObject losePanel;
    public GameObject gamePanel;
    public GameObject sliderAndPauesButtonPanel;
    public GameObject pauseSettingPauesButtonPanel;

    public Image fillImage;
    public Text scoreText;
    public Text scoreText2;
    public Text bestScoreText1;
    public Text bestScoreText2;
    public StarDisplay starBar;

    public int score;
    public int stars;
    int currentLevel;
    public float maxScore;

    public bool playerWon;

    [HideInInspector] public int figures;
    int totalScore;
    Figure[] levelFigures;
    [HideInInspector] public bool gameIsPause;
    public bool gameIsOver;
    bool init;

    int lastLevelScore;

    private void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        // Counts the Figure components in the scene. Figure decrements figures as each one is
        // reached, and maxScore assumes 15 points per figure.
        levelFigures = FindObjectsOfType<Figure>();
        figures = levelFigures.Length;
        maxScore = figures * 15;

        if (ServicesManager.instance != null)
        {
            ServicesManager.instance.InitializeAdmob();
            ServicesManager.instance.InitializeUnityAds();
        }
        init = true;

        // The score carried from the previous won level is added to both score and maxScore; for
        // example, 4 figures with 30 carried gives score 30 and maxScore 90.
        lastLevelScore = PlayerPrefs.GetInt("GameVectoryGetScore", 0);
        score += lastLevelScore;
        maxScore += score;

        ShowCurrentScores();
    }

    private void Update()
    {
        if (!init)
            return;

        // Progress counts only the points earned this level. With the numbers above, one player
        // landing makes score 45 and fills (45-30)/(90-30) = 0.25; maxScore is a float, so this is
        // not integer division.
        fillImage.fillAmount = (score - lastLevelScore) / (maxScore - lastLevelScore);

        if (figures <= 0 && !playerWon)
        {
            // playerWon is set before the coroutine's first yield, so the win sequence starts only
            // once.
            StartCoroutine(WinSteps());
        }
    }

    public void ShowCurrentScores()
    {
        scoreText.text = "分数 " + score;
    }

    IEnumerator WinSteps()
    {
        CameraResize.instance.ChangeCameraSize();
        playerWon = true;
        SoundPlayer.instance.PlaySound(SoundPlayer.SoundType.win);

        // Keys are built from the CurrencyLevel string: level 3 gives CurrencyLevel3, and its best
        // score is kept under CurrencyLevel3Score.
        GameData.instance.Save(CurrencyLevel + currentLevel, stars);

        if (ServicesManager.instance != null)
        {
            ServicesManager.instance.ShowInterstitialAdmob();
            ServicesManager.instance.ShowInterstitialUnityAds();
        }

        if (score > PlayerPrefs.GetInt(CurrencyLevel + currentLevel + "Score", 0))
        {
            PlayerPrefs.SetInt(CurrencyLevel + currentLevel + "Score", score);
        }

        // Adds only the points earned this level to the running total, since score includes the
        // carried amount.
        PlayerPrefs.SetInt("totalScore", PlayerPrefs.GetInt("totalScore", 0) + score - lastLevelScore);

        // Unlocks the next level with 0 stars, stored as 1, only if it has no saved result yet, so
        // an earlier better result is kept.
        if (PlayerPrefs.GetInt(CurrencyLevel + (currentLevel + 1), 0) == 0)
        {
            GameData.instance.Save(CurrencyLevel + (currentLevel + 1), 0);
        }

        yield return new WaitForSeconds(1);

        wonPanel.SetActive(true);

        // Passes the stored best for this level, which the check above has already raised to score
        // if this run beat it.
        wonPanel.GetComponent<WinPanel>().ShowScoreImage(PlayerPrefs.GetInt(CurrencyLevel + currentLevel + "Score", score));

        int bestScore = PlayerPrefs.GetInt("GameBestScores", 0);
        if (bestScore < score)
        {
            bestScore = score;
            PlayerPrefs.SetInt("GameBestScores", bestScore);
        }
        wonPanel.GetComponent<WinPanel>().ShowBestScoreImage(bestScore);

        wonPanel.GetComponent<WinPanel>().ShowGuanQia(currentLevel);

        // Points the menu's level label at the next level; DataDisplay reads this key.
        PlayerPrefs.SetString("Last", CurrencyLevel + (currentLevel + 1));

        gamePanel.SetActive(false);

        starBar.ShowStars(currentLevel);

        // Carries this level's final score into the next level's Init.
        PlayerPrefs.SetInt("GameVectoryGetScore", score); 
       
    }

    string CurrencyLevel = "CurrencyLevel";

    void Lose()
    {
        PlayerPrefs.SetInt("GameVectoryGetScore", 0); 

        if (ServicesManager.instance != null)
        {
            ServicesManager.instance.ShowInterstitialAdmob();
            ServicesManager.instance.ShowInterstitialUnityAds();
        }

        loseAdsPanel.SetActive(false);
        losePanel.SetActive(true);
        gamePanel.SetActive(false);

        losePanel.GetComponent<LoseUIPanel>().ShowGetScore(score);

        losePanel.GetComponent<LoseUIPanel>().ShowCurrentGuanQia(currentLevel);

        int bestScore = PlayerPrefs.GetInt("GameBestScores", 0);
        if (bestScore < score)
        {
            bestScore = score;
        }

        PlayerPrefs.SetInt("GameBestScores", bestScore);

        losePanel.GetComponent<LoseUIPanel>().ShowBestScore(bestScore);

    }

    public void TryToLose()
    {
        PlayerPrefs.SetInt("LastLoseScore", score);
        loseAdsPanel.SetActive(true);
        // AdsCount waits 2.5 s, shows the coin respawn button and starts WaitAndLose, which waits
        // another 2.5 s and then calls Lose: 5 s in total unless a revive stops the coroutines.
        StartCoroutine(AdsCount());
    }

    public void SecondChance()
    {
        PlayerPrefs.SetInt("GameVectoryGetScore", 0);

        ADsManager.instance.Reward();
        loseAdsPanel.SetActive(false);
        // StopAllCoroutines cancels the pending countdown so Lose does not run after the revive.
        StopAllCoroutines();
        FindObjectOfType<Cat>().Respawn();
    }

    float adsWaitTime = 5f;

    IEnumerator AdsCount()
    {
        if (coinsRespwnButton.activeSelf)
        {
            // The coin button stays hidden for the first half of the countdown.
            coinsRespwnButton.SetActive(false);
        }

        yield return new WaitForSeconds(adsWaitTime / 2);

        StartCoroutine(WaitAndLose());
        coinsRespwnButton.SetActive(true);
    }

    IEnumerator WaitAndLose()
    {
        yield return new WaitForSeconds(adsWaitTime / 2);
        loseAdsPanel.SetActive(false);

        Lose();
    }

    public void OnCoinsRespwnButtonClickHandler()
    {
        PlayerPrefs.SetInt("GameVectoryGetScore", 0);

        // Respawns only when 20 coins can be paid; otherwise the countdown keeps running and the
        // run still ends as a loss.
        if (GameData.instance.ReduceCoins(20))
        {
            StopAllCoroutines();
            loseAdsPanel.SetActive(false);
            FindObjectOfType<Cat>().Respawn();
        }
        else
        {
            Debug.Log("金币不足");
        }
    }

    public void OnClosePanelButtonClickHandler()
    {
        StopAllCoroutines();
        loseAdsPanel.SetActive(false);
        Lose();
    }

    public void OnPauseGameButtonClickHandler()
    {
        sliderAndPauesButtonPanel.SetActive(false);
        pauseSettingPauesButtonPanel.SetActive(true);
        gameIsPause = true;
    }
    public void OnContinueButtonClickHandler()
    {
        gameIsPause = false;
        sliderAndPauesButtonPanel.SetActive(true);
        pauseSettingPauesButtonPanel.SetActive(false);
    }

    public void OnTryAgainButtonClickHandler()
    {
        PlayerPrefs.SetInt("GameVectoryGetScore", 0);

        DestroyImmediate(gameObject);
        GameRootManager.instance.LoadUIForms("MainGameUIForm").GetComponent<MainGameUIForm>().Init();

        //TJGsa 统计

        TJGsa.Param GameOnceMore = new TJGsa.Param();

        GameOnceMore.dic["Restart"] = "失败结算再玩一次";

        GameOnceMore.id = "GameOnceMore";

        TJGsa.Event(GameOnceMore);
    }

    /// <summary>
    /// 首页
    /// </summary>
    public void OnHomeButtonClickHandler()
    {
        PlayerPrefs.SetInt("GameVectoryGetScore", 0);

        GameRootManager.instance.LoadUIForms("MainMenu");
        DestroyImmediate(gameObject);
    }

    public void OnSettingButtonClickHandler()
    {
        PlayerPrefs.SetInt("GameVectoryGetScore", 0);

        GameRootManager.instance.LoadUIForms("Settings");
        DestroyImmediate(gameObject);
    }

    public void OnLevelsButtonClickHandler()
    {
        PlayerPrefs.SetInt("GameVectoryGetScore", 0);

        GameRootManager.instance.LoadUIForms("Levels");
        DestroyImmediate(gameObject);
    }

    /// <summary>
    ///再玩一次
    /// </summary>
    public void OnReTryButtonClickHandler()
    {
        PlayerPrefs.SetInt("GameVectoryGetScore", 0);

        DestroyImmediate(gameObject);

        GameRootManager.instance.LoadUIForms("MainGameUIForm").GetComponent<MainGameUIForm>().LoadLevelsGame(currentLevel);
    }

    public void LoadLevelMap(int levelNumber)
    {
        GameObject map = Resources.Load<GameObject>("MyPrefabs/GuanQia/map_" + levelNumber);

        // Past the last existing map, the previous number is loaded instead, one step back only.
        // The player position and camera size then use that same index.
        if (!map)//如果关卡打完了
        {
            levelNumber--;

            map = Resources.Load<GameObject>("MyPrefabs/GuanQia/map_" + (levelNumber));
        }

        Instantiate(map).transform.SetParent(mapTransform, false);
        playerTransform.position = PlayerPositionManager.instance.playerPosition[levelNumber];

        // currentLevel is what WinSteps and Lose use for save keys and panel labels.
        currentLevel = levelNumber;
        Init();
        CameraResize.instance.Init(levelNumber);
    }

    public void OnNextLevelButtonClickHandler()
    {
        // Unlike the other navigation handlers, this one leaves GameVectoryGetScore as the win
        // wrote it, so the next level starts with the carried score.
        DestroyImmediate(gameObject);
        GameRootManager.instance.LoadUIForms("MainGameUIForm").GetComponent<MainGameUIForm>().Init();

        //TJGsa 统计

        TJGsa.Param NextLevelSuccess = new TJGsa.Param();
        NextLevelSuccess.dic["Next"] = "成功界面点击下一关";
        NextLevelSuccess.id = "NextLevel";


        TJGsa.Event(NextLevelSuccess);
    }

    private void OnApplicationQuit()
    {
        PlayerPrefs.SetInt("GameVectoryGetScore", 0);
    }
}
