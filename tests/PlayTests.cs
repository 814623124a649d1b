/*
 * These tests play the GamePlay scene frame by frame with Game's Play and Swipe helpers. A fixed
 * random seed makes the same items come in the same order, so Play can wait for a named item such
 * as a bomb, turtle or Magic Pot. They check HUD texts, the lives sprite name, statics on
 * MainClass and LevelManager, Time.timeScale, PlayerPrefs and the printed lines. Several tests
 * raise LevelManager.TargetScore after entering a level so that no score can end it early.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : Game
{
    static SwipeController Swiper { get { return Find("ScriptsHolder").GetComponent<SwipeController>(); } }
    /// <summary>
    /// The sprite name encodes the lives left, from lives5 when full down to lives0.
    /// </summary>
    static string Lives { get { return Find("Lives").GetComponent<Image>().sprite.name; } }
    static AudioSource Music { get { return Find("SoundManager").GetComponent<AudioSource>(); } }

    /// <summary>Starts a level that no score ends, to wait for what comes.</summary>
    void ToLongGame()
    {
        ToGame();
        LevelManager.TargetScore = 100000;
    }

    [Fact]
    public void ALevelIsPlayedToTheWinScreenAndItsTotalSaved()
    {
        ToGame();
        GameObject pot = Play(10, "pot");
        Swipe(pot);
        // A sliced pot is deactivated, not removed.
        Assert.False(pot.activeSelf);
        Assert.Equal("25", TextOf("HUD", "Score"));
        Assert.Equal(1, Swiper.TotalPots);

        Play(25);
        Assert.True(Shown("GameWin"));
        // The total adds 5 points per whole second left. For example, 12.7 s left gives time 12
        // and a bonus of 60.
        int time = (int)MainClass.GameTimer, total = MainClass.GameScore + time * 5;
        Assert.True(MainClass.GameScore >= 600);
        string[] shown = { "1", Swiper.TotalPots.ToString(), MainClass.GameScore.ToString(), time.ToString(), (time * 5).ToString(), total.ToString() };
        Assert.Equal(shown, new[] { "Level", "Pots", "Score", "Time", "Time Bonus", "Total" }.Select(n => TextOf("GameWin", n)));
        Assert.Equal(total, PlayerPrefs.GetInt("TotalScore"));
    }

    [Fact]
    public void MissedPotsCostLivesToTheLoseScreenAndSoDoesTheTimeRunningOut()
    {
        ToGame();
        // With no swipes, the falling pots cost all five lives within 8 s.
        Do("wait 3");
        Assert.NotEqual("lives5", Lives);
        Do("wait 5");
        Assert.Equal("lives0", Lives);
        Assert.True(Shown("GameLose"));
        Assert.Equal("1", TextOf("GameLose", "Level"));

        // In the second run every pot is swiped, so lives remain. The lose screen comes from the
        // timer reaching 00:00.
        Do("click Play Again", "wait 0.3");
        LevelManager.TargetScore = 100000;
        Play(31);
        Assert.True(Shown("GameLose"));
        Assert.Equal("00:00", TextOf("HUD", "Timer"));
        Assert.NotEqual("lives0", Lives);
    }

    [Fact]
    public void ASlicedBombEndsTheGameUnlessTheShieldIsOn()
    {
        ToLongGame();
        GameObject bomb = Play(15, "bomb");
        Swipe(bomb);
        // A sliced bomb empties the lives at once, but the lose screen appears only about a second
        // later.
        Assert.Equal("lives0", Lives);
        Assert.False(Shown("GameLose"));
        Do("wait 1.1");
        Assert.True(Shown("GameLose"));

        Do("click Play Again", "wait 0.3");
        LevelManager.TargetScore = 100000;
        Button shield = Find("Shield").GetComponent<Button>();
        // The shield is disabled until a bomb appears and is disabled again once it has been used.
        Assert.False(shield.interactable);
        bomb = Play(15, "bomb");
        Assert.True(shield.interactable);
        Do("click Shield");
        Assert.False(shield.interactable);
        Swipe(bomb);
        Do("wait 1.1");
        Assert.False(bomb.activeSelf);
        Assert.False(Shown("GameLose"));
        Assert.Equal(MainClass.GamePlayState.GamePlay, MainClass.gPlayState);
    }

    [Fact]
    public void PowerUpsSlowTimeAndFreezeTheItemsBySliceAndByButton()
    {
        // Seed 1 gives a run in which a turtle comes within 20 s. Seed 7 is set again further on
        // for the stopwatch.
        UnityEngine.Random.rng = new System.Random(1);
        ToLongGame();
        Swipe(Play(20, "turtle"));
        // The turtle sets timeScale to 0.6, and it is back to 1 within 7 s.
        Assert.Equal(0.6f, Time.timeScale);
        Play(7);
        Assert.Equal(1f, Time.timeScale);
        AssertFrozenThenThawed(() => Do("click Stop Watch"));

        Do("click Pause", "click Menu");
        UnityEngine.Random.rng = new System.Random(7);
        Do("click Play", "wait 0.3");
        LevelManager.TargetScore = 100000;
        GameObject stopwatch = Play(20, "stopwatch");
        AssertFrozenThenThawed(() => Swipe(stopwatch));
        Do("click Slow Motion");
        Assert.Equal(0.6f, Time.timeScale);
    }

    /// <summary>
    /// The method uses a pot already in view, or waits up to 2 s for one, and then applies the
    /// freeze. An unchanged height after 1 s and a changed height 3.2 s later show that the freeze
    /// lasts over a second and ends within about 4.2 s.
    /// </summary>
    static void AssertFrozenThenThawed(System.Action freeze)
    {
        GameObject pot = InView("pot") ?? Play(2, "pot");
        freeze();
        Vector3 at = pot.transform.position;
        Do("wait 1");
        Assert.Equal(at.y, pot.transform.position.y);
        Do("wait 3.2");
        Assert.NotEqual(at.y, pot.transform.position.y);
    }

    [Fact]
    public void TheMagicPotMultipliesItsPointsByItsTapsAndCostsALifeWhenMissed()
    {
        ToLongGame();
        GameObject magic = Play(15, "Magic Pot");
        Swipe(magic);
        Vector3 c = GameCamera.WorldToScreenPoint(magic.transform.position);
        // Each of the three rounds taps 70 px to the right of the pot and then on its centre.
        for (int i = 0; i < 3; i++) Do(string.Format("down {0} {1}", (int)c.x + 70, (int)c.y), "up", string.Format("down {0} {1}", (int)c.x, (int)c.y), "up");
        TextMesh label = Find("Tap Count(Clone)").GetComponent<TextMesh>();
        string taps = label.text;
        // The loop runs for up to 200 frames while the pot still exists, keeping the last count
        // shown before it went.
        for (int i = 0; i < 200 && magic != null; i++)
        {
            taps = label.text;
            Play(1f / 30);
        }
        Assert.True(int.Parse(taps) > 1);
        // Beyond 25 per sliced pot, the Magic Pot adds 50 per tap. For example, 3 taps and 4 pots
        // in total give a score of 250.
        Assert.Equal(50 * int.Parse(taps), MainClass.GameScore - 25 * Swiper.TotalPots);

        Do("click Pause", "click Menu", "click Play", "wait 0.3");
        LevelManager.TargetScore = 100000;
        magic = Play(15, "Magic Pot");
        int lives = MainClass.PlayerLive;
        // The lives are recorded on the last frame the untouched Magic Pot exists, so the assert
        // shows that missing it costs exactly one.
        while (magic != null)
        {
            lives = MainClass.PlayerLive;
            Engine.Frame();
        }
        Assert.Equal(lives - 1, MainClass.PlayerLive);
    }

    [Fact]
    public void PauseStopsTimeAndMusicResumeGoesOnMenuLeaves()
    {
        ToGame();
        Do("wait 1", "click Pause");
        Assert.True(Shown("PauseScreen"));
        Assert.False(Music.isPlaying);
        string timer = TextOf("HUD", "Timer");
        Do("wait 2");
        // The timer text stays the same while paused.
        Assert.Equal(timer, TextOf("HUD", "Timer"));
        Do("click Resume", "wait 1.5");
        Assert.False(Shown("PauseScreen"));
        Assert.True(Music.isPlaying);
        Assert.NotEqual(timer, TextOf("HUD", "Timer"));
        Do("click Pause", "click Menu");
        Assert.Equal("MainMenu", Engine.loadedLevel);
    }

    [Fact]
    public void NextLevelGrowsLevelTimeAndTarget()
    {
        ToGame();
        LevelManager.TargetScore = 25;
        Swipe(Play(10, "pot"));
        Do("wait 0.1");
        Assert.True(Shown("GameWin"));
        float left = MainClass.GameTimer;
        Do("click Next");
        Assert.False(Shown("GameWin"));
        Assert.Equal("2", TextOf("HUD", "Level"));
        // The new level time is 30 plus the seconds left. The target uses integer division from
        // left to right: with 9.5 s left, (int)39.5 = 39, 25*39 = 975, 975/1000 = 0, so the target
        // is 25.
        Assert.Equal(30 + left, LevelManager.LevelTime);
        Assert.Equal(MainClass.GameTimer, LevelManager.LevelTime);
        Assert.Equal(25 * (int)(30 + left) / 1000 + 25, LevelManager.TargetScore);
        Assert.Equal("0", TextOf("HUD", "Score"));
        Play(10, "pot");
    }

    [Fact]
    public void PlayAgainReloadsThroughLoading()
    {
        ToGame();
        // One slice and then 8 s of waiting still empties the lives.
        Swipe(Play(10, "pot"));
        Do("wait 8");
        Assert.True(Shown("GameLose"));
        Do("click Play Again");
        Assert.Equal("Loading", Engine.loadedLevel);
        Do("wait 0.3");
        Assert.Equal("GamePlay", Engine.loadedLevel);
        Assert.Equal("0", TextOf("HUD", "Score"));
        Assert.Equal("lives5", Lives);
    }

    [Fact]
    public void SavedPointsBuyLivesAndContinueTooFewShowThePopup()
    {
        // With 3500 saved points, buying the lives costs 3000 and leaves 500. The second attempt,
        // with only 500, fails with the message.
        PlayerPrefs.SetInt("TotalScore", 3500);
        ToGame();
        Do("wait 8", "click Points");
        Assert.Equal("Purchase Successfully !", TextOf("ContinueScreen", "Text"));
        Assert.Equal("lives5", Lives);
        Assert.Equal(500, PlayerPrefs.GetInt("TotalScore"));
        Do("click Continue");
        Assert.Equal(MainClass.GamePlayState.GamePlay, MainClass.gPlayState);
        Assert.False(Shown("ContinueScreen"));

        Do("wait 8", "click Points");
        Assert.Equal("Need 3000 Points To Purchase It!", TextOf("Message", "Text"));
    }

    [Fact]
    public void TheRewardVideoGivesLivesAndOfflineThePopupSaysSo()
    {
        ToGame();
        Do("wait 8");
        Printed();
        Do("click V4VC");
        // The video finishes within the click, so the lives are restored at once.
        Assert.Contains("[AdColony] video played", Printed());
        Assert.Equal("You Got Life Successfully !", TextOf("ContinueScreen", "Text"));
        Assert.Equal("lives5", Lives);
        Assert.True(Music.isPlaying);
        Do("click Continue", "wait 8");
        Online = false;
        Do("click V4VC");
        Assert.Equal("Internet Not Available !", TextOf("Message", "Text"));
    }

    [Fact]
    public void OnAPhoneTheBannerAndInterstitialsShowFallingBackToChartboost()
    {
        // The Android platform turns on the ads. Chartboost can show offline only because Default
        // was cached while the menu was reached online.
        Application.platform = RuntimePlatform.Android;
        ToMenu();
        Assert.Contains("[AdMob] interstitial shown", Printed());
        Online = false;
        Do("click Play", "wait 0.3");
        Assert.Contains("[AdMob] banner BANNER at TOP_CENTER", Printed());
        Do("click Pause", "click Menu", "wait 0.1");
        string menu = Printed();
        Assert.Contains("[AdMob] banner removed", menu);
        Assert.Contains("interstitialFailedToReceiveAdEvent", menu);
        Assert.Contains("[Chartboost] interstitial shown at Default", menu);

        Online = true;
        Do("click Play", "wait 0.3");
        Printed();
        Do("wait 8");
        Assert.True(Shown("GameLose"));
        // Showing at Default removed it from the cache, so this second display needed a fresh
        // cache made online.
        Assert.Contains("[Chartboost] interstitial shown at Default", Printed());
    }

    [Fact]
    public void OnAPhoneATouchSlicesLikeTheMouse()
    {
        // On a phone platform the pointer also reports as the first touch, and the swipe scores as
        // it does with the mouse.
        Application.platform = RuntimePlatform.Android;
        ToGame();
        GameObject pot = Play(10, "pot");
        Swipe(pot);
        Assert.False(pot.activeSelf);
        Assert.Equal("25", TextOf("HUD", "Score"));
    }
}
