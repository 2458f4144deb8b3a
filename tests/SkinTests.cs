/*
 * Tests the skin screen, loaded as the Lua layer loads it. Load calls readyContentLoad, then
 * addContents once for each id from 1 to count with fixed values, and finally loadContentFinish.
 * Items flattens the pages into skin items, State names the single active child matching an
 * EFishSkipState value, and Tabs reads the page toggles. Tests cover paging, item states, page
 * turns by drag, reloads and the lucky draw with its gold cost.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SkinTests
{
    [Fact]
    public void SkinsFillTwelveAPageWithATabAPageShowTheirStatesADragTurnsThePageAndAReloadReplacesThem()
    {
        TestUtil.StartGame();
        var skin = Sprite.Create("skin2", Vector2.one);
        Host.RegisterAsset(skin);
        var view = SkinScrollView.Instance;
        // 13 skins fill a page of 12 and a page of 1, with "13" first on the second page.
        Load(view, 13, id => false);

        var content = view.transform.Find("Content");
        Assert.Equal(new[] { 12, 1 }, content.Cast<Transform>().Select(p => p.childCount));
        Assert.Equal("13", content.GetChild(1).GetChild(0).name);
        Assert.Equal(new[] { true, false }, Tabs(view));

        // show(1, 2, "1|2|3") marks skin 2 as selected, the other owned skins as "nornal" and skin
        // 4 as "not". It shows skin2's sprite and the name "fish2".
        view.show(1, 2, "1|2|3");
        Assert.Equal(new[] { "nornal", "select", "nornal", "not" }, Items(view).Take(4).Select(State));
        var screen = view.transform.parent;
        Assert.Same(skin, screen.Find("headIcon").GetComponent<Image>().sprite);
        Assert.Equal("fish2", screen.Find("fishName").GetComponent<Text>().text);

        // A leftward drag turns to page 2 and scrolls fully right. A further short leftward drag
        // stays there, and a rightward drag turns back.
        Host.Drag(view.gameObject, new Vector2(300, 0), new Vector2(150, 0));
        Assert.Equal(new[] { false, true }, Tabs(view));
        Assert.Equal(1f, view.GetComponent<ScrollRect>().normalizedPosition.x);
        Host.Drag(view.gameObject, new Vector2(300, 0), new Vector2(220, 0));
        Assert.Equal(new[] { false, true }, Tabs(view));
        Host.Drag(view.gameObject, new Vector2(100, 0), new Vector2(250, 0));
        Assert.Equal(new[] { true, false }, Tabs(view));

        Load(view, 5, id => false);
        // The step lets the old pages' removal take effect, leaving one page of 5 and a single
        // tab.
        Host.Step();
        Assert.Equal(5, Assert.Single(content.Cast<Transform>()).childCount);
        Assert.Equal(new[] { true }, Tabs(view));
    }

    [Fact]
    public void ADrawSpinsLandsOnALockedSkinTakesItsGoldAndTellsLua()
    {
        // Skin 5 needs a video, and skins 1 and 2 are owned, so the draw can only land on 3, 4 or
        // 6.
        var view = Skins(6, id => id == 5);
        view.show(1, 1, "1|2");
        goldManager.Instance.setGold(1500);

        string log = TestUtil.Log(() =>
        {
            view.StartLucky();
            Host.Seconds(1);
            // Gold is unchanged mid-spin; 1000 is taken when the draw ends. Lua is told through
            // EndLucky and nor_imageClick.
            Assert.Equal(1500, goldManager.Instance.getGold());
            Host.Seconds(5);
        });

        var won = Assert.Single(Items(view), item => State(item) == "lucky");
        Assert.Contains(won.name, new[] { "3", "4", "6" });
        Assert.Equal(500, goldManager.Instance.getGold());
        Assert.Contains("SkinModule.EndLucky(" + won.name + ")", log);
        Assert.Contains("SkinModule.nor_imageClick(" + won.name + ")", log);
    }

    [Fact]
    public void VideoSkinsAreDrawnOnlyWithAdsAndAnEmptyOrStoppedDrawSpendsNothing()
    {
        // Skins 2 and 3 need video and only 1 is owned, so a draw without ads has nothing to land
        // on. It makes no Lua call and spends no gold.
        var view = Skins(3, id => id > 1);
        view.show(1, 1, "1");
        goldManager.Instance.setGold(1500);

        Assert.DoesNotContain("SkinModule", TestUtil.Log(() => { view.StartLucky(); Host.Seconds(6); }));
        Assert.Equal(1500, goldManager.Instance.getGold());

        var screen = view.transform.parent.gameObject;
        view.StartLucky(true);
        Host.Seconds(1);
        // Deactivating and reactivating the screen mid-spin stops the draw without charging.
        screen.SetActive(false);
        screen.SetActive(true);
        Host.Seconds(6);
        Assert.Equal(1500, goldManager.Instance.getGold());

        view.StartLucky(true);
        Host.Seconds(6);
        Assert.Equal(500, goldManager.Instance.getGold());
        Assert.NotEqual("1", Assert.Single(Items(view), item => State(item) == "lucky").name);
    }

    /// <summary>The UI scene's skin screen with count skins loaded as the Lua layer loads them.</summary>
    static SkinScrollView Skins(int count, Func<int, bool> video)
    {
        TestUtil.StartGame();
        var view = SkinScrollView.Instance;
        Load(view, count, video);
        return view;
    }

    static void Load(SkinScrollView view, int count, Func<int, bool> video)
    {
        view.readyContentLoad();
        for (int id = 1; id <= count; id++)
        {
            view.addContents(id, "fish" + id, "skin" + id, "fail", 1, 500, 100, "jump", "land", video(id));
        }
        view.loadContentFinish();
    }

    static Transform[] Items(SkinScrollView view)
    {
        return view.transform.Find("Content").Cast<Transform>().SelectMany(page => page.Cast<Transform>()).ToArray();
    }

    static string State(Transform item)
    {
        return Enum.GetNames(typeof(EFishSkipState)).Single(state => item.Find(state).gameObject.activeSelf);
    }

    static bool[] Tabs(SkinScrollView view)
    {
        return view.toggleGroup.GetComponentsInChildren<Toggle>().Select(t => t.isOn).ToArray();
    }
}
