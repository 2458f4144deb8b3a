/*
 * Loads chapter unlock thresholds from a '|'-separated text asset and answers chapter and level
 * unlock queries against LoadLevel's unlocked level index.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIGameScene : SingletonMono<UIGameScene>
{
    public TextAsset unLockChapter;//从这个关卡开始解锁新章节
    private List<int> unLockCharpterLevels = new List<int>();
    public int MaxLevel;

    protected override void Awake()
    {
        base.Awake();
        Deserialization();
    }
    private void Deserialization()
    {
        // Whitespace is trimmed and empty pieces are skipped, so '10|20|30|' yields 10, 20, 30; a
        // non-numeric piece makes int.Parse throw.
        string[] levels = unLockChapter.text.Trim().Split('|');
        foreach (var item in levels)
        {
            if (string.IsNullOrEmpty(item))
                continue;
            unLockCharpterLevels.Add(int.Parse(item));
        }
    }
    /// <summary>
    /// 判断这章是否可以解锁
    /// </summary>
    /// <returns></returns>
    public bool isUnLockChapter(int curIndex)
    {
        // True when the level after curIndex is one of the thresholds; with 10|20|30, curIndex 9
        // gives true.
        return unLockCharpterLevels.Contains(curIndex + 1);
    }
    /// <summary>
    /// 这章是否解锁了
    /// </summary>
    /// <param name="curIndex"></param>
    /// <returns></returns>
    public bool curChapterIsUnLock(int curIndex)
    {
        // Chapter 1 is always open, and chapter n compares against threshold n - 2. With 10|20|30
        // and unlocked level 15, chapter 2 (threshold 10) is open and chapter 3 (threshold 20) is
        // not. Valid inputs run from 1 to the threshold count plus one.
        if (curIndex == 1)
            return true;
        int index = curIndex - 2;
        var level = LoadLevel.Instance.getUnlockLevelIndex();
        return level >= unLockCharpterLevels[index];
    }

    /// <summary>
    /// 这关是否解锁
    /// </summary>
    /// <param name="curIndex"></param>
    /// <returns></returns>
    public bool curLevelIsUnLock(int curIndex)
    {
        return LoadLevel.Instance.getUnlockLevelIndex() >= curIndex;
    }

    public int getChapterIndex(int levelIndex)
    {
        // Returns the 1-based position of the first threshold not below levelIndex: with 10|20|30,
        // level 15 gives 2, level 10 gives 1 and level 31 gives -1.
        int index = 0;
        foreach (var item in unLockCharpterLevels)
        {
            index++;
            if (levelIndex <= item)
            {
                return index;
            }
        }
        return -1;
    }
}
