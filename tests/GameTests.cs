/*
 * Drives the jumping game end to end by passing text commands such as play, tap, land 1, right,
 * fall, wait and click to Host.Run. Each test then checks three things: the text Host.Screen()
 * gives for the visible UI, everything written to Console, and the values left in PlayerPrefs and
 * GameData. Play runs commands strictly in order. Win is a fixed run that lights both figures of
 * the first level. The helpers look up the cat, the manager and the figures again on every use,
 * because the tests rebuild scenes and respawn the cat between steps.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// One test a job of ../shared/JOBS.md, then the rules those jobs rest on. Each test starts from clean
// PlayerPrefs and a new scene built by the example; the tests of one class run one at a time.
public class GameTests
{
    /// <summary>
    /// Collects all Console output of one test, so sound, ad and analytics messages can be searched
    /// for or counted afterwards.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Prefs are cleared and Console is redirected before the scene is built, so the build
        // reads empty prefs and anything it prints on start-up is captured.
        PlayerPrefs.DeleteAll();
        Console.SetOut(output);
        Host.BuildScene();
    }

    static void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Run(command);
        }
    }

    static Cat Player => Object.FindObjectOfType<Cat>();
    static GameManager Manager => GameManager.instance;
    /// <summary>
    /// The number is 1-based and indexes the order FindObjectsOfType returns, so figure 1 is
    /// element 0. A number of 0 or one above the figure count throws.
    /// </summary>
    static GameObject FigureAt(int number) => Object.FindObjectsOfType<Figure>()[number - 1].gameObject;
    /// <summary>
    /// Counts non-overlapping occurrences as pieces minus one, e.g. "a|b|c" split on "|" gives 3
    /// pieces, so 2. Text without the part, or empty text, gives 0.
    /// </summary>
    static int Count(string text, string part) => text.Split(part).Length - 1;

    void Win()
    {
        // Lands on figure 1, jumps right onto figure 2, then waits 2 seconds. Lighting both
        // figures of the first level ends it with 30 points.
        Play("play", "tap", "land 1", "right", "land 2", "wait 2");
    }

    [Fact]
    public void StartLevelLoadsTheStoredLevelWithTheCarriedScore()
    {
        PlayerPrefs.SetString("Last", "CurrencyLevel2");
        PlayerPrefs.SetInt("GameVectoryGetScore", 40);
        Play("play");
        Assert.Equal(3, Manager.figures);
        // With 40 carried and 3 figures, 85 fits a maximum of the carried score plus 15 for each
        // figure: 40 + 3 × 15.
        Assert.Equal(85, Manager.maxScore);
        Assert.Equal(14, Player.transform.position.y);
        // Here and in the camera-widening test, the expected background scale is always the
        // orthographic size divided by 8: 24 gives 3, 25 gives 3.125 and 16 gives 2.
        Assert.Equal(3, CameraResize.instance.bg.localScale.x);
        Assert.Contains("[MainGameUIForm] | camera 24 | Tap Screen | Game Panel | Score: 分数 40 | Progress 0.00", Host.Screen());
    }

    [Fact]
    public void TheCatHangsUntilTheFirstTap()
    {
        Play("play", "wait 1");
        Assert.Equal(0, Player.GetComponent<Rigidbody2D>().gravityScale);
        Assert.Contains("Tap Screen", Host.Screen());
        Play("tap");
        Assert.Equal(8, Player.GetComponent<Rigidbody2D>().gravityScale);
        Assert.DoesNotContain("Tap Screen", Host.Screen());
    }

    [Fact]
    public void JumpLeavesTheFigureThroughATriggerThatTurnsSolidAgain()
    {
        Play("play", "tap", "land 1", "left");
        Assert.Contains("sound: jump", output.ToString());
        Assert.Equal(-10, Player.GetComponent<Rigidbody2D>().velocity.x);
        Assert.Equal(-1, Player.transform.localScale.x);
        Assert.True(FigureAt(1).GetComponent<Collider2D>().isTrigger);
        Play("wait 0.2");
        Assert.False(FigureAt(1).GetComponent<Collider2D>().isTrigger);
    }

    [Fact]
    public void TwoJumpsFromEachLandingAndNoneAfterAWin()
    {
        // There are three jump requests from one landing (the button and two taps of right), but
        // only two jump sounds.
        Play("play", "tap", "land 1", "click JumpRight", "right", "right");
        Assert.Equal(2, Count(output.ToString(), "sound: jump"));
        // After the win, a further jump request makes no sound, so the count stays at 2.
        Play("land 2", "wait 2", "left");
        Assert.Equal(2, Count(output.ToString(), "sound: jump"));
    }

    [Fact]
    public void LandingStandsOnTheFigureAndRidesAlong()
    {
        Play("play", "tap", "land 1");
        Assert.Same(FigureAt(1).transform, Player.transform.parent);
        // The figure is moved by hand, and the cat follows because it is parented to the figure,
        // ending 1 unit above the figure's new position.
        FigureAt(1).transform.position = new Vector3(20, 0, 0);
        Play("wait 0.1");
        Assert.Equal(new Vector3(20, 1, 0), Player.transform.position);
    }

    [Fact]
    public void OnlyTheFirstContactAfterAJumpLands()
    {
        // A second contact with no jump in between does not re-parent the cat. Only after a jump
        // does touching figure 2 count as a landing.
        Play("play", "tap", "land 1", "land 2");
        Assert.Same(FigureAt(1).transform, Player.transform.parent);
        Play("right", "land 2");
        Assert.Same(FigureAt(2).transform, Player.transform.parent);
    }

    [Fact]
    public void LightingAFigureScoresItOnce()
    {
        Play("play", "tap", "land 1");
        Assert.True(FigureAt(1).transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("lit", FigureAt(1).GetComponent<SpriteRenderer>().sprite.name);
        // One of two figures lit gives progress 0.50.
        Assert.Contains("Score: 分数 15 | Progress 0.50", Host.Screen());
        // Landing again on a figure that is already lit adds no figure, no score and no second
        // sound.
        Play("right", "land 1");
        Assert.Equal(1, Manager.figures);
        Assert.Equal(15, Manager.score);
        Assert.Equal(1, Count(output.ToString(), "sound: figure"));
    }

    [Fact]
    public void AFigureLitByAnythingElseGivesTwentyAndRaisesMaxScore()
    {
        // Lighting by a hit instead of a landing gives 20, not 15. The maximum goes from 2 × 15 =
        // 30 up to 35, the extra 5 of that bonus.
        Play("play", "hit 1");
        Assert.Equal(20, Manager.score);
        Assert.Equal(35, Manager.maxScore);
    }

    [Fact]
    public void TheBarMeasuresOnlyThisLevelsGain()
    {
        PlayerPrefs.SetInt("GameVectoryGetScore", 100);
        Play("play", "tap", "land 1");
        // 100 is carried in and one of two figures is lit. The bar shows 15 of 30 = 0.5, not 115
        // of 130, so the carried score is left out of it.
        Assert.Equal(0.5f, Manager.fillImage.fillAmount);
    }

    [Fact]
    public void WinSavesTheResultAndCarriesTheScore()
    {
        Win();
        Assert.Contains("sound: win", output.ToString());
        Assert.Contains("camera 16 | Pause Button | Win Panel | Score: 30 | Best: 30 | Level: 1 | Star Bar | Star 1 | Star 2 | Star 3", Host.Screen());
        // The stored level values fit stars plus one, with 0 meaning locked. Three stars store 4,
        // and the next level is unlocked with 1.
        Assert.Equal(4, PlayerPrefs.GetInt("CurrencyLevel1"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrencyLevel2"));
        Assert.Equal(30, PlayerPrefs.GetInt("CurrencyLevel1Score"));
        Assert.Equal(30, PlayerPrefs.GetInt("totalScore"));
        Assert.Equal("CurrencyLevel2", PlayerPrefs.GetString("Last"));
        Play("click OnNextLevelButtonClickHandler");
        Assert.Equal(30, Manager.score);
        Assert.Equal(3, Manager.figures);
        Play("tap", "land 1", "right", "land 2", "left", "land 3", "wait 2");
        // The second level ends at 30 carried plus 3 × 15 = 75. totalScore holds 75, not the sum
        // 30 + 75.
        Assert.Equal(75, PlayerPrefs.GetInt("totalScore"));
    }

    [Fact]
    public void PastTheLastMapTheLastOneRepeats()
    {
        Play("level 3");
        Assert.Equal(3, Manager.figures);
        Assert.Contains("camera 24", Host.Screen());
    }

    [Fact]
    public void FallingOffersTheReviveThenLoses()
    {
        PlayerPrefs.SetInt("GameVectoryGetScore", 50);
        PlayerPrefs.SetString("Last", "CurrencyLevel2");
        // With 50 carried and one landing, the score is 65. The coin-revive button appears only
        // after about 2.5 seconds. The loss follows about 2.5 seconds after that, and it resets
        // the carried score to 0.
        Play("level 1", "land 1", "fall");
        Assert.Contains("sound: death", output.ToString());
        Assert.EndsWith("Revive Panel", Host.Screen());
        Play("wait 2.6");
        Assert.EndsWith("Revive Panel | Coin Revive Button", Host.Screen());
        Play("wait 2.5");
        Assert.EndsWith("Pause Button | Lose Panel | Score: 65 | Level: 1 | Best: 65", Host.Screen());
        Assert.Equal(0, PlayerPrefs.GetInt("GameVectoryGetScore"));
    }

    [Theory]
    [InlineData("SecondChance", "ad: full screen", 100)]
    [InlineData("OnCoinsRespwnButtonClickHandler", "80  金币", 80)]
    public void ReviveRespawnsTheCatAndCancelsTheLoss(string button, string shown, int coins)
    {
        // Coins start at 100, as the coin test also shows. The ad revive leaves them at 100, and
        // the coin revive costs 20, leaving 80.
        Play("play", "tap", "land 1", "right", "fall", "wait 3", "click " + button);
        Assert.Contains(shown, output.ToString());
        Assert.Equal(new Vector3(0, 10, 0), Player.transform.position);
        Play("right");
        Assert.Contains("sound: jump", output.ToString());
        Play("wait 6");
        // "Game Panel" is removed first, so the check fails only if a revive, lose or other panel
        // is still showing after 6 seconds.
        Assert.DoesNotContain("Panel", Host.Screen().Replace("Game Panel", ""));
        Assert.Equal(coins, GameData.instance.CoinsNumber);
    }

    [Fact]
    public void CoinReviveWithTooFewCoinsChangesNothingAndCloseLosesAtOnce()
    {
        // 10 coins is fewer than the 20 a revive costs, so the click only prints the warning and
        // leaves both the coins and the panel as they were.
        GameData.instance.CoinsNumber = 10;
        Play("play", "fall", "wait 3", "click OnCoinsRespwnButtonClickHandler");
        Assert.Contains("金币不足", output.ToString());
        Assert.EndsWith("Revive Panel | Coin Revive Button", Host.Screen());
        Assert.Equal(10, GameData.instance.CoinsNumber);
        Play("click OnClosePanelButtonClickHandler");
        Assert.Contains("Lose Panel", Host.Screen());
    }

    [Fact]
    public void PauseAndContinue()
    {
        Play("play", "click OnPauseGameButtonClickHandler");
        Assert.EndsWith("Pause Panel", Host.Screen());
        Play("click OnContinueButtonClickHandler");
        Assert.EndsWith("Pause Button", Host.Screen());
    }

    [Theory]
    [InlineData("OnTryAgainButtonClickHandler", "[MainGameUIForm]", "analytics: GameOnceMore", 0)]
    [InlineData("OnReTryButtonClickHandler", "[MainGameUIForm]", "", 0)]
    [InlineData("OnNextLevelButtonClickHandler", "[MainGameUIForm]", "analytics: NextLevel", 30)]
    [InlineData("OnHomeButtonClickHandler", "[MainMenu]", "", 0)]
    [InlineData("OnSettingButtonClickHandler", "[Settings]", "", 0)]
    [InlineData("OnLevelsButtonClickHandler", "[Levels]", "", 0)]
    public void LeavingTheLevelOpensTheNamedFormAlone(string button, string form, string reported, int carried)
    {
        Play("level 2", "land 1");
        // The carried score is set after the landing. Only Next Level keeps it (30), and every
        // other button resets it to 0.
        PlayerPrefs.SetInt("GameVectoryGetScore", 30);
        Play("click " + button);
        Assert.Equal(carried, PlayerPrefs.GetInt("GameVectoryGetScore"));
        Assert.StartsWith(form, Host.Screen());
        Assert.Equal(1, Count(Host.Screen(), "["));
        // Where the reported text is empty, Contains passes on any output, so only the analytics
        // rows check something.
        Assert.Contains(reported, output.ToString());
        // The old level's score text must be gone once the new form opens.
        Assert.DoesNotContain("分数 15", Host.Screen());
    }

    [Fact]
    public void LevelIconsShowTheSavedResults()
    {
        GameData.instance.Save("CurrencyLevel1", 2);
        GameData.instance.Save("CurrencyLevel2", 0);
        Play("play", "click OnLevelsButtonClickHandler", "click PlaySound");
        // A save of 2 stars shows two star icons and a save of 0 shows none. The never-saved third
        // level shows Lock.
        Assert.Equal("[Levels] | Level 1 | Info | Star 1 | Star 2 | Level 2 | Info | Level 3 | Lock", Host.Screen());
        Assert.Contains("sound: button", output.ToString());
    }

    [Fact]
    public void CameraFollowsUntilAStopZoneAndAgainAfterARespawn()
    {
        Play("play", "wait 1");
        Transform view = Camera.main.transform;
        Assert.InRange(view.position.y, 1, 9);
        Play("stopzone", "land 1", "wait 1");
        Vector3 stopped = view.position;
        Play("wait 1");
        Assert.Equal(stopped, view.position);
        Play("right", "fall", "click SecondChance", "wait 1");
        // After the respawn the camera moves again, even though it was held by the stop zone
        // before the fall.
        Assert.True(view.position.y > stopped.y);
    }

    [Fact]
    public void CameraWidensWhileTappingAndNarrowsAfterSixIdleSeconds()
    {
        Play("play", "hold 1");
        Assert.Equal(25, Camera.main.orthographicSize);
        Assert.Equal(3.125f, CameraResize.instance.bg.localScale.x);
        // 5.9 seconds after the last tap the camera is still wide. At 6.1 it has narrowed back to
        // 16.
        Play("wait 5.9");
        Assert.Equal(25, Camera.main.orthographicSize);
        Play("wait 0.2");
        Assert.Equal(16, Camera.main.orthographicSize);
        Assert.Equal(2, CameraResize.instance.bg.localScale.x);
    }

    [Fact]
    public void AdsBannersRewardRestoredPurchasesAndQuit()
    {
        // The owned purchase is added before the rebuild, because restored purchases are consumed
        // while the scene is built.
        TJIap.owned.Add(new TJIap.Param { product = new TJIap.Product { name = "coins", id = "coins_100" } });
        Host.BuildScene();
        Assert.Contains("purchase consumed: coins_100", output.ToString());
        Assert.Empty(TJIap.owned);
        // No banner has appeared by 1.8 seconds. By 2.0 one has, and 15 seconds later a second one
        // has.
        Play("wait 1.8");
        Assert.DoesNotContain("ad: banner", output.ToString());
        Play("wait 0.2", "wait 15");
        Assert.Equal(2, Count(output.ToString(), "ad: banner BOTTOM"));
        Play("click Reward", "escape");
        Assert.Contains("ad: full screen", output.ToString());
        Assert.True(TJApp.quitting);
    }

    [Fact]
    public void MainMenuShowsTheTotalScoreAndCurrentLevel()
    {
        PlayerPrefs.SetInt("totalScore", 120);
        PlayerPrefs.SetString("Last", "CurrencyLevel7");
        Host.BuildScene();
        // The level number comes from the trailing digits of the stored key "CurrencyLevel7".
        Assert.Equal("[MainMenu] | Total Score: 120 | Current Level: LEVEL 7", Host.Screen());
        Assert.Contains("ads: ShowBannerAdmob", output.ToString());
    }

    [Fact]
    public void CoinsAndResults()
    {
        GameData data = GameData.instance;
        data.AddCoins(5);
        // 100 starting coins plus 5 make 105. Asking for 106 fails and changes nothing, while 105
        // succeeds and leaves 0.
        Assert.False(data.ReduceCoins(106));
        Assert.True(data.ReduceCoins(105));
        Assert.Equal(0, data.CoinsNumber);
        data.Save("CurrencyLevel4", 2);
        data.Save("CurrencyLevel4", 1);
        // 2 stars store 3. The later save of 1 would store 2 and is dropped, so the higher result
        // is kept.
        Assert.Equal(3, PlayerPrefs.GetInt("CurrencyLevel4"));
        Assert.Equal("", PlayerPrefs.GetString("last"));
        data.Save("CurrencyLevel5", 0);
        Assert.Equal("CurrencyLevel5", PlayerPrefs.GetString("last"));
    }

    [Fact]
    public void UIFormsAreMadeOnceAndDestroyAllChildRemovesThemAndThePlayer()
    {
        GameObject holder = new GameObject("UI Forms");
        GameUIManager manager = holder.AddComponent<GameUIManager>();
        // One frame runs before any form is loaded, so the manager's start-up code has already
        // run.
        Engine.Frame(Host.FrameTime);
        GameObject settings = manager.LoadGameUIForm("Settings");
        settings.SetActive(false);
        // Loading the same name again returns the existing object and makes it active again,
        // rather than creating a second copy.
        Assert.Same(settings, manager.LoadGameUIForm("Settings"));
        Assert.True(settings.activeSelf);
        settings.transform.SetParent(holder.transform);
        manager.player = new GameObject("Player");
        manager.DestroyAllChild();
        // These checks use == null, the way UnityEngine.Object reports destroyed objects, rather
        // than checking for a null reference.
        Assert.True(settings == null);
        Assert.True(manager.player == null);
        Assert.Equal(0, holder.transform.childCount);
    }
}
