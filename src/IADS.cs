/// <summary>
/// One rewarded-video placement (ADS), as AutoLoadADS uses it.
/// </summary>
public interface IADS
{
    /// <summary>
    /// 加载广告
    /// </summary>
    void LoadAD();

    /// <summary>
    /// 展示广告
    /// </summary>
    void ShowAd();

    /// <summary>
    /// 广告准备状态
    /// </summary>
    bool isReady();
}
