using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One skin of the skin screen: its values and its item object. The item has one child per
/// EFishSkipState name ("not", "select", "nornal", "lucky"), only the current one active, and
/// an optional Image child "icon" showing the skin.
/// </summary>
public class SkipData : ILuckObject
{
    public int id;
    public string fishName;
    public string jumpPath;
    public string failPath;
    public float gravityScale;
    public float upForce;
    public float rightForce;
    public string jumpSound;
    public string landSound;
    /// <summary>
    /// 视频获得
    /// </summary>
    public bool videoAcquisition;
    /// <summary>
    /// item实例
    /// </summary>
    public Transform mtrnasform;
    /// <summary>
    /// 网格位置 (列, 行)
    /// </summary>
    public Vector2 grid;
    /// <summary>
    /// 所在页
    /// </summary>
    public int pageIndex;

    /// <summary>
    /// Shown state. The draw switches it between "not" and "lucky" while spinning.
    /// </summary>
    string state = EFishSkipState.nornal.ToString();
    /// <summary>
    /// Locked as decided by the last show(), kept apart from the shown state.
    /// </summary>
    bool locked;
    Sprite icon;

    public SkipData(int id, string fishName, string jumpPath, string failPath, float gravityScale, float upForce
        , float rightForce, string jumpSound, string landSound, bool videoAcquisition, Transform mtrnasform, Vector2 grid, int pageIndex)
    {
        this.id = id;
        this.fishName = fishName;
        this.jumpPath = jumpPath;
        this.failPath = failPath;
        this.gravityScale = gravityScale;
        this.upForce = upForce;
        this.rightForce = rightForce;
        this.jumpSound = jumpSound;
        this.landSound = landSound;
        this.videoAcquisition = videoAcquisition;
        this.mtrnasform = mtrnasform;
        this.grid = grid;
        this.pageIndex = pageIndex;

        mtrnasform.gameObject.SetActive(true);
        // The skin's sprite is the asset at its jump path.
        icon = Resources.Load(jumpPath) as Sprite;
        var iconObject = DisplayUtil.GetChild(mtrnasform.gameObject, "icon", true);
        if (iconObject != null)
        {
            iconObject.GetComponent<Image>().sprite = icon;
        }
    }

    /// <summary>
    /// A skin can be drawn while it is locked.
    /// </summary>
    public bool canDraw()
    {
        return locked;
    }

    public void changeState(string state)
    {
        this.state = state;
        showState();
    }

    /// <summary>
    /// Called by SkinScrollView.show after changeState: the skin is locked when it shows "not".
    /// </summary>
    public void show()
    {
        locked = state == EFishSkipState.@not.ToString();
        showState();
    }

    /// <summary>
    /// 刷新头部图标与名字
    /// </summary>
    public void UpdateData(Image headIcon, Text fishName)
    {
        headIcon.sprite = icon;
        fishName.text = this.fishName;
    }

    public void release()
    {
        GameObject.Destroy(mtrnasform.gameObject);
    }

    private void showState()
    {
        foreach (string name in Enum.GetNames(typeof(EFishSkipState)))
        {
            var child = mtrnasform.Find(name);
            if (child != null)
            {
                child.gameObject.SetActive(name == state);
            }
        }
    }
}
