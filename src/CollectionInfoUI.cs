/*
 * Shows a detail panel for one collection item and drives its action button. showInfo fills the
 * text and icon. For a FishCollection, updateInfo shows the button only when that item's level
 * skip is unlocked and stores a callback for using it. For any other item, showInfo reports the
 * item to CollectionUIScrollView and sets the button to play the item's audio. Background music is
 * recorded on enable and restored on disable, which also stops any one-shot clip.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CollectionInfoUI : MonoBehaviour
{
    private Text sure_text;
    private Text desText;
    private Image icon_image;
    private Image closeBtn;
    private Text Text;
    private GameObject sure_btn;
    private CollectionItem collectionItem;
    private Action callBack;
    private GameObject knowbg_image;
    private string CurrentMusicName;

    void Awake()
    {
        desText = DisplayUtil.GetChildComponent<Text>(this.gameObject, "desText");
        sure_text = DisplayUtil.GetChildComponent<Text>(this.gameObject, "sure_text");
        icon_image = DisplayUtil.GetChildComponent<Image>(this.gameObject, "icon_image");
        closeBtn = DisplayUtil.GetChildComponent<Image>(this.gameObject, "closeBtn");
        Text = DisplayUtil.GetChildComponent<Text>(this.gameObject, "Text");
        sure_btn = DisplayUtil.GetChild(this.gameObject, "sure_btn");
        knowbg_image = DisplayUtil.GetChild(this.gameObject, "knowbg_image");

        // Hidden until showInfo decides whether the shown item's button applies.
        sure_btn.SetActive(false);

        EventTriggerListener.Get(closeBtn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, (a, b, c) =>
        {
            CollectionUIScrollView.Instance.hideInfo();
        });
        EventTriggerListener.Get(sure_btn.gameObject).SetEventHandle(EnumTouchEventType.OnClick, (a, b, c) =>
        {
            // Fish items are set as the skip in use, then the stored callback runs and the panel
            // closes; other items only play their clip and leave the panel open.
            if (collectionItem != null && collectionItem is FishCollection)
            {
                CollectionUIScrollView.setUsingSkip((collectionItem.collectionID));
                if (callBack != null)
                {
                    callBack();
                }
                CollectionUIScrollView.Instance.hideInfo();
            }
            else if (collectionItem != null)
            {
                SoundManager.Instance.PlayOnShotMusic(collectionItem.AuidoPath);
            }
        });
        knowbg_image.SetActive(true);
    }

    void OnEnable()
    {
        CurrentMusicName = SoundManager.Instance.CurrentMusicName;
    }

    public void showInfo(CollectionItem collectionItem, Action cb)
    {
        this.collectionItem = collectionItem;
        // Cleared first so a callback stored for an earlier fish item cannot fire for a non-fish
        // item.
        callBack = null;

        desText.text = collectionItem.collection;
        icon_image.sprite = CollectionUIScrollView.Instance.get(collectionItem.collectionPath);

        Text.text = collectionItem.collectionName;

        icon_image.gameObject.SetActive(true);
        icon_image.SetNativeSize();

        if (collectionItem is FishCollection)
        {
            updateInfo(collectionItem as FishCollection, cb);
            sure_text.text = "使用";
        }
        else
        {
            CollectionUIScrollView.unCollectionLock(collectionItem.collectionID, false.ToString());
            sure_btn.gameObject.SetActive(true);
            sure_text.text = "播放";
            // Halves the native size set above, so non-fish icons show at half size; a 200x100
            // sprite is drawn at 100x50.
            icon_image.rectTransform.sizeDelta = icon_image.rectTransform.sizeDelta * 0.5f;
        }

    }

    public void updateInfo(FishCollection collectionItem, Action cb)
    {
        callBack = cb;
        sure_btn.gameObject.SetActive(CollectionUIScrollView.isSkipLock(collectionItem.getLevel));
    }
    public void updateInfo(CollectionItem collectionItem)
    {
    }

    private void OnDisable()
    {
        SoundManager.Instance.PlayMusic(CurrentMusicName);
        SoundManager.Instance.ForcedClosurePlayOnShotMusic();
    }

    void OnDestroy()
    {
        EventTriggerListener.Get(closeBtn.gameObject).RemoveEventHandle(EnumTouchEventType.OnClick);

    }
}
