/*
 * Moves a horizontal ScrollRect one whole page at a time by setting its normalized x position. It
 * keeps the current page index for the left, right and current-page queries.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewPage : IPage
{
    public ScrollViewPage(ScrollRect scrollRect,int pageCount)
    {
        this.pageCount = pageCount;
        this.scrollRect = scrollRect;
    }
    protected void Start()
    {
    }
    /// <summary>
    /// 页数
    /// </summary>
    public int pageCount;
    public Scrollbar scrollbar;
    public ScrollRect scrollRect;
    /// <summary>
    /// 当前页下标
    /// </summary>
    private int curPageIndex;
    public void toTargetPage(int index)
    {
        // Clamps to 0 through pageCount - 1; with pageCount 0 the range collapses to 0.
        index = Mathf.Clamp(index, 0, Mathf.Max(pageCount - 1, 0));
        // Pages are spaced evenly across 0 to 1: with 4 pages, index 2 gives 2/3, and with one
        // page or none the position is 0.
        float MIndex = pageCount > 1 ? 1.0f / (pageCount-1) : 0f;
        float targetIndex = MIndex * index;
        Vector2 vec2 = scrollRect.normalizedPosition;
        vec2.x = targetIndex;
        scrollRect.normalizedPosition = vec2;
        this.curPageIndex = index;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            scrollbar.value = 0.5f;
        }
    }

    public int LeftPage()
    {
        // At the first page the clamp keeps the index at 0, so the result does not change.
        int minPageIndex = this.curPageIndex - 1;
        this.toTargetPage(minPageIndex);
        return curPageIndex;
    }

    public int NoPage()
    {
        return curPageIndex;
    }
    public int RightPage()
    {
        int maxPageIndex = this.curPageIndex + 1;
        this.toTargetPage(maxPageIndex);
        return curPageIndex;
    }
}
