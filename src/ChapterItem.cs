/*
 * Lays out chapter buttons and converts each one to and from a text record. Chapter groups level
 * items and lines and reports its highest level index. ChapterItem reads its own transform, label
 * and sprite name into a ChapterItemConfig, whose Serialize joins the chapter's level items and
 * lines into '|'-terminated strings and returns the whole config as JSON. Deserialization restores
 * the button's transform, label and sprite from a config. While enabled, a button shrinks on
 * press, regrows on exit, forwards clicks to Lua with its chapter index and shows a lock image by
 * the chapter's unlock state.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using System;

[Serializable]
public class Chapter : MonoBehaviour
{
    public int chapterIndex;
    public List<LevelItem> levelItems;
    public List<LevelLine> levelLines;

    /// <summary>
    /// Sorts levelItems in place by ascending levelIndex and returns the last one's index, so the
    /// list order changes as a side effect. For indexes 3, 1, 2 the list becomes 1, 2, 3 and 3 is
    /// returned; an empty list returns 0.
    /// </summary>
    public int getUnLockLevel()
    {
        if (levelItems.Count > 0)
        {
            levelItems.Sort((x, y) =>
            {
                return x.levelIndex >= y.levelIndex ? 1 : -1;
            });
            return levelItems[levelItems.Count - 1].levelIndex;
        }

        return 0;
    }
}
public class ChapterItem : MonoBehaviour
{
    public int chapterIndex;
    private GameObject unlockImage;
    private GameObject lockImage;

    public string chapterName;
    public Chapter chapter;

    public string spritePath;
    public string chapterItemConfigStr;

    ChapterItemConfig chapterItemConfig;
    private void Awake()
    {
        // Cached once here because setLockState, which runs from OnEnable, toggles these children.
        unlockImage = DisplayUtil.GetChild(this.gameObject, "unlock");
        lockImage = DisplayUtil.GetChild(this.gameObject, "lock");
    }
    void Start()
    {

    }

    private void OnEnable()
    {
        // Handlers are registered on every enable and removed in OnDisable, so a disabled button
        // ignores touches.
        EventTriggerListener.Get(this.gameObject).SetEventHandle(EnumTouchEventType.OnClick, ChapterItemClick);
        EventTriggerListener.Get(this.gameObject).SetEventHandle(EnumTouchEventType.OnDown, ChapterItemDown);
        EventTriggerListener.Get(this.gameObject).SetEventHandle(EnumTouchEventType.OnExit, ChapterItemExit);
        setLockState();
    }
    private void ChapterItemExit(GameObject _listener, object _args, object[] _params)
    {
        Obj = _listener;
        // Returns the button to full size when the pointer leaves, undoing the 0.75 shrink started
        // on press.
        _listener.transform.DOScale(Vector3.one, 0.1f);
    }
    private void OnDisable()
    {
        EventTriggerListener.Get(this.gameObject).RemoveEventHandle(EnumTouchEventType.OnClick);
        EventTriggerListener.Get(this.gameObject).RemoveEventHandle(EnumTouchEventType.OnDown);
        EventTriggerListener.Get(this.gameObject).RemoveEventHandle(EnumTouchEventType.OnExit);
    }

    private void ChapterItemClick(GameObject _listener, object _args, object[] _params)
    {

        LuaManager.Instance.CallFunction("ChapterUIMoudle.ChapterItemClick", chapterIndex);

    }
    void ChapterItemDOScale()
    {

    }
    private void ChapterItemDown(GameObject _listener, object _args, object[] _params)
    {
        Obj = _listener;
        _listener.transform.DOScale(new Vector3(0.75f, 0.75f, 0.75f), 0.1f).OnComplete(ChapterItemDOScale);
    }
    public string Serialize()
    {

        // Reads the displayed sprite name and label from the children so the record matches what
        // is on screen, and keeps copies in the public fields.
        spritePath = DisplayUtil.GetChildComponent<Image>(this.gameObject, "unlock").sprite.name;
        chapterName = DisplayUtil.GetChild(this.gameObject, "Text").GetComponent<Text>().text;
        RectTransform r = this.transform as RectTransform;
        ChapterItemConfig config = new ChapterItemConfig(chapterIndex, r.localPosition, r.localEulerAngles, r.localScale, chapter, chapterName, spritePath);
        chapterItemConfigStr = config.Serialize();
        return chapterItemConfigStr;
    }

    private GameObject Obj;

    #region 解析数据
    /// <summary>
    /// 反序列化
    /// </summary>
    /// <param name="chapterItemConfig"></param>
    public void Deserialization(ChapterItemConfig chapterItemConfig)
    {
        // Only the transform, index, label and sprite are applied; the config's chapter and level
        // strings are not used here.
        this.chapterItemConfig = chapterItemConfig;
        RectTransform r = this.transform as RectTransform;

        r.localPosition = chapterItemConfig.pos;
        r.localEulerAngles = chapterItemConfig.rot;
        r.localScale = chapterItemConfig.sca;

        chapterIndex = chapterItemConfig.chapterIndex;
        chapterName = chapterItemConfig.chapterName;
        DisplayUtil.GetChild(this.gameObject, "Text").GetComponent<Text>().text = chapterName;
        // The stored sprite name is resolved through ChapterGeneration, so it must name a sprite
        // that GetSprite can find.
        DisplayUtil.GetChildComponent<Image>(gameObject, "unlock").sprite = ChapterGeneration.Instance.GetSprite(chapterItemConfig.spritePath);

    }
    #endregion

    private void setLockState()
    {

        // The unlocked image always shows; the lock image is layered on or off by UIGameScene's
        // check for this chapter index.
        unlockImage.gameObject.SetActive(true);
        // 判断该章节是否解锁
        if (UIGameScene.Instance.curChapterIsUnLock(chapterIndex))
        {
            lockImage.gameObject.SetActive(false);
        }
        else
        {
            lockImage.gameObject.SetActive(true);
        }
    }

}

[Serializable]
public class ChapterItemConfig
{
    public string levelItemConfig;
    public string levelLineConfig;
    public int chapterIndex;
    public int lastLevelIndex;

    public Vector3 pos;
    public Vector3 rot;
    public Vector3 sca;

    public Chapter chapter;
    public string chapterName;
    public string spritePath;

    public ChapterItemConfig(int chapterIndex, Vector3 pos, Vector3 rot, Vector3 sca, Chapter chapter, string chapterName, string spritePath)
    {
        this.chapterIndex = chapterIndex;
        this.pos = pos;
        this.rot = rot;
        this.sca = sca;

        this.chapter = chapter;
        // getUnLockLevel sorts chapter.levelItems in place, so Serialize below writes the level
        // items in ascending levelIndex.
        lastLevelIndex = chapter.getUnLockLevel();
        this.chapterName = chapterName;
        this.spritePath = spritePath;
    }
    /// <summary>
    /// 序列化
    /// </summary>
    /// <returns></returns>
    public string Serialize()
    {
        var sb = new StringBuilder();
        // Each item is followed by '|', so two items give 'a|b|' and an empty list gives an empty
        // string; a reader splitting on '|' gets an empty last piece.
        foreach (var item in chapter.levelItems)
        {
            sb.Append(item.Serialize() + "|");
        }
        levelItemConfig = sb.ToString();
        var sb1 = new StringBuilder();
        foreach (var item in chapter.levelLines)
        {
            sb1.Append(item.Serialize() + "|");
        }
        levelLineConfig = sb1.ToString();
        // JsonUtility writes the public fields, including the two strings just built, so they must
        // be filled before this call.
        return JsonUtility.ToJson(this);
    }

    public void Deserialization()
    {
    }
}
