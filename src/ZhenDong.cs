/*
 * Plays haptic feedback in response to the published events 'SmallZhenDong' and
 * 'ContinuousZhenDong'. The subscription handles from Start are kept so OnDestroy can remove both
 * listeners.
 */
using UnityEngine;

/// <summary>
/// 震动类
/// </summary>
/// 调用接口字段连续震动ContinuousZhenDong小震动SmallZhenDong
public class ZhenDong : SingletonMono<ZhenDong>
{
    /// <summary>持久化事件</summary>
    private object SmallZhenDongObject, ContinuousZhenDongObject;
    AndroidJavaClass jc;
    protected override void Awake()
    {
        base.Awake();      
    }

    void Start()
    {
        SmallZhenDongObject = cSPublicSubscribeSystem.Subscribe("SmallZhenDong", SmallZhenDong);
        ContinuousZhenDongObject = cSPublicSubscribeSystem.Subscribe("ContinuousZhenDong", ContinuousZhenDong);
    }
    private void OnDestroy()
    {
        cSPublicSubscribeSystem.RemoveLitener(SmallZhenDongObject);
        cSPublicSubscribeSystem.RemoveLitener(ContinuousZhenDongObject);
    }
    /// <summary>
    /// 小震动
    /// </summary>
    public void SmallZhenDong()
    {
        // The PlayerPrefs key defaults to 1; only a stored -1 suppresses feedback, and any other
        // value allows it.
        if (PlayerPrefs.GetInt("zhengDongKey", 1) == -1)
        {
            return;
        }
        Taptic.Medium();
    }
    /// <summary>
    /// 连续震动
    /// </summary>
    public void ContinuousZhenDong()
    {
        if (PlayerPrefs.GetInt("zhengDongKey", 1) == -1)
        {
            return;
        }
        Taptic.Heavy();
    }
}
