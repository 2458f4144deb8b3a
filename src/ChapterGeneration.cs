/*
 * Builds the chapter list at startup. Each JSON text asset is parsed into a ChapterItemConfig,
 * shown by a clone of a template item placed under the background, and stored in a dictionary
 * keyed by its config. The clouds object is then moved to the end of its sibling order, and
 * sprites can be looked up by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChapterGeneration : SingletonMono<ChapterGeneration>
{
    public TextAsset[] textAssets;

    private ChapterItem chapterItem;

    public Sprite[] sprites;

    private Transform ChapterItemRoot;

    private Dictionary<ChapterItemConfig, ChapterItem> ChapterItemDic = new Dictionary<ChapterItemConfig, ChapterItem>();

    protected override void Awake()
    {
        base.Awake();
        // The template child must exist before Start runs, because Start clones it instead of
        // using it directly.
        chapterItem = transform.Find("ChapterItem").gameObject.GetComponent<ChapterItem>();
        ChapterItemRoot = DisplayUtil.GetChild(gameObject, "backGround").transform;
    }

    public void Start()
    {
        foreach (TextAsset textAsset in textAssets)
        {
            ChapterItemConfig chapterItemConfig = JsonUtility.FromJson<ChapterItemConfig>(textAsset.text);
            ChapterItem chapterItem = Object.Instantiate(this.chapterItem, ChapterItemRoot);
            chapterItem.Deserialization(chapterItemConfig);
            // Each clone is activated explicitly, so the template itself can stay inactive.
            chapterItem.gameObject.SetActive(true);
            ChapterItemDic.Add(chapterItemConfig, chapterItem);
        }

        setClouds();
    }

    public void setClouds()
    {
        DisplayUtil.GetChild(gameObject, "clouds").transform.SetAsLastSibling();
    }

    public Sprite GetSprite(string spritePath)
    {
        foreach (Sprite sprite in sprites)
        {
            // Names must match exactly: the first of several same-named sprites wins, and an
            // unknown name returns null.
            if (spritePath == sprite.name)
            {
                return sprite;
            }
        }

        return null;
    }
}
