/*
 * Drives one level button on a map. Awake finds its lock, unlock and label children, and Start
 * shows the lock state and the level number. OnEnable and OnDisable add and remove pointer
 * handlers that shrink the button on press, restore it on exit and pass a click to Lua. Serialize
 * saves its layout as a LevelItemConfig JSON string.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour
{
    /// <summary>
    /// 是否变成关卡1的样子
    /// </summary>
    public bool hideLevel = false;

    GameObject unlockGo;
    GameObject lockGo;
    Text text;


    GameObject Obj;
    public int levelIndex = 0;
    void Awake()
    {
        // A fully transparent Image gives the object a graphic for the UI raycaster, so it
        // receives the pointer events registered in OnEnable.
        var img = gameObject.AddComponent<Image>();
        img.color = new Color(0f,0f,0f,0f);
        unlockGo = DisplayUtil.GetChild(gameObject, "unlock", true);
        lockGo = DisplayUtil.GetChild(gameObject, "lock", true);
        text = DisplayUtil.GetChild(gameObject, "Text", true).GetComponent<Text>();
    }

    void Start()
    {
        // Runs in Start rather than Awake, so a levelIndex set right after instantiation is
        // already in place.
        setLockState();
        setLevelNum();
    }
    public string Serialize()
    {
        RectTransform rectTransform = (RectTransform)transform;
        // Records world position and euler rotation but local scale.
        LevelItemConfig config = new LevelItemConfig(levelIndex, rectTransform.position, rectTransform.eulerAngles, rectTransform.localScale, hideLevel);
        return JsonUtility.ToJson(config);
    }

    void OnEnable()
    {
        EventTriggerListener.Get(gameObject).SetEventHandle(EnumTouchEventType.OnClick, LevelItemClick, new object[0]);
        EventTriggerListener.Get(gameObject).SetEventHandle(EnumTouchEventType.OnDown, LevelItemDown, new object[0]);
        EventTriggerListener.Get(gameObject).SetEventHandle(EnumTouchEventType.OnExit, LevelItemExit, new object[0]);
    }
    private void LevelItemExit(GameObject _listener, object _args, params object[] _params)
    {
        Obj = _listener;
        // Leaving the button tweens it back to full size over 0.1 seconds, undoing the shrink from
        // LevelItemDown.
        _listener.transform.DOScale(Vector3.one, 0.1f).OnComplete(LevelItemDOScale);
       
    }
    private void LevelItemClick(GameObject _listener, object _args, params object[] _params)
    {
        // Only this level's number goes to Lua; nothing else is done with the click here.
        LuaManager.Instance.CallFunction("LevelModule.LevelItemClick", levelIndex);
    }

    private void LevelItemDown(GameObject _listener, object _args, params object[] _params)
    {
        Obj = _listener;
        // Pressing shrinks the button to 75 percent over 0.1 seconds.
        _listener.transform.DOScale(new Vector3(0.75f, 0.75f, 0.75f), 0.1f).OnComplete(LevelItemDOScale);
    }
    /// <summary>
    /// 放大缩小按钮
    /// </summary>
    private void LevelItemDOScale()
    {

    }
    void OnDisable()
    {
        // Removes the three handlers added in OnEnable, so a disabled button keeps none of them.
        EventTriggerListener.Get(gameObject).RemoveEventHandle(EnumTouchEventType.OnClick);
        EventTriggerListener.Get(gameObject).RemoveEventHandle(EnumTouchEventType.OnDown);
        EventTriggerListener.Get(gameObject).RemoveEventHandle(EnumTouchEventType.OnExit);
    }

    void setLockState()
    {
        // Asks about the previous index: level 3 shows as unlocked when index 2 is reported
        // unlocked.
        if (UIGameScene.Instance.curLevelIsUnLock(levelIndex - 1))
        {
            unlockGo.gameObject.SetActive(true);
            lockGo.gameObject.SetActive(false);
        }
        else
        {
            unlockGo.gameObject.SetActive(false);
            lockGo.gameObject.SetActive(true);
        }
        
    }

    void setLevelNum()
    {
        text.text = levelIndex.ToString();
    }
}

/// <summary>
/// Holds the layout written by LevelItem.Serialize; the hide flag appears in the JSON under the
/// name hiddenLevel.
/// </summary>
public class LevelItemConfig
{
    public int levelIndex;
    public Vector3 pos;
    public Vector3 rot;
    public Vector3 sca;
    public bool hiddenLevel;

    public LevelItemConfig(int levelIndex, Vector3 pos, Vector3 rot, Vector3 sca, bool hiddenLevel)
    {
        this.levelIndex = levelIndex;
        this.pos = pos;
        this.rot = rot;
        this.sca = sca;
        this.hiddenLevel = hiddenLevel;
    }

    public string Serialize()
    {
        return JsonUtility.ToJson(this);
    }
}
