using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SuperScrollView
{
    /// <summary>
    /// The collection list: one cell per item, cloned from the inactive child "item" into the
    /// child "Content". A cell shows the item's name and icon and its lock / new / using state;
    /// clicking it opens CollectionInfoUI through CollectionUIScrollView.showInfo.
    /// </summary>
    public class DataSourceMgr : MonoBehaviour
    {
        private GameObject itemPrefab;
        private Transform content;
        private List<CollectionItem> items = new List<CollectionItem>();
        private List<GameObject> cells = new List<GameObject>();

        /// <summary>
        /// 格子个数
        /// </summary>
        public int Count
        {
            get { return cells.Count; }
        }

        void Awake()
        {
            itemPrefab = DisplayUtil.GetChild(gameObject, "item", true);
            content = DisplayUtil.GetChild(gameObject, "Content", true).transform;
        }

        /// <summary>
        /// Coming back from the info panel refreshes the states (an opened prop is no longer new).
        /// </summary>
        void OnEnable()
        {
            ResetView();
        }

        public void CleanAll()
        {
            foreach (var cell in cells)
            {
                // Taken out of the content at once; the destroy itself waits for the end of the frame.
                cell.transform.SetParent(null);
                Destroy(cell);
            }
            cells.Clear();
            items.Clear();
        }

        /// <summary>
        /// The caller passes the props already sorted by ID.
        /// </summary>
        public void InitCollection(Dictionary<int, CollectionItem> collection)
        {
            foreach (var item in collection)
            {
                addCell(item.Value);
            }
        }

        public void InitFishSkip(Dictionary<int, FishCollection> fishSkip)
        {
            List<int> ids = new List<int>(fishSkip.Keys);
            ids.Sort();
            foreach (var id in ids)
            {
                addCell(fishSkip[id]);
            }
        }

        /// <summary>
        /// 刷新所有格子状态
        /// </summary>
        public void ResetView()
        {
            for (int i = 0; i < cells.Count; i++)
            {
                showState(cells[i], items[i]);
            }
        }

        private void addCell(CollectionItem item)
        {
            var cell = Instantiate(itemPrefab, content);
            cell.name = item.collectionID.ToString();
            cell.SetActive(true);
            DisplayUtil.GetChild(cell, "name", true).GetComponent<Text>().text = item.collectionName;
            DisplayUtil.GetChild(cell, "icon", true).GetComponent<Image>().sprite = CollectionUIScrollView.Instance.get(item.collectionPath);

            // A prop opens only once collected, since opening it stores it as collected. A fish
            // always opens; its use button shows only when its level is unlocked.
            EventTriggerListener.Get(cell).SetEventHandle(EnumTouchEventType.OnClick, (a, b, c) =>
            {
                if (item is FishCollection || CollectionUIScrollView.isCollectionLock(item))
                {
                    CollectionUIScrollView.Instance.showInfo(item, ResetView);
                }
            });

            items.Add(item);
            cells.Add(cell);
        }

        private void showState(GameObject cell, CollectionItem item)
        {
            bool fish = item is FishCollection;
            // isCollectionLock / isSkipLock are true when the item is open.
            bool open = fish ? CollectionUIScrollView.isSkipLock(item.getLevel) : CollectionUIScrollView.isCollectionLock(item);
            DisplayUtil.GetChild(cell, "lock", true).SetActive(!open);
            DisplayUtil.GetChild(cell, "new", true).SetActive(!fish && CollectionUIScrollView.isCollectionNew(item.collectionID));
            DisplayUtil.GetChild(cell, "using", true).SetActive(fish && CollectionUIScrollView.isUsingSkip(item.collectionID));
        }
    }
}
