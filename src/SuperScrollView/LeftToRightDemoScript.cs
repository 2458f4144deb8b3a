using UnityEngine;
using UnityEngine.UI;

namespace SuperScrollView
{
    /// <summary>
    /// Pages the collection list's ScrollRect with the children "leftBtn" and "rightBtn" (Buttons),
    /// each shown only where there is a page that way.
    /// </summary>
    public class LeftToRightDemoScript : MonoBehaviour
    {
        /// <summary>
        /// 每页格子数
        /// </summary>
        public int pageSize = 6;

        private ScrollRect scrollRect;
        private DataSourceMgr dataSourceMgr;
        private GameObject leftBtn;
        private GameObject rightBtn;
        private ScrollViewPage page;
        private int pageCount;
        private int pageIndex;

        void Awake()
        {
            scrollRect = GetComponent<ScrollRect>();
            dataSourceMgr = GetComponent<DataSourceMgr>();
            leftBtn = DisplayUtil.GetChild(gameObject, "leftBtn", true);
            rightBtn = DisplayUtil.GetChild(gameObject, "rightBtn", true);
            leftBtn.GetComponent<Button>().onClick.AddListener(() =>
            {
                pageIndex = page.LeftPage();
                setLeftRightButton();
            });
            rightBtn.GetComponent<Button>().onClick.AddListener(() =>
            {
                pageIndex = page.RightPage();
                setLeftRightButton();
            });
            // No pages yet.
            setLeftRightButton();
        }

        /// <summary>
        /// Counts the pages of the current cells and goes back to the first.
        /// </summary>
        public void reset()
        {
            pageCount = Mathf.CeilToInt((float)dataSourceMgr.Count / pageSize);
            page = new ScrollViewPage(scrollRect, pageCount);
            page.toTargetPage(0);
            pageIndex = 0;
        }

        public void setLeftRightButton()
        {
            leftBtn.SetActive(pageIndex > 0);
            rightBtn.SetActive(pageIndex < pageCount - 1);
        }
    }
}
