/*
 * Lays out skin entries in pages of twelve inside a swipeable scroll view, with one toggle per
 * page. A load calls readyContentLoad, then addContents for each skin, then loadContentFinish.
 * That last call creates the page parents, moves each entry into its page and builds toggles bound
 * to a ScrollViewPage. show later sets each entry's state from the unlocked and selected IDs. A
 * drag of over 100 pixels turns the page and syncs the toggles. Each entry is also registered with
 * FishSkipLuckyDraw.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkinScrollView : SingletonMono<SkinScrollView>, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// content实例
    /// </summary>
    public Transform contentPrefab;
    /// <summary>
    /// contentPage实例
    /// </summary>
    public Transform contentParent;
    /// <summary>
    /// 每页内容实例缓存
    /// </summary>
    private List<SkipData> contexts;
    /// <summary>
    /// 每页内容Parent缓存
    /// </summary>
    private Dictionary<int, Transform> contentParents;
    /// <summary>
    /// 总个数
    /// </summary>
    int contextCount;
    /// <summary>
    /// 每行最大个数
    /// </summary>
    int lineCount = 4;
    /// <summary>
    /// 每页最大个数
    /// </summary>
    int pageCount = 12;
    /// <summary>
    /// 滑动条
    /// </summary>
    ScrollRect scrollRect;
    /// <summary>
    /// 页标签缓存
    /// </summary>
    private List<ToggleData> toggles;
    /// <summary>
    /// 页标签实例
    /// </summary>
    public Toggle toggle;
    public ToggleGroup toggleGroup;

    /// <summary>
    /// 滑动块
    /// </summary>
    Transform content;
    Image headIcon;
    Text fishName;
    protected override void Awake()
    {
        base.Awake();
        contexts = new List<SkipData>();
        contentParents = new Dictionary<int, Transform>();
        toggles = new List<ToggleData>();
        scrollRect = GetComponent<ScrollRect>();
        content = DisplayUtil.GetChild(gameObject, "Content", true).transform;
        headIcon = DisplayUtil.GetChild(transform.parent.gameObject, "headIcon", true).GetComponent<Image>();
        fishName = DisplayUtil.GetChild(transform.parent.gameObject, "fishName", true).GetComponent<Text>();
    }

    /// <summary>
    /// Created in loadContentFinish, and the drag handler calls into it, so loading must finish
    /// before the first drag.
    /// </summary>
    IPage page;
    void Start()
    {
    }

    public void readyContentLoad()
    {
        // Tears down everything from the previous load and empties the lucky draw pool, so the
        // next run of addContents counts from zero.
        foreach (var item in contexts)
        {
            item.release();
        }
        foreach (var item in contentParents)
        {
            Destroy(item.Value.gameObject);
        }
        foreach (var item in toggles)
        {
            item.release();
        }

        this.contextCount = 0;
        contexts.Clear();
        toggles.Clear();
        contentParents.Clear();
        FishSkipLuckyDraw.Instance.BeforAddeLuckyObject();
    }

    public void addContents(int id, string fishName, string jumpPath, string failPath, float gravityScale, float upForce
        , float rightForce, string jumpSound, string landSound,bool videoAcquisition)
    {
        // The count goes up first, so positions are 1-based: the first item gets column 1, row 0,
        // and the fourth gets column 0, row 1.
        this.contextCount++;
        int column = contextCount % lineCount;
        int row = contextCount / lineCount;
        Vector2 v2 = new Vector2(column, row);
        var go = GameObject.Instantiate(contentPrefab);
        // The page index is ceil(count / 12) - 1, so items 1 to 12 land on page 0 and item 13 on
        // page 1.
        float pageIndex = (float)contextCount / pageCount;
        pageIndex = Mathf.Ceil(pageIndex) - 1f;
        go.name = contextCount.ToString();
        var data = new SkipData(id, fishName, jumpPath, failPath, gravityScale, upForce
         , rightForce, jumpSound, landSound, videoAcquisition, go, v2, (int)pageIndex);
        // Each item is kept for layout and also offered to the lucky draw, which drops duplicates.
        contexts.Add(data);
        FishSkipLuckyDraw.Instance.AddLuckyObjectData(data);
    }

    public void loadContentFinish()
    {
        FishSkipLuckyDraw.Instance.AfterAddLuckyObject();
        // For example, 25 items give ceil(25 / 12) = 3 pages; with no items, no pages or toggles
        // are made.
        float pageCount = (float)contextCount / this.pageCount;
        pageCount = Mathf.Ceil(pageCount);
        this.page = new ScrollViewPage(scrollRect, (int)pageCount);

        // Parents are created from the last page to the first, and the next loop puts them back in
        // sibling order 0, 1, 2.
        for (int i =(int)pageCount-1; i >-1; i--)
        {
            var contentTrans = Instantiate(contentParent, content);
            contentTrans.transform.localScale = Vector3.one;
            this.contentParents.Add(i, contentTrans);
            contentTrans.gameObject.SetActive(true);
        }

        for (int i = 0; i < contentParents.Count; i++)
        {
            contentParents[i].SetAsLastSibling();
        }

        foreach (SkipData item in contexts)
        {
            // Each item's pageIndex is below the page count, so this lookup finds a parent.
            var pageParent = contentParents[item.pageIndex];
            item.mtrnasform.SetParent(pageParent);
        }

        for (int i = 0; i < pageCount; i++)
        {
            var t = Instantiate(toggle, toggleGroup.transform);
            this.toggles.Add(new ToggleData(t, i, this.page));
            // Only the first toggle scrolls to its page and is switched on, so page 0 is where the
            // view starts.
            if (i == 0)
            {
                this.toggles[0].toTargetPage();
                t.isOn = true;
            }
        }
    }

    /// <summary>
    /// 切换皮肤界面时刷新状态
    /// 1、普通状态
    /// 2、返场暂用状态
    /// 3、选中状态
    /// </summary>
    public void show(int usingID,int selectID,string unLockIDs)
    {
        // IDs are separated by '|', and a piece that is not a number becomes 0; e.g. "1001|x"
        // gives 1001 and 0.
        var unLockIDsSplite = unLockIDs.Split('|');
        List<int> unlockIdList = new List<int>();
        foreach (var item in unLockIDsSplite)
        {
            int tempId = 0;
            int.TryParse(item, out tempId);
            unlockIdList.Add(tempId);
        }
        foreach (var item in contexts)
        {
            //遍历
            if (!unlockIdList.Contains(item.id))
            {
                // An ID missing from the list is shown as not unlocked, even when it equals
                // selectID.
                item.changeState(EFishSkipState.@not.ToString());
            }
            //是否选中
            else if (selectID == item.id)
            {
                item.changeState(EFishSkipState.select.ToString());
                // Only the selected item updates the shared head icon and fish name.
                item.UpdateData(headIcon,fishName);
            }
            else
            {
                item.changeState(EFishSkipState.nornal.ToString());
            }
            item.show();
        }
    }

    private Vector2 beginDragPointer;  // 当识别拖拽时记录起始位置
    private Vector2 endDragPointer;    // 当识别拖拽时记录结束位置

    void Update()
    {
    }

    public void StartLucky(bool enableADS=false)
    {
        foreach (var item in contexts)
        {
            if (!item.canDraw())
            {
                // Items that cannot be drawn are set back to the normal state before the draw
                // starts.
                item.changeState(EFishSkipState.nornal.ToString());
            }
        }
        FishSkipLuckyDraw.Instance.StartLucky(enableADS);
    }

    /// <summary>
    /// 开始拖拽执行
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        beginDragPointer = eventData.position;
    }

    /// <summary>
    /// 结束拖拽执行
    /// </summary>
    /// <param name="eventData"></param>

    public void OnEndDrag(PointerEventData eventData)
    {
        this.endDragPointer = eventData.position;

        //判断一下用户是从左向右滑动还是从右向左滑动
        float dragX =beginDragPointer.x - endDragPointer.x;
        // dragX is begin x minus end x, so it is positive when the pointer moved left; e.g. begin
        // 500 and end 350 give 150.
        int index = this.page.NoPage();
        // A swipe of more than 100 px to the left goes to the next page, and one of more than 100
        // px to the right goes to the previous page. Shorter drags stay on the current page.
        if (dragX >100)
        {
            Debug.LogError("向右");
            index = this.page.RightPage();

        }
        else if (dragX < -100)
        {
            Debug.LogError("向左");
            index = this.page.LeftPage();
        }
        // Turning a toggle on also scrolls to its page through ToggleData, so the view and the
        // toggles agree.
        this.setIsOn(index);
    }

    public void setIsOn(int pageIndex)
    {
        // Afterwards exactly one toggle is on, unless pageIndex matches none of them.
        for (int i = 0; i < toggles.Count; i++)
        {
            toggles[i].setIsOn(i == pageIndex);
        }
    }
}

public class ToggleData
{
    public ToggleData(Toggle toggle, int curIndex, IPage page)
    {
        this.toggle = toggle;
        this.curIndex = curIndex;
        this.page = page;
        toggle.gameObject.SetActive(true);
        // Turning the toggle on scrolls to its page; turning it off does nothing.
        toggle.onValueChanged.AddListener(toggleOnValueChanged);
    }

    public void toggleOnValueChanged(bool toggle)
    {
        if (toggle)
        {
            toTargetPage();
        }
    }

    public void toTargetPage()
    {
        page.toTargetPage(curIndex);
    }
    /// <summary>
    /// 当前page标签
    /// </summary>
    Toggle toggle;
    /// <summary>
    /// 当前page页数目索引
    /// </summary>
    int curIndex;
    IPage page;

    public void release()
    {
        // Destroys the toggle object created for this page.
        GameObject.Destroy(this.toggle.gameObject);
    }

    public void setIsOn(bool isOn)
    {
        this.toggle.isOn = isOn;
    }
}
