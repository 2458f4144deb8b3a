// The host example: starts the game, steps frames, delivers taps and collisions, and prints what the game does.
// The argument "test" starts test mode (a typed level loaded by its bundle), "ads" the ad test scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // Any first argument other than "ads" or "test", or none at all, takes the normal run
        // below.
        string mode = args.Length > 0 ? args[0] : "";
        if (mode == "ads")
        {
            Ads();
            return;
        }
        // Only "test" sets the flag; Build hands it to GameMain before the scene is switched on,
        // so GameMain already has it when it wakes. The thirty frames that follow let the game
        // start before anything is read.
        Scene.Build(mode == "test");
        Host.Frames(30);
        if (mode == "test")
        {
            TestMode();
            return;
        }

        // The registry is a JSON array whose entries are objects with an "id" string.
        var registry = fastJSON.JSON.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "StreamingAssets/config/Q_AssetRegisterData.json"))) as List<object>;
        // Only ids ResourceManager has info for are kept, so the count printed below can be
        // smaller than the array.
        var ids = registry.Select(item => (string)((Dictionary<string, object>)item)["id"]).Where(ResourceManager.hasInfoByName).ToList();
        Say("registry: " + ids.Count + " entries read (" + string.Join(", ", ids) + ")");
        // The bool cast uses Unity's object-to-bool conversion, so it prints false when no
        // UIGameScene instance exists.
        Say("UI scene bundle loaded: " + (bool)UIGameScene.Instance + ", level count " + LoadLevel.Instance.maxIndex);
        var level = Map.Instance.gameObject;
        Say("level built: " + level.name + " (index " + LoadLevel.Instance.currentIndex + ") with " + level.transform.childCount + " objects");
        var fish = ball.Instance;
        Say("fish spawned at " + fish.transform.position + ", first revive point " + Map.Instance.revives[0]);

        Host.Tap();
        // Two frames let the jump take effect before combo, velocity and the last vibration pulse
        // are read; with no pulse yet, LastOrDefault prints the default value.
        Host.Frames(2);
        Say("tap: combo " + fish.curComboJump + ", velocity " + fish.GetComponent<Rigidbody2D>().velocity + ", vibration " + Taptic.pulses.LastOrDefault());

        // The platform is the fourth child of the level root, index 3, and the collision point is
        // its plate's position.
        var platform = level.transform.GetChild(3).Find("plate").gameObject;
        Host.CollisionEnter(fish.gameObject, platform, (Vector2)platform.transform.position);
        Host.Frames(2);
        Say("landed on " + platform.transform.parent.name + ": fish parent " + fish.transform.parent.name + ", combo " + fish.curComboJump
            + ", revive point " + ReviveManager.Instance.getRevivePostion());

        // GetChild skips inactive objects by default, so this needs an active "finish" somewhere
        // in the level.
        var finish = DisplayUtil.GetChild(level, "finish").transform.Find("plate").gameObject;
        Host.CollisionEnter(fish.gameObject, finish, (Vector2)finish.transform.position);
        Host.Frames(2);
        Say("finish: state " + gameResult.Instance.GameState + ", gold " + goldManager.Instance.getGold()
            + ", UnlockLevelIndex " + PlayerPrefs.GetInt("UnlockLevelIndex") + ", currentIndex " + PlayerPrefs.GetInt("currentIndex")
            + ", bar " + DisplayUtil.GetChildComponent<Image>(GameUI.Instance.gameObject, "progressBar_image").fillAmount);
    }

    /// <summary>Types a level number into InputField_ and clicks Button_: LoadLevel loads that level's bundle.</summary>
    static void TestMode()
    {
        string typed = "3";
        GameObject.Find("InputField_").GetComponent<InputField>().text = typed;
        Host.Click(GameObject.Find("Button_"));
        Host.Frames(30);
        Say("test mode, typed " + typed + ": level " + Map.Instance.name + " (index " + LoadLevel.Instance.currentIndex + "), fish "
            + ball.Instance.transform.parent.name + " at " + ball.Instance.transform.position);
    }

    /// <summary>The ad test scene: each button plays its placement once; a rewarded close reaches Lua.</summary>
    static void Ads()
    {
        Scene.BuildAds();
        Host.Frames(10);
        // The buttons are clicked in order, with eight frames after each, so one placement's
        // outcome is printed before the next click.
        foreach (string name in Scene.adButtons)
        {
            Say("button " + name + " clicked");
            Host.Click(GameObject.Find(name));
            Host.Frames(8);
        }
    }

    static void Say(string line) { Console.WriteLine("[host] " + line); }
}
