/*
 * These tests drive the menus by pressing named buttons through Do and then check four things: the
 * loaded scene, which objects are shown, the saved PlayerPrefs, and the lines that the SDK calls
 * and sounds print. Each test starts from Game's fresh setup: a reset engine, random seed 7, an
 * empty PlayerPrefs file and captured console output. Most tests reach the menu through the
 * first-run splash and the policy. Some switch Online partway through to take the offline branch
 * of the same button.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void FirstRunShowsThePolicyAndOfflineTheDialogLaterRunsGoStraightOnWithSavedSound()
    {
        Engine.Load("Splash");
        Do("wait 2.1");
        Assert.True(Shown("PrivacyPolicy"));
        // Going offline before Accept is what brings up DialogBox, and its OK still leads on to
        // MainMenu.
        Online = false;
        Do("click Accept");
        Assert.True(Shown("DialogBox"));
        Do("click OK");
        Assert.Equal("MainMenu", Engine.loadedLevel);

        // The saved Sound=0 outlives Engine.Reset because PlayerPrefs keeps its file path. The
        // second splash therefore skips the policy and starts with music off and effects on.
        PlayerPrefs.SetInt("Sound", 0);
        Engine.Reset();
        Online = true;
        Engine.Load("Splash");
        Do("wait 2.1");
        Assert.Equal("MainMenu", Engine.loadedLevel);
        Assert.False(SoundManager.isBGSound);
        Assert.True(SoundManager.isSFXSound);
    }

    [Fact]
    public void PlayGoesThroughLoadingWithAMovingBarIntoTheGame()
    {
        ToMenu();
        Do("click Play");
        Assert.Equal("Loading", Engine.loadedLevel);
        Slider bar = Find("ProgressBar").GetComponent<Slider>();
        // The bar is read on two consecutive frames so the assert proves that loading progress
        // climbs rather than jumps.
        Engine.Frame();
        float first = bar.value;
        Engine.Frame();
        Assert.True(bar.value > first);
        Do("wait 0.2");
        Assert.Equal("GamePlay", Engine.loadedLevel);
        Assert.Equal("00:30", TextOf("HUD", "Timer"));
    }

    [Fact]
    public void ScoreSignsInAndShowsTheBoardThatAFinishedGameReaches()
    {
        // The menu is entered offline, so sign-in at startup fails.
        Online = false;
        Engine.Load("Splash");
        Do("wait 2.1", "click Accept", "click OK", "wait 0.1");
        Online = true;
        Printed();
        // showLeaderboard prints only when signed in, so this line proves that clicking Score
        // signed in once online.
        Do("click Score");
        Assert.Contains("[leaderboard] YOUR_LEADERBOARD_ID: no scores", Printed());

        Do("click Play", "wait 0.3");
        // One sliced pot is worth 25. Waiting 10 s lets the level end, and the board then holds
        // that 25 as the best score.
        Swipe(Play(10, "pot"));
        Do("wait 10", "click Menu", "wait 0.1", "click Score");
        Assert.Contains("[leaderboard] YOUR_LEADERBOARD_ID: local player 25", Printed());
    }

    [Fact]
    public void HelpOpensAndGoesBackFromTheMenuAndFromPause()
    {
        ToMenu();
        Do("click Help");
        Assert.True(Shown("HelpScreen"));
        Do("click Back");
        Assert.False(Shown("HelpScreen"));

        Do("click Play", "wait 0.3", "click Pause", "click Help");
        Assert.True(Shown("HelpScreen"));
        Assert.False(Shown("PauseScreen"));
        Do("click Back");
        Assert.False(Shown("HelpScreen"));
        Assert.True(Shown("PauseScreen"));
    }

    [Fact]
    public void MoreGameOpensTheStoreAndOfflineThePopupSaysSo()
    {
        ToMenu();
        Do("click More Game");
        Assert.Contains("[open url] https://play.google.com/store/apps/developer?id=", Printed());
        Online = false;
        Do("click More Game");
        Assert.Equal("Internet Not Available !", TextOf("Message", "Text"));
        Do("click OK");
        Assert.False(Shown("Message"));
    }

    [Fact]
    public void SharingFromMenuPauseAndWinScreen()
    {
        ToMenu();
        foreach (string screen in new[] { "MainMenuScreen", "PauseScreen", "GameWin" })
        {
            if (screen == "PauseScreen") Do("click Play", "wait 0.3", "click Pause");
            if (screen == "GameWin")
            {
                Do("click Resume");
                // With a target of 25, the single pot slice wins the level one frame later.
                LevelManager.TargetScore = 25;
                Swipe(Play(10, "pot"));
                Do("wait 0.1");
            }
            Assert.True(Shown(screen));
            Printed();
            Do("click FaceBook", "click Twitter", "click Google");
            string shared = Printed();
            Assert.Contains("[Facebook share] link: https://play.google.com/store/apps/details?id=", shared);
            Assert.Contains("[Google+ share] ", shared);
            // TwitterCombo starts logged out, so the menu's click only signs in. Later screens,
            // already signed in, post a status instead.
            Assert.Equal(screen == "MainMenuScreen", shared.Contains("[Twitter] signed in"));
            Assert.Equal(screen != "MainMenuScreen", shared.Contains("[Twitter post] "));
        }
    }

    [Fact]
    public void SoundAndSfxTogglesSwitchMusicAndEffectsAndAreSaved()
    {
        ToMenu();
        AudioSource music = Find("SoundManager").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Do("click Setting", "toggle Sound", "toggle SFX");
        Assert.False(music.isPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(0, PlayerPrefs.GetInt("SFX"));
        Printed();
        Do("click OK");
        // With SFX turned off, OK plays no click sound.
        Assert.DoesNotContain("[sound] click", Printed());
        Assert.False(Shown("SettingScreen"));
        // Turning Sound back on restarts the music and saves 1.
        Do("click Setting", "toggle Sound");
        Assert.True(music.isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
    }
}
