/*
 * Checks game rules by driving a running scene through the inherited helpers (ToGame, ToMenu, Do,
 * Play, Engine.Frame) and then reading the components on the "ScriptsHolder" object, their
 * statics, the label sprites and PlayerPrefs. Each test first enters the game or the menu, then
 * advances time or injects clicks and pointer moves, and only then asserts. Several tests write
 * statics such as MainClass.GameTimer or LevelManager.LevelNo directly, instead of reaching those
 * states through play.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests : Game
{
    /// <summary>
    /// Looked up by name on every access rather than cached, so it follows whichever scene the last
    /// navigation loaded.
    /// </summary>
    static GameObject Holder { get { return Find("ScriptsHolder"); } }

    static string Sprite(string name) { return Find(name).GetComponent<Image>().sprite.name; }

    [Fact]
    public void FoodSpawnerBurstsGrowToTwoAfterThePhaseAndNeverRepeatAPoint()
    {
        ToGame();
        // Burst size is only enforced once game time is 3.6 seconds past entry into the game.
        float phase1 = Time.time + 3.6f;
        FoodSpawner spawner = Holder.GetComponent<FoodSpawner>();
        // Every list the spawner draws from, joined, so each thrown non-magic object can be
        // checked for membership.
        List<GameObject> seen = new List<GameObject>(), pools = spawner.LeftSidePots.Concat(spawner.RightSidePots).Concat(spawner.BombsList)
            .Concat(spawner.SlowPotList).Concat(spawner.StopWatchList).ToList();
        Dictionary<int, float> lastPoint = new Dictionary<int, float>();
        int magicPots = 0;
        // 300 frames of 1/30 s each run about ten seconds of game time.
        for (int frame = 0; frame < 300; frame++)
        {
            List<GameObject> before = spawner.SpawnedObjects.ToList();
            Play(1f / 30);
            // Diffing against the snapshot isolates the objects this single frame added.
            List<GameObject> spawned = spawner.SpawnedObjects.Except(before).ToList();
            // Magic pots are kept out of the per-side checks and only counted; exactly one is
            // expected over the whole run.
            magicPots += spawned.RemoveAll(g => g.name == "Magic Pot");
            // Grouping by the sign of x splits a frame's spawns into left (key -1) and right (key
            // +1) bursts.
            foreach (IGrouping<int, GameObject> burst in spawned.GroupBy(g => System.Math.Sign(g.transform.position.x)))
            {
                // Each object snaps to the nearest of 3, 5 or 7, mirrored by side. For example, x
                // = -4.8 with key -1 lies 1.8, 0.2 and 2.2 from -3, -5 and -7, so its point is 5.
                float[] points = burst.Select(g => new[] { 3f, 5f, 7f }.OrderBy(p => System.Math.Abs(p * burst.Key - g.transform.position.x)).First()).ToArray();
                Assert.Equal(points.Length, points.Distinct().Count());
                if (Time.time > phase1) Assert.Equal(2, points.Length);
                // Only the previous burst's last point on the same side is barred from the next
                // burst there.
                if (lastPoint.ContainsKey(burst.Key)) Assert.DoesNotContain(lastPoint[burst.Key], points);
                lastPoint[burst.Key] = points.Last();
                seen.AddRange(burst);
            }
        }
        Assert.All(seen, g => Assert.Contains(g, pools));
        Assert.True(seen.Count > 16);
        Assert.Equal(1, magicPots);
    }

    [Fact]
    public void FoodSpawnerStopsThrowingDuringAFreezeOnceFiveAreLive()
    {
        ToGame();
        FoodSpawner spawner = Holder.GetComponent<FoodSpawner>();
        // After one second, Stop Watch starts the freeze.
        Do("wait 1", "click Stop Watch");
        for (int frame = 0; frame < 100; frame++)
        {
            // Counted before the frame runs, skipping destroyed and inactive objects.
            int live = spawner.SpawnedObjects.Count(g => g != null && g.activeSelf);
            Engine.Frame();
            if (live >= 5) Assert.True(spawner.SpawnedObjects.Count(g => g != null && g.activeSelf) <= live);
        }
    }

    [Fact]
    public void SwipeQueuesFromFivePixelsAndScoresOnlyPastForty()
    {
        ToGame();
        GameObject pot = Play(10, "pot");
        Do("click Stop Watch");
        Vector3 at = GameCamera.WorldToScreenPoint(pot.transform.position);
        int x = (int)at.x, y = (int)at.y;
        // A 4-pixel drag followed by release must leave the pot untouched.
        Do(string.Format("down {0} {1}", x, y), string.Format("move {0} {1}", x, y), string.Format("move {0} {1}", x + 4, y), "up");
        Assert.True(pot.activeSelf);

        // A swipe that starts 30 pixels left of the pot and reaches it still does not hit it, but
        // carrying on to 45 pixels does, scoring 25 and one pot.
        Do(string.Format("down {0} {1}", x - 30, y), string.Format("move {0} {1}", x, y));
        Assert.True(pot.activeSelf);
        Do(string.Format("move {0} {1}", x + 15, y));
        Assert.False(pot.activeSelf);
        Assert.Equal(25, MainClass.GameScore);
        Assert.Equal(1, Holder.GetComponent<SwipeController>().TotalPots);
    }

    [Fact]
    public void MainClassCountsDownAndStepsItsLabelsAtTheirThresholds()
    {
        ToGame();
        Do("wait 1.05");
        // One full second after entry the timer reads 00:29.
        Assert.Equal("00:29", TextOf("HUD", "Timer"));
        MainClass main = Holder.GetComponent<MainClass>();
        main.setGameScore(479);
        Assert.Equal("points0", Sprite("Points Label"));
        main.setGameScore(1);
        Assert.Equal("points1", Sprite("Points Label"));
        main.setGameScore(60);
        Assert.Equal("points2", Sprite("Points Label"));
        // The zero-score calls are what make the timer label pick up the GameTimer written
        // directly above it.
        MainClass.GameTimer = 6;
        main.setGameScore(0);
        Assert.Equal("timer1", Sprite("Timer Label"));
        MainClass.GameTimer = 3;
        main.setGameScore(0);
        Assert.Equal("timer2", Sprite("Timer Label"));
    }

    [Fact]
    public void LevelManagerListsOnePowerAndSpacesBombsByLevelDownToThree()
    {
        ToGame();
        LevelManager manager = Holder.GetComponent<LevelManager>();
        // Subtracting 12 from PowerSpawnTime gives the start point, and the bomb time must fall 5
        // to 7.5 seconds after it.
        float awake = manager.PowerSpawnTime - 12;
        Assert.Equal(5, manager.BombIntervals);
        Assert.InRange(manager.BombSpawnTime, awake + 5, awake + 7.5f);
        Assert.Single(manager.randPowerList);
        Assert.InRange(manager.randPowerList[0], 1, 2);
        LevelManager.LevelNo = 5;
        manager.resetLevel();
        Assert.Equal(3, manager.BombIntervals);
    }

    [Fact]
    public void InGameUIPointsBuyTimeAndLivesOrTimeAloneByWhatRanOut()
    {
        // The first purchase takes 5000 down to 1000 and sets timer 10 and lives 5; the second,
        // with only 1000 left, empties the total and again sets the timer to 10.
        PlayerPrefs.SetInt("TotalScore", 5000);
        ToGame();
        Do("wait 8");
        InGameUI ui = Holder.GetComponent<InGameUI>();
        MainClass.GameTimer = 0;
        ui.gameOverClickEvents("Points");
        Assert.Equal(1000, PlayerPrefs.GetInt("TotalScore"));
        Assert.Equal(10, MainClass.GameTimer);
        Assert.Equal(5, MainClass.PlayerLive);
        MainClass.GameTimer = 0;
        ui.gameOverClickEvents("Points");
        Assert.Equal(0, PlayerPrefs.GetInt("TotalScore"));
        Assert.Equal(10, MainClass.GameTimer);
    }

    [Fact]
    public void SoundSettingIgnoresTheTogglesItsOwnOpeningSwitchesOff()
    {
        PlayerPrefs.SetInt("Sound", 0);
        ToMenu();
        // The later Printed call must show exactly one sound click; splitting gives occurrences
        // plus one.
        Printed();
        Do("click Setting");
        Assert.False(Find("Sound").GetComponent<Toggle>().isOn);
        Assert.False(SoundManager.isBGSound);
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(1, Printed().Split("[sound] click").Length - 1);
    }

    [Fact]
    public void PoPupEventsResetsItsTextWhenHidden()
    {
        ToMenu();
        // Offline, Score then OK must leave the popup showing "Post Successfully.".
        Online = false;
        Do("click Score", "click OK");
        Assert.Equal("Post Successfully.", Find("PoPup").transform.GetChild(0).GetComponent<PoPupEvents>().poPupText.text);
    }
}
