/*
 * Builds and shows two collection lists, prop items and fish skins, in one shared scroll view. The
 * static add and addSkin collect entries into lists. ShowPropCollection or ShowSkipCollection
 * copies those entries into per-instance dictionaries keyed by ID, hands the result to the
 * DataSourceMgr found in Awake, then resets the paging script. Unlock and in-use state lives in
 * PlayerPrefs through the static helpers, and showInfo and hideInfo swap the list for a detail
 * panel. Awake must run before any Show call, since it resolves the child components those calls
 * use.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;

public class CollectionUIScrollView : SingletonMono<CollectionUIScrollView>
{
    /// <summary>
    /// Static registries filled by add and addSkin; they accept duplicate IDs, which the instance
    /// dictionaries later collapse.
    /// </summary>
    static List<CollectionItem> collectionItems = new List<CollectionItem>();
    static List<FishCollection> fishCollectionItems = new List<FishCollection>();

    private DataSourceMgr dataSourceMgr;
    private LeftToRightDemoScript leftToRightDemoScript;
    private CollectionInfoUI collectionInfoUI;

    /// <summary>
    /// Keyed by collectionID; the first entry added for an ID is kept and later ones with the same
    /// ID are ignored.
    /// </summary>
    private Dictionary<int, CollectionItem> dic = new Dictionary<int, CollectionItem>();
    private Dictionary<int, FishCollection> fishCollectionDic = new Dictionary<int, FishCollection>();

    public static void add(int collectionID, string collectionName, string collectionPath, string collection, int getLevel, string AuidoPath)
    {
        collectionItems.Add(new CollectionItem(collectionID, collectionName, collectionPath, collection, getLevel, AuidoPath));
    }

    public static void addSkin(int collectionID, string collectionName, string collectionPath, string collection, int getLevel, string audioPath)
    {
        fishCollectionItems.Add(new FishCollection(collectionID, collectionName, collectionPath, collection, getLevel, audioPath));
    }
    /// <summary>
    /// 传入收集界面图片名称，返回对应图片
    /// </summary>
    /// <param name="imageName"></param>
    /// <returns></returns>
    public Sprite get(string imageName)
    {
        foreach (var item in sprites)
        {
            if (item.name == imageName)
            {
                return item;
            }
        }

        return null;
    }
    protected override void Awake()
    {
        base.Awake();
        // The DataSourceMgr and the LeftToRightDemoScript are both looked up on the same child,
        // ScrollViewRoot.
        collectionInfoUI = DisplayUtil.GetChildComponent<CollectionInfoUI>(gameObject, "collectionInfoUI");
        dataSourceMgr = DisplayUtil.GetChildComponent<DataSourceMgr>(gameObject, "ScrollViewRoot");
        leftToRightDemoScript = DisplayUtil.GetChildComponent<LeftToRightDemoScript>(gameObject, "ScrollViewRoot");
    }
    void Start()
    {
    }
    /// <summary>
    /// Order matters: the data source is filled and reset before the paging script resets and
    /// refreshes its left and right buttons.
    /// </summary>
    public void ShowPropCollection()
    {
        foreach (var item in collectionItems)
        {
            addCollection(item);
        }
        finishCollection();
        leftToRightDemoScript.reset();
        leftToRightDemoScript.setLeftRightButton();
    }

    /// <summary>
    /// Built once by finishCollection and then reused, so it reflects the contents of dic at the
    /// first call.
    /// </summary>
    public Dictionary<int, CollectionItem> sort;
    public Sprite[] sprites;

    public void ShowSkipCollection()
    {
        foreach (var item in fishCollectionItems)
        {
            addFishCollection(item);
        }
        finishFishSkip();
        leftToRightDemoScript.reset();
        leftToRightDemoScript.setLeftRightButton();
    }
    public void addCollection(CollectionItem collectionItem)
    {
        addCollection(collectionItem.collectionID,
            collectionItem.collectionName,
            collectionItem.collectionPath,
            collectionItem.collection,
            collectionItem.getLevel,
            collectionItem.AuidoPath);
    }
    
    public void addFishCollection(FishCollection fishCollection)
    {
        addFishCollection(fishCollection.collectionID,
            fishCollection.collectionName,
            fishCollection.collectionPath,
            fishCollection.collection,
            fishCollection.getLevel,
            fishCollection.AuidoPath);
    }

    /// <summary>
    /// A duplicate ID is dropped silently rather than overwriting the stored entry.
    /// </summary>
    public void addCollection(int collectionID, string collectionName, string collectionPath, string collection, int getLevel, string AuidoPath)
    {
        if (!dic.ContainsKey(collectionID))
        {
            dic.Add(collectionID, new CollectionItem(collectionID, collectionName, collectionPath, collection, getLevel, AuidoPath));
        }
    }
    public void addFishCollection(int collectionID, string collectionName, string collectionPath, string collection, int getLevel, string AuidoPath)
    {
        if (!fishCollectionDic.ContainsKey(collectionID))
        {
            fishCollectionDic.Add(collectionID, new FishCollection(collectionID, collectionName, collectionPath, collection, getLevel, AuidoPath));
        }
    }
    public void finishCollection()
    {
        // Only runs while sort is null; later calls skip this block and reuse the dictionary from
        // the first call.
        if (sort == null)
        {
            sort = new Dictionary<int, CollectionItem>();
            List<int> listIndex = new List<int>();
            foreach (var item in dic)
            {
                listIndex.Add(item.Key);
            }
            // Keys go into sort in ascending ID order, e.g. IDs 7, 2, 5 are inserted as 2, 5, 7.
            listIndex.Sort();
            foreach (var item in listIndex)
            {
                sort.Add(item, dic[item]);
            }
        }

        // Clear, refill, then reset the view, so rows from the list shown before do not remain.
        dataSourceMgr.CleanAll();
        dataSourceMgr.InitCollection(sort);
        dataSourceMgr.ResetView();
    }

    public void finishFishSkip()
    {
        dataSourceMgr.CleanAll();
        // Unlike finishCollection, the skin dictionary is passed as is, without sorting by ID.
        dataSourceMgr.InitFishSkip(fishCollectionDic);
        dataSourceMgr.ResetView();
    }
    public static bool isCollectionLock(CollectionItem collectionItem)
    {
        return isCollectionLock(collectionItem.collectionID);
    }
    public static bool isCollectionNew(int collectionID)
    {
        // True only when the stored string equals true.ToString(), "True"; a missing key yields
        // the default "null" and so false. The key for ID 5 is "CollectionId5".
        return PlayerPrefs.GetString("CollectionId" + collectionID, "null") == true.ToString();
    }
    public static bool isCollectionLock(int collectionID)
    {
        // Returns true as soon as unCollectionLock has stored any value for this ID, whatever that
        // value is.
        return PlayerPrefs.HasKey("CollectionId" + collectionID);
    }
    public static void unCollectionLock(int collectionID, string isNew)
    {
        PlayerPrefs.SetString("CollectionId" + collectionID, isNew);
    }
    public static void unCollectionLock(CollectionItem collectionItem, string isNew)
    {
        unCollectionLock(collectionItem.collectionID, isNew);
    }

    public static bool isSkipLock(FishCollection fishCollection)
    {
        // Checks the skin's getLevel, not its ID.
        return isSkipLock(fishCollection.getLevel);
    }

    public static bool isSkipLock(int level)
    {
        // With UnlockLevelIndex 3, levels up to 4 return true and level 5 returns false, since 5 -
        // 1 = 4 is above 3.
        return level - 1 <= LoadLevel.Instance.UnlockLevelIndex; //当前最大通关数 = （最大关卡数 - 1）
    }

    public static void setUsingSkip(int collectionID)
    {
        PlayerPrefs.SetString("UseingSkipKey", collectionID.ToString());
    }

    public static bool isUsingSkip(int collectionID)
    {
        // When no skin has been stored, the default "1001" makes ID 1001 count as the one in use.
        return (PlayerPrefs.GetString("UseingSkipKey", "1001") == collectionID.ToString());
    }
    
    public void showInfo(CollectionItem collectionItem,Action cb)
    {
        // Hides the list and shows the detail panel; the callback is handed on to CollectionInfoUI
        // unchanged.
        dataSourceMgr.gameObject.SetActive(false);
        collectionInfoUI.gameObject.SetActive(true);
        collectionInfoUI.showInfo(collectionItem,cb);
    }

    public void hideInfo()
    {
        dataSourceMgr.gameObject.SetActive(true);
        collectionInfoUI.gameObject.SetActive(false);
    }
}

public class CollectionItem
{
    public int collectionID;
    public string collectionName;
    public string collectionPath;
    public string collection;
    public int getLevel;
    public string AuidoPath;



    public CollectionItem(int collectionID, string collectionName, string collectionPath, string collection, int getLevel, string AuidoPath)
    {
        this.collectionID = collectionID;
        this.collectionName = collectionName;
        this.collectionPath = collectionPath;
        this.collection = collection;
        this.getLevel = getLevel;
        this.AuidoPath = AuidoPath;
    }
}

/// <summary>
/// Adds no fields of its own; the skin entries only get their own type.
/// </summary>
public class FishCollection : CollectionItem
{
    public FishCollection(int collectionID, string collectionName, string collectionPath, string collection, int getLevel, string AuidoPath) : base(collectionID, collectionName, collectionPath, collection, getLevel, AuidoPath)
    {
    }

    public bool isUseing()
    {
        return true;
    }
}
