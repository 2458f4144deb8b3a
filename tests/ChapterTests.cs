/*
 * Tests the chapter map and level items of a started game. They cover the button built for each
 * chapter, the lock state read from the UnlockLevelIndex pref, clicks handed to named Lua
 * functions, and the JSON a ChapterItem writes that ChapterGeneration reads back. The last test
 * places sign objects under an inactive holder, turns them into a mapConfig and checks that
 * MapGeneration builds the level back. Ids, positions, movers, revive points and sort order all
 * survive. Each test begins with TestUtil.StartGame.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChapterTests
{
    [Fact]
    public void TheChapterMapBuildsAButtonAChapterLockedUntilItsUnlockLevelThatPassesClicksToLua()
    {
        TestUtil.StartGame();
        var map = ChapterGeneration.Instance;
        // The map is parented under the game scene's UI root rather than standing alone.
        Assert.Same(UIGameScene.Instance.transform, map.transform.parent);

        var bg = map.transform.Find("backGround");
        var items = bg.GetComponentsInChildren<ChapterItem>();
        // Items come back in chapter order, so items[1] is chapter 2, placed 200 to the right.
        Assert.Equal(new[] { 1, 2 }, items.Select(i => i.chapterIndex));
        Assert.Equal(new Vector3(200, 0, 0), items[1].transform.localPosition);
        Assert.Equal("Chapter 2", items[1].transform.Find("Text").GetComponent<Text>().text);
        Assert.Same(map.sprites[1], items[1].transform.Find("unlock").GetComponent<Image>().sprite);
        Assert.Equal("clouds", bg.GetChild(bg.childCount - 1).name);
        // With the unlock level the game starts with, chapter 1 is open and chapter 2 shows its
        // lock.
        Assert.Equal(new[] { false, true }, items.Select(Locked));

        // After each pref change the map is switched off and on again so the lock state is read
        // anew. A value of 1 keeps chapter 2 locked and a value of 2 opens it.
        PlayerPrefs.SetInt("UnlockLevelIndex", 1);
        map.gameObject.SetActive(false);
        map.gameObject.SetActive(true);
        Assert.True(Locked(items[1]));
        PlayerPrefs.SetInt("UnlockLevelIndex", 2);
        map.gameObject.SetActive(false);
        map.gameObject.SetActive(true);
        Assert.False(Locked(items[1]));

        // No Lua handler is set up here, so the click shows up as a logged message naming the
        // function and chapter index 2; TestUtil.Log returns what the action logged.
        Assert.Contains("no Lua function ChapterUIMoudle.ChapterItemClick(2)", TestUtil.Log(() => Host.Click(items[1].gameObject)));
    }

    [Fact]
    public void ALevelItemShowsItsNumberAndItsLockAndPassesClicksToLua()
    {
        TestUtil.StartGame();
        // Levels 1 to 4 are found in order. At the start, level 1 is open and level 2 is shut.
        var levels = UIGameScene.Instance.GetComponentsInChildren<LevelItem>();
        var open = levels[0].gameObject;
        var shut = levels[1].gameObject;
        Assert.Equal(new[] { 1, 2, 3, 4 }, levels.Select(l => l.levelIndex));
        // Level 4 sits under chapter 2's Chapter component at (200, 100).
        Assert.Equal(2, levels[3].transform.parent.GetComponent<Chapter>().chapterIndex);
        Assert.Equal(new Vector3(200, 100, 0), levels[3].transform.localPosition);

        Assert.Equal("2", shut.transform.Find("Text").GetComponent<Text>().text);
        Assert.True(open.transform.Find("unlock").gameObject.activeSelf);
        Assert.False(open.transform.Find("lock").gameObject.activeSelf);
        Assert.False(shut.transform.Find("unlock").gameObject.activeSelf);
        Assert.True(shut.transform.Find("lock").gameObject.activeSelf);
        Assert.Contains("no Lua function LevelModule.LevelItemClick(2)", TestUtil.Log(() => Host.Click(shut)));
    }

    [Fact]
    public void AChapterItemWritesItsLevelsAndLinesInTheFormTheMapReadsBack()
    {
        TestUtil.StartGame();
        var map = ChapterGeneration.Instance;
        var item = map.transform.Find("backGround").GetComponentsInChildren<ChapterItem>()[1];
        // The index, position and label are changed, and levelItems is reversed. The config must
        // carry each change, yet it still lists levels 1 then 2, so the written order does not
        // follow that list.
        item.chapterIndex = 3;
        item.transform.localPosition = new Vector3(10, 20, 0);
        item.transform.Find("Text").GetComponent<Text>().text = "Deep";
        var chapter = item.chapter = UIGameScene.Instance.GetComponentInChildren<Chapter>();
        chapter.levelItems.Reverse();

        string json = item.Serialize();
        var config = JsonUtility.FromJson<ChapterItemConfig>(json);
        Assert.Equal(2, config.lastLevelIndex);
        // levelItemConfig holds '|'-joined JSON objects, which leaves empty segments that are
        // dropped. levelLineConfig ends with '|', which is trimmed before parsing.
        var levels = config.levelItemConfig.Split('|', StringSplitOptions.RemoveEmptyEntries).Select(JsonUtility.FromJson<LevelItemConfig>);
        Assert.Equal(new[] { 1, 2 }, levels.Select(l => l.levelIndex));
        Assert.Equal(new Vector3(-200, 100, 0), levels.Last().pos);
        Assert.Equal("line", JsonUtility.FromJson<LevelLineConfig>(config.levelLineConfig.TrimEnd('|')).imgName);

        // With this JSON as the only text asset, calling Start again builds a new last ChapterItem
        // that carries chapter 3's index, position and label.
        map.textAssets = new[] { new TextAsset(json) };
        map.Start();
        var back = map.transform.Find("backGround").GetComponentsInChildren<ChapterItem>().Last();
        Assert.NotSame(item, back);
        Assert.Equal(3, back.chapterIndex);
        Assert.Equal(new Vector3(10, 20, 0), back.transform.localPosition);
        Assert.Equal("Deep", back.transform.Find("Text").GetComponent<Text>().text);
        Assert.Same(map.sprites[1], back.transform.Find("unlock").GetComponent<Image>().sprite);
    }

    [Fact]
    public void ALevelWrittenFromSignsIsBuiltBackWithItsIdsPositionsMoversRevivePointsAndLayoutOrder()
    {
        TestUtil.StartGame();
        // Keeping the holder inactive stops the copied templates from waking while they are set
        // up.
        var holder = new GameObject("editor");
        holder.SetActive(false);
        var ground = Sign(holder, "ground", new Vector3(1, 2, 0));
        var plate = ground.transform.Find("plate").gameObject;
        var right = plate.AddComponent<ImoveRight>();
        right.moveXVla = 1.5f;
        right.moveTime = 3;
        plate.GetComponent<layout>().layoutIndex = 7;
        ground.transform.Find("resetPos").GetComponent<Revive>().isEnable = true;
        // Both revive points are enabled, one on the sign and one added under its plate, so the
        // built level must keep each one.
        Scene.Child(plate, "resetPos (1)", typeof(Revive)).GetComponent<Revive>().isEnable = true;
        var buoy = Sign(holder, "Lifebuoy", new Vector3(4, -1, 0));
        var up = buoy.transform.Find("plate").gameObject.AddComponent<TriggerMoveUp>();
        up.moveYVla = 2;
        // The level has id 4 and holds the two signs. maxIndex is set to 5, above the index that
        // is loaded.
        var level = new mapConfig(4, ground.GetComponent<sign>(), buoy.GetComponent<sign>());
        var text = new TextAsset(JsonUtility.ToJson(level));
        text.name = "level1";
        MapGeneration.Instance.texts = new[] { text };
        LoadLevel.Instance.maxIndex = 5;

        MapGeneration.Instance.loadlevels(4);
        Host.Frames(2);

        var built = Map.Instance.transform;
        Assert.Equal("bg_4", built.name);
        // The root is named after the level id, and its children keep the sign ids in the order
        // they were written.
        Assert.Equal(new[] { "ground", "Lifebuoy" }, built.Cast<Transform>().Select(t => t.name));
        Assert.Equal(new Vector3(4, -1, 0), built.GetChild(1).position);
        var builtPlate = built.GetChild(0).Find("plate");
        Assert.Equal((1.5f, 3f), (builtPlate.GetComponent<ImoveRight>().moveXVla, builtPlate.GetComponent<ImoveRight>().moveTime));
        // The layoutIndex of 7 comes back as the plate's sprite sortingOrder.
        Assert.Equal(7, builtPlate.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.True(built.GetChild(0).Find("resetPos").GetComponent<Revive>().isEnable);
        Assert.True(builtPlate.GetComponentInChildren<Revive>().isEnable);
        var lift = built.GetChild(1).Find("plate").GetComponents<ImoveUp>();
        // The plate has exactly one ImoveUp component, and it is the TriggerMoveUp with its
        // distance of 2.
        Assert.Equal(2f, Assert.IsType<TriggerMoveUp>(Assert.Single(lift)).moveYVla);
    }

    /// <summary>
    /// Copies the MapGeneration template named id under the holder. It renames the copy to drop
    /// "(Clone)", places it, and adds the sign component that mapConfig reads.
    /// </summary>
    static GameObject Sign(GameObject holder, string id, Vector3 at)
    {
        var go = UnityEngine.Object.Instantiate(MapGeneration.Instance.gos.First(g => g.name == id), holder.transform);
        go.name = id;
        go.transform.position = at;
        go.AddComponent<sign>();
        return go;
    }

    /// <summary>
    /// A chapter counts as locked while its "lock" child is active.
    /// </summary>
    static bool Locked(ChapterItem item)
    {
        return item.transform.Find("lock").gameObject.activeSelf;
    }
}
