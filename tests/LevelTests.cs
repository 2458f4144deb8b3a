/*
 * Plays the level flow of a started game and checks where the fish spawns. It covers Continue,
 * ReStart, nextStart and StartLevel, the test-mode input that loads a typed level, a fish chosen
 * in the collection, arrow-key stepping, chapter unlocking with its PlayerPrefs marks, and the
 * movers, revive points and draw order a level's layout sets. PlayTests helpers put the fish on a
 * named plate to reach a checkpoint or the finish.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Thirty frames follow each level change so the new map and fish exist before Map.Instance and
    /// ball.Instance are read.
    /// </summary>
    static void Run(Action start)
    {
        start();
        Host.Frames(30);
    }

    [Fact]
    public void ContinueSpawnsAtTheCheckpointWhileReStartAndTheNextLevelAfterAWinSpawnAtTheStart()
    {
        ball fish = TestUtil.StartGame();
        PlayTests.Land(fish, "ground", 1);
        // The checkpoint spawn is the revive point plus 0.8 up. Continue uses it, ReStart goes
        // back to the start at (0, 1.3), and a later Continue still finds the checkpoint.
        var above = ReviveManager.Instance.getRevivePostion() + new Vector3(0, 0.8f, 0);
        Run(LoadLevel.Instance.Continue);
        Assert.Equal(above, ball.Instance.transform.position);
        Run(LoadLevel.Instance.ReStart);
        Assert.Equal(new Vector3(0, 1.3f, 0), ball.Instance.transform.position);

        Run(LoadLevel.Instance.Continue);
        Assert.Equal(above, ball.Instance.transform.position);
        PlayTests.Land(ball.Instance, "finish");
        Run(LoadLevel.Instance.nextStart);
        Assert.Equal("bg_1", Map.Instance.name);
        Assert.Equal(new Vector3(0, 1.3f, 0), ball.Instance.transform.position);

        // Winning level 4 leaves the currentIndex pref at 0, and nextStart then loads bg_0.
        Run(() => LoadLevel.Instance.StartLevel(4));
        PlayTests.Land(ball.Instance, "finish");
        Assert.Equal(0, PlayerPrefs.GetInt("currentIndex"));
        Run(LoadLevel.Instance.nextStart);
        Assert.Equal(0, LoadLevel.Instance.currentIndex);
        Assert.Equal("bg_0", Map.Instance.name);
    }

    [Fact]
    public void TestModeLoadsTheTypedLevelByItsBundleOnceAndFromTheCacheAfter()
    {
        TestUtil.Reset();
        // Building with true gives the test-mode scene with InputField_ and Button_.
        Scene.Build(true);
        Host.Frames(30);
        var input = GameObject.Find("InputField_").GetComponent<InputField>();
        var button = GameObject.Find("Button_");

        input.text = "3";
        Host.Click(button);
        Host.Frames(30);
        // The map name carries "(Clone)", unlike maps built the normal way.
        Assert.Equal("bg_3(Clone)", Map.Instance.name);
        Assert.Equal(3, LoadLevel.Instance.currentIndex);
        Assert.Equal(new Vector3(0, 1.3f, 0), ball.Instance.transform.position);

        var first = Map.Instance;
        // A second click replaces Map.Instance at once. The old map counts as false only after the
        // frames, once its destroy has taken effect.
        Host.Click(button);
        Assert.NotSame(first, Map.Instance);
        Assert.Equal("bg_3(Clone)", Map.Instance.name);
        Host.Frames(30);
        Assert.False(first);
        Assert.Equal("1001(Clone)", ball.Instance.transform.parent.name);
    }

    [Fact]
    public void AFishChosenInTheCollectionSpawnsOnTheNextLevelAndChanglePlayerSwapsItBack()
    {
        TestUtil.StartGame();
        // The chosen fish only appears when the next level starts.
        CollectionUIScrollView.setUsingSkip(1002);
        Run(LoadLevel.Instance.nextStart);
        Assert.Equal("1002(Clone)", ball.Instance.transform.parent.name);
        Assert.Equal(new Vector3(0, 1.3f, 0), ball.Instance.transform.position);

        var chosen = ball.Instance;
        Run(() => Map.Instance.ChanglePlayer("1001"));
        Assert.False(chosen);
        Assert.Equal("1001(Clone)", ball.Instance.transform.parent.name);
    }

    [Fact]
    public void TheArrowKeysStepThroughTheLevelsAndStopAtTheLast()
    {
        TestUtil.StartGame();
        // Right arrow moves from 1 to 2 to 3, and a fourth press stays on 3.
        foreach (string level in new[] { "bg_1", "bg_2", "bg_3", "bg_3" })
        {
            Host.PressKey(KeyCode.RightArrow);
            Host.Frames(30);
            Assert.Equal(level, Map.Instance.name);
        }
    }

    [Fact]
    public void WinningTheLastLevelOfAChapterUnlocksTheNextAndSaysSoButAReplayNeverLowersTheMark()
    {
        // Chapter 2 is still locked before level 2 is won. The win logs the unlock message and
        // sets currentIndex to 2.
        ball fish = PlayTests.Level2();
        Assert.False(UIGameScene.Instance.curChapterIsUnLock(2));
        Assert.Contains("解锁了", TestUtil.Log(() => PlayTests.Land(fish, "finish")));
        Assert.Equal(2, PlayerPrefs.GetInt("currentIndex"));
        Run(LoadLevel.Instance.nextStart);
        Assert.Equal("bg_2", Map.Instance.name);
        // Replaying level 1 logs no unlock and leaves UnlockLevelIndex at 2, while currentIndex
        // drops to 1.
        Run(() => LoadLevel.Instance.StartLevel(1));
        string replay = TestUtil.Log(() => PlayTests.Land(ball.Instance, "finish"));
        Assert.DoesNotContain("解锁了", replay);
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockLevelIndex"));
        Assert.Equal(1, PlayerPrefs.GetInt("currentIndex"));
        Assert.True(UIGameScene.Instance.curChapterIsUnLock(2));
    }

    [Fact]
    public void ChaptersEndAtTheirUnlockLevelsAndOpenWithTheUnlockMark()
    {
        TestUtil.StartGame();
        var chapters = UIGameScene.Instance;
        // Levels 1 and 2 belong to chapter 1, levels 3 and 20 to chapter 2, and level 21 to none
        // (-1). Chapter 0 never counts as unlocked.
        Assert.Equal(new[] { 1, 1, 2, 2, -1 }, new[] { 1, 2, 3, 20, 21 }.Select(chapters.getChapterIndex));
        Assert.True(chapters.isUnLockChapter(1));
        Assert.False(chapters.isUnLockChapter(0));
        Assert.True(chapters.curChapterIsUnLock(1));
        Assert.False(chapters.curLevelIsUnLock(1));
        // Once UnlockLevelIndex is raised to 20, chapter 3 and level 20 both count as unlocked.
        PlayerPrefs.SetInt("UnlockLevelIndex", 20);
        Assert.True(chapters.curChapterIsUnLock(3));
        Assert.True(chapters.curLevelIsUnLock(20));
    }

    [Fact]
    public void TheLayoutLineGivesMoversRevivePointsAndDrawOrder()
    {
        TestUtil.StartGame();
        // The second ground plate's parent is the mover. It is between 6.6 and 6.9 after 1 s and
        // between 6.1 and 6.4 two seconds later.
        var mover = PlayTests.Plate("ground", 1).transform.parent;
        Host.Seconds(1);
        Assert.InRange(mover.localPosition.x, 6.6f, 6.9f);
        Host.Seconds(2);
        Assert.InRange(mover.localPosition.x, 6.1f, 6.4f);
        Assert.Equal(2, PlayTests.Plate("ground").GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal("ground", PlayTests.Plate("ground").GetComponent<SpriteRenderer>().sprite.name);
        // The revive points come from the layout at (0, 0.5) and (6, 0.5).
        Assert.Equal(new[] { new Vector3(0, 0.5f, 0), new Vector3(6, 0.5f, 0) }, Map.Instance.revives);
        Assert.True(mover.Find("resetPos").GetComponent<Revive>().isEnable);
    }

    [Fact]
    public void ATriggerMoverMovesOnceWhenTheFishReachesIt()
    {
        ball fish = PlayTests.Level2();
        // The mover stays at y 0 until the fish is put at x 15. Within 1.1 s it reaches 1, and it
        // is still there a second later.
        var mover = PlayTests.Plate("ground", 1).transform.parent;
        Host.Seconds(1);
        Assert.Equal(0, mover.localPosition.y);
        fish.transform.position = new Vector3(15, 1, 0);
        Host.Seconds(1.1f);
        Assert.Equal(1, mover.localPosition.y, 3);
        Host.Seconds(1);
        Assert.Equal(1, mover.localPosition.y, 3);
    }

    [Fact]
    public void LevelTwentyComesFromTheSecondFileAndAMissingRevivePointFromItsTemplate()
    {
        TestUtil.StartGame();
        var one = new { x = 1, y = 1, z = 1 };
        // Each signConfigs entry is itself a JSON string. The finish revive gives only a path, so
        // the revive point comes from the template, at (5, 0, 0) from posi x 5.
        string level = JsonConvert.SerializeObject(new
        {
            signConfigs = new[]
            {
                JsonConvert.SerializeObject(new { id = "ballParent", scal = one }),
                JsonConvert.SerializeObject(new { id = "finish", posi = new { x = 5 }, scal = one, revives = new[] { new { path = "resetPos" } } }),
            },
            levelID = 20,
        });
        var map = MapGeneration.Instance;
        // The level is appended as "level2", and maxIndex is raised to 21. StartLevel(21) then
        // yields bg_20, with the fish 0.8 above its single revive point.
        map.texts = map.texts.Append(new TextAsset(level) { name = "level2" }).ToArray();
        LoadLevel.Instance.maxIndex = 21;
        Run(() => LoadLevel.Instance.StartLevel(21));
        Assert.Equal("bg_20", Map.Instance.name);
        Assert.Equal(new[] { new Vector3(5, 0, 0) }, Map.Instance.revives);
        Assert.Equal(new Vector3(5, 0.8f, 0), ball.Instance.transform.position);
    }
}
