/*
 * Drives gameplay through the simulated Host. StartGame or LoadLevel.StartLevel followed by 30
 * frames builds a level. Plate finds the "plate" child of the nth direct map child with a given
 * name. Land simulates a collision with it and Tap a screen tap, each followed by two frames so
 * their effects apply. Tests check combo jumps, velocities, the fish's parent, game state, gold,
 * saved prefs, sounds, sprites and per-platform timing.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    internal static ball Level2()
    {
        TestUtil.StartGame();
        LoadLevel.Instance.StartLevel(2);
        // The fish is read after the frames because a level start can replace it, as the
        // level-four part of the platform test also shows.
        Host.Frames(30);
        return ball.Instance;
    }

    internal static GameObject Plate(string name, int nth = 0)
    {
        // Only direct children of the map are searched, in order; ElementAt throws if there are
        // fewer than nth+1 matches.
        return Map.Instance.transform.Cast<Transform>().Where(t => t.name == name).ElementAt(nth).Find("plate").gameObject;
    }

    internal static void Land(ball fish, string name, int nth = 0)
    {
        Host.CollisionEnter(fish.gameObject, Plate(name, nth));
        Host.Frames(2);
    }

    static void Tap()
    {
        Host.Tap();
        Host.Frames(2);
    }

    [Fact]
    public void ATapJumpsTheFishALandingCarriesItAndTheFinishWins()
    {
        TestUtil.Reset();
        // A temporary streaming-assets folder supplies a GameMain.lua that appends each state name
        // to a file, so states reaching Lua can be read back.
        string dir = Directory.CreateTempSubdirectory().FullName, states = Path.Combine(dir, "states");
        Directory.CreateDirectory(Path.Combine(dir, "Lua"));
        File.WriteAllText(Path.Combine(dir, "Lua/GameMain.lua"),
            "GameMain = {} function GameMain.sendStateToLua(s) local f = io.open('" + states + "', 'a') f:write(s, ' ') f:close() end");
        Directory.CreateDirectory(Path.Combine(dir, "config"));
        // The registry config is copied before streamingAssetsPath is reassigned, since the source
        // path depends on the old value.
        File.Copy(Path.Combine(Host.streamingAssetsPath, "config/Q_AssetRegisterData.json"), Path.Combine(dir, "config/Q_AssetRegisterData.json"));
        Host.streamingAssetsPath = dir;
        Scene.Build();
        Host.Frames(30);
        ball fish = ball.Instance;

        Tap();
        Assert.Equal(1, fish.curComboJump);
        Assert.True(fish.GetComponent<Rigidbody2D>().velocity.y > 0);
        Assert.Equal(new[] { "Medium" }, Taptic.pulses);

        // The second "ground" moves the checkpoint to about x 6–7 at height 0.5.
        Land(fish, "ground", 1);
        Assert.Equal("ground", fish.transform.parent.name);
        Assert.Equal(0, fish.curComboJump);
        var checkpoint = ReviveManager.Instance.getRevivePostion();
        Assert.Equal((0.5f, 0f), (checkpoint.y, checkpoint.z));
        Assert.InRange(checkpoint.x, 6, 7);

        Land(fish, "finish");
        Assert.Equal(EGameState.Win, gameResult.Instance.GameState);
        // A win gives 150 gold, saves index 1 for both prefs, fills the progress bar and sends
        // "Win" to Lua after "Start".
        Assert.Equal(150, goldManager.Instance.getGold());
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockLevelIndex"));
        Assert.Equal(1, PlayerPrefs.GetInt("currentIndex"));
        Assert.Equal(1, GameUI.Instance.transform.Find("progressBar_image").GetComponent<UnityEngine.UI.Image>().fillAmount);
        Assert.Equal("Start Win ", File.ReadAllText(states));
    }

    [Fact]
    public void TheHazardLosesAndAfterThatTapsAndTheFinishDoNothing()
    {
        ball fish = TestUtil.StartGame();
        Land(fish, "hazard");
        Assert.Equal(EGameState.Lose, gameResult.Instance.GameState);
        Assert.True(fish.transform.Find("eye").gameObject.activeSelf);
        Assert.StartsWith("die", SoundManager.Instance.CurrentMusicName);

        // After a loss, taps and the finish change nothing.
        Tap();
        Land(fish, "finish");
        Assert.Equal(0, fish.curComboJump);
        Assert.Equal(0, goldManager.Instance.getGold());
        Assert.Equal(0, PlayerPrefs.GetInt("UnlockLevelIndex"));
    }

    [Fact]
    public void TapsJumpAtMostJumpCountTimesNotWithinTwoTenthsOfASecondAndNotOverUI()
    {
        ball fish = TestUtil.StartGame();
        Tap();
        // A tap within 0.2 s of the last jump is ignored. After 0.2 s a second jump counts, and a
        // third is refused because the cap here is two.
        Tap();
        Assert.Equal(1, fish.curComboJump);
        Host.Seconds(0.2f);
        Tap();
        Assert.Equal(2, fish.curComboJump);
        Host.Seconds(0.2f);
        Tap();
        Assert.Equal(2, fish.curComboJump);

        Land(fish, "ground");
        // Landing resets the combo to 0, and a tap with the pointer over UI does not jump.
        Host.pointerOverUI = GameUI.Instance.gameObject;
        Tap();
        Assert.Equal(0, fish.curComboJump);
    }

    /// <summary>
    /// Counts onStart calls so the test can show that a platform added at runtime starts exactly
    /// once.
    /// </summary>
    class CountingGround : Ground
    {
        public int starts;

        protected override void onStart()
        {
            starts++;
        }
    }

    [Fact]
    public void APlatformStartsOnceAndLeavingItClampsTheFishsVelocity()
    {
        ball fish = TestUtil.StartGame();
        var plate = Plate("ground");
        var counting = plate.AddComponent<CountingGround>();
        Host.Frames(5);
        Assert.Equal(1, counting.starts);

        var body = fish.GetComponent<Rigidbody2D>();
        body.velocity = new Vector2(-1, 12);
        Host.CollisionExit(fish.gameObject, plate);
        // Leaving clamps x to ±0.35 by sign and caps upward y at 9: (-1, 12) becomes (-0.35, 9).
        // (1, -3) only has its x changed.
        Assert.Equal(new Vector2(-0.35f, 9), body.velocity);
        body.velocity = new Vector2(1, -3);
        Host.CollisionExit(fish.gameObject, plate);
        Assert.Equal(new Vector2(0.35f, -3), body.velocity);
    }

    [Fact]
    public void TheLifebuoyBouncesTheFishWithoutATap()
    {
        ball fish = TestUtil.StartGame();
        Land(fish, "Lifebuoy");
        Assert.True(fish.GetComponent<Rigidbody2D>().velocity.y > 0);
        Assert.Equal("Lifebuoy", fish.transform.parent.name);
        Assert.Equal(new[] { "Medium" }, Taptic.pulses);
    }

    [Fact]
    public void TheOilstainSlidesTheFishOnceAndBlocksTapsForASecond()
    {
        ball fish = Level2();
        var body = fish.GetComponent<Rigidbody2D>();
        // Oilstain sets x velocity to 10 and blocks taps for a second. A second landing at zero
        // velocity leaves the velocity zero, so it slides only once.
        Land(fish, "Oilstain");
        Assert.Equal(10, body.velocity.x);
        Tap();
        Assert.Equal(0, fish.curComboJump);
        Host.Seconds(1);
        Tap();
        Assert.Equal(1, fish.curComboJump);

        body.velocity = Vector2.zero;
        Land(fish, "Oilstain");
        Assert.Equal(Vector2.zero, body.velocity);
    }

    [Fact]
    public void TheOvenLosesOnlyWhenTheFishStaysCheckTimeOnIt()
    {
        ball fish = Level2();
        var oven = Plate("Oven");
        Host.CollisionEnter(fish.gameObject, oven);
        // Leaving after 2.9 s resets the timer, so another second off the oven does not lose. A
        // stay of 2.9 s survives and 3.1 s loses, putting the check time between them.
        Host.Seconds(2.9f);
        Host.CollisionExit(fish.gameObject, oven);
        Assert.True(fish.jumping);
        Host.Seconds(1);
        Assert.Equal(EGameState.Start, gameResult.Instance.GameState);

        Host.CollisionEnter(fish.gameObject, oven);
        Host.Seconds(2.9f);
        Assert.Equal(EGameState.Start, gameResult.Instance.GameState);
        Host.Seconds(0.2f);
        Assert.Equal(EGameState.Lose, gameResult.Instance.GameState);
    }

    [Fact]
    public void TheParasolOpensAndClosesEveryThreeSeconds()
    {
        Level2();
        var parasol = Plate("Parasol").GetComponent<Parasol>();
        // Each three seconds flips which of openGo and closeGo is active.
        Host.Seconds(3);
        Assert.True(parasol.openGo.activeSelf);
        Assert.False(parasol.closeGo.activeSelf);
        Host.Seconds(3);
        Assert.False(parasol.openGo.activeSelf);
        Assert.True(parasol.closeGo.activeSelf);
    }

    [Fact]
    public void TheBalloonBouncesTheFishAndPopsLettingItGo()
    {
        ball fish = Level2();
        var plate = Plate("balloon");
        // The balloon bounces the fish, and leaving it returns the fish to the map's ball parent.
        // Within 0.1 s the plate is destroyed, so it compares equal to null while the fish lives
        // on.
        Host.CollisionEnter(fish.gameObject, plate);
        Assert.True(fish.GetComponent<Rigidbody2D>().velocity.y > 0);
        Host.CollisionExit(fish.gameObject, plate);
        Assert.Same(Map.Instance.getBallParent(), fish.transform.parent);
        Host.Seconds(0.1f);
        Assert.True(plate == null);
        Assert.True(fish);
    }

    [Fact]
    public void ThePlatformsOfLevelsThreeAndFourKeepTheirRules()
    {
        TestUtil.StartGame();
        LoadLevel.Instance.StartLevel(3);
        Host.Frames(30);
        ball fish = ball.Instance;
        var tv = Plate("TV").GetComponent<TV>();
        Land(fish, "TV");
        // TV sets "close" only on exit. The light shows eStateSprite1 while occupied and
        // lStateSprite2 otherwise.
        Assert.False(tv.animator.GetBool("close"));
        Host.CollisionExit(fish.gameObject, tv.gameObject);
        Assert.True(tv.animator.GetBool("close"));
        Assert.Same(tv.eStateSprite1, tv.mImg.sprite);

        var lamp = Plate("light").GetComponent<light>();
        Assert.Same(lamp.lStateSprite2, lamp.mImg.sprite);
        Land(fish, "light");
        Assert.Same(lamp.eStateSprite1, lamp.mImg.sprite);
        Host.CollisionExit(fish.gameObject, lamp.gameObject);
        Assert.Same(lamp.lStateSprite2, lamp.mImg.sprite);

        var swing = Plate("weinasi").GetComponent<weinasi>();
        Land(fish, "weinasi");
        // The swing turns dynamic with its joint on for under 0.5 s, then stays static even when
        // landed on again.
        Assert.Equal((RigidbodyType2D.Dynamic, true), (swing.rigidbody.bodyType, swing.distanceJoint.enabled));
        Host.Seconds(0.5f);
        Assert.Equal((RigidbodyType2D.Static, false), (swing.rigidbody.bodyType, swing.distanceJoint.enabled));
        Host.CollisionExit(fish.gameObject, swing.gameObject);
        Land(fish, "weinasi");
        Assert.Equal(RigidbodyType2D.Static, swing.rigidbody.bodyType);

        var smoke = Plate("youyanji").GetComponent<youyanji>().effectGo;
        Land(fish, "youyanji");
        // The smoke clone appears at effectGo's position. Landing on zheyangsan moves the revive
        // point to (15, 0.5, 0).
        var puff = GameObject.Find("smoke(Clone)");
        Assert.True(puff.activeSelf);
        Assert.Equal(smoke.transform.position, puff.transform.position);
        Assert.True(SoundTests.Playing("youyanji_clip"));

        Land(fish, "zheyangsan");
        Assert.Equal(new Vector3(15, 0.5f, 0), ReviveManager.Instance.getRevivePostion());

        LoadLevel.Instance.StartLevel(4);
        Host.Frames(30);
        fish = ball.Instance;
        // Each level-four platform is paired with the clip its landing must play.
        var clips = new[] { ("mutong", "mutong_clip"), ("powerGrid", "dianwang_clip"), ("zhongbiao", "zhongbiao_clip"), ("yuchapao", "wangyvanj") };
        foreach (var (kind, clip) in clips)
        {
            Land(fish, kind);
            Assert.True(SoundTests.Playing(clip), kind);
        }
        Assert.Equal(new Vector2(12, 0), Plate("yuchapao").transform.parent.GetComponent<DistanceJoint2D>().connectedAnchor);
    }

    [Fact]
    public void TheFishTakesItsFloorOutlineOnLandingAndItsRoundOneOnTheJumpThatLeaves()
    {
        // The collider takes enterFloor on landing and goes back to exitFloor on the jump that
        // leaves.
        ball fish = TestUtil.StartGame();
        var outline = fish.GetComponent<Conversion>();
        var collider = fish.GetComponent<PolygonCollider2D>();
        Assert.Equal(outline.exitFloor, collider.points);
        Land(fish, "ground");
        Assert.Equal(outline.enterFloor, collider.points);
        Tap();
        Assert.Equal(outline.exitFloor, collider.points);
    }
}
