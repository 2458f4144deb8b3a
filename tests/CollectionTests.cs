/*
 * Fills CollectionUIScrollView through its static add, addSkin and unCollectionLock calls, then
 * opens a page and inspects the cells under ScrollViewRoot/Content by name. The tests check
 * sorting and de-duplication by id and the paging arrows. They check the info panel that only an
 * unlocked cell opens, and the PlayerPrefs keys written when a prop is seen or a fish is used. The
 * last test checks how an arrow scales when pressed and left.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CollectionTests
{
    [Fact]
    public void PropsShowOnceEachByIdPagedAndACollectedOneOpensItsInfoPlaysItsTuneAndIsNoLongerNew()
    {
        TestUtil.StartGame();
        // Ids are added from 9106 down to 9100, and 9100 is added twice, so the view itself must
        // sort the cells and drop the repeat.
        for (int id = 9106; id >= 9100; id--)
        {
            CollectionUIScrollView.add(id, "prop" + id, "icon", "about" + id, 1, "tune");
        }
        CollectionUIScrollView.add(9100, "again", "icon", "again", 1, "tune");
        // The flag is passed as a string. 9102 with "True" shows as unlocked and new, 9103 with
        // "False" as unlocked and already seen, and 9101, never unlocked, stays locked.
        CollectionUIScrollView.unCollectionLock(9102, true.ToString());
        CollectionUIScrollView.unCollectionLock(9103, false.ToString());
        // The tune must exist as an asset for the info panel's play button to find it.
        Host.RegisterAsset(AudioClip.Create("tune", 44100, 1, 44100, false));
        var view = CollectionUIScrollView.Instance;

        view.ShowPropCollection();

        var list = view.transform.Find("ScrollViewRoot").gameObject;
        var ids = Cells(list).Select(c => int.Parse(c.name)).ToList();
        // Cells are ascending with no repeats. Those in the 91xx range are exactly 9100 to 9106.
        Assert.Equal(ids.OrderBy(i => i).Distinct(), ids);
        Assert.Equal(Enumerable.Range(9100, 7), ids.Where(i => i / 100 == 91));
        var shut = Cells(list).First(c => c.name == "9101");
        var cell = Cells(list).First(c => c.name == "9102");
        var seen = Cells(list).First(c => c.name == "9103");
        Assert.Equal((true, false), (Shown(shut, "lock"), Shown(shut, "new")));
        Assert.Equal((false, true), (Shown(cell, "lock"), Shown(cell, "new")));
        Assert.Equal((false, false), (Shown(seen, "lock"), Shown(seen, "new")));
        // On the first page only the right arrow shows; one step right brings up the left arrow.
        Assert.Equal((false, true), (Shown(list, "leftBtn"), Shown(list, "rightBtn")));
        Host.Click(list.transform.Find("rightBtn").gameObject);
        Assert.True(Shown(list, "leftBtn"));

        var info = view.transform.Find("collectionInfoUI").gameObject;
        // A locked cell ignores the click and leaves the info panel shut.
        Host.Click(shut);
        Assert.False(info.activeSelf);
        Host.Click(cell);
        Assert.Equal((false, true), (list.activeSelf, info.activeSelf));
        Assert.Equal("about9102", info.transform.Find("desText").GetComponent<Text>().text);
        // Opening the info stores "False" under the cell's key, which is why the new mark is gone
        // once the panel closes.
        Assert.Equal("False", PlayerPrefs.GetString("CollectionId9102"));
        var play = info.transform.Find("sure_btn").gameObject;
        Assert.True(play.activeSelf);
        Host.Click(play);
        Assert.True(SoundTests.Playing("tune"));
        Host.Click(info.transform.Find("closeBtn").gameObject);
        Assert.Equal((true, false), (list.activeSelf, info.activeSelf));
        Assert.False(Shown(cell, "new"));
    }

    [Fact]
    public void AFishOpensItsInfoAndOnlyOnceItsLevelIsUnlockedCanBeUsed()
    {
        TestUtil.StartGame();
        // With UnlockLevelIndex at 2, the test expects the level-4 skin to be locked and the
        // level-3 skin to be open. 9203 is added twice but appears once.
        LoadLevel.Instance.UnlockLevelIndex = 2;
        CollectionUIScrollView.addSkin(9204, "late", "icon", "later", 4, "");
        CollectionUIScrollView.addSkin(9203, "fish", "icon", "fish", 3, "");
        CollectionUIScrollView.addSkin(9203, "fish", "icon", "fish", 3, "");
        var view = CollectionUIScrollView.Instance;

        view.ShowSkipCollection();

        var list = view.transform.Find("ScrollViewRoot").gameObject;
        var ids = Cells(list).Select(c => int.Parse(c.name)).ToList();
        Assert.Equal(ids.OrderBy(i => i).Distinct(), ids);
        var late = Cells(list).First(c => c.name == "9204");
        var fish = Cells(list).First(c => c.name == "9203");
        Assert.Equal((true, false), (Shown(late, "lock"), Shown(fish, "lock")));
        var info = view.transform.Find("collectionInfoUI").gameObject;
        var use = info.transform.Find("sure_btn").gameObject;
        // A locked fish still opens its info, but the use button stays hidden.
        Host.Click(late);
        Assert.Equal((true, false), (info.activeSelf, use.activeSelf));
        Host.Click(info.transform.Find("closeBtn").gameObject);

        Host.Click(fish);
        Assert.True(use.activeSelf);
        // Using the fish stores its id under UseingSkipKey, closes the panel and shows the cell's
        // "using" mark.
        Host.Click(use);
        Assert.Equal("9203", PlayerPrefs.GetString("UseingSkipKey"));
        Assert.Equal((true, false), (list.activeSelf, info.activeSelf));
        Assert.True(Shown(fish, "using"));
    }

    [Fact]
    public void APressOnAnArrowShrinksItAndLeavingItRestoresIt()
    {
        TestUtil.StartGame();
        for (int id = 9100; id < 9107; id++)
        {
            CollectionUIScrollView.add(id, "prop" + id, "icon", "about" + id, 1, "tune");
        }
        CollectionUIScrollView.Instance.ShowPropCollection();
        Host.Frames(2);
        var arrow = CollectionUIScrollView.Instance.transform.Find("ScrollViewRoot/rightBtn").gameObject;
        // Held for 0.2 s, the arrow reaches 0.75 scale; leaving it returns the arrow to 1.
        Host.PointerDown(arrow);
        Host.Seconds(0.2f);
        Assert.Equal(new Vector3(0.75f, 0.75f, 0.75f), arrow.transform.localScale);
        Host.PointerExit(arrow);
        Host.Seconds(0.2f);
        Assert.Equal(Vector3.one, arrow.transform.localScale);
    }

    /// <summary>
    /// Every child of Content is one cell, named by its id.
    /// </summary>
    static GameObject[] Cells(GameObject list)
    {
        return list.transform.Find("Content").Cast<Transform>().Select(t => t.gameObject).ToArray();
    }

    static bool Shown(GameObject go, string child)
    {
        return go.transform.Find(child).gameObject.activeSelf;
    }
}
