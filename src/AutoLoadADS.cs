using System.Collections;
using UnityEngine;
using UpArpuAds.Api;

/// <summary>
/// Rewarded video for Lua (see AutoLoadADSWrap): starts the SDK, keeps the placement's ad loaded
/// and plays it. Lua gets its own objects from the wrap's creator (`new AutoLoadADS()`), so the
/// state is static and shared with the instance GameMain starts; coroutines run on Instance.
/// </summary>
public class AutoLoadADS : SingletonMono<AutoLoadADS>, UpArpuSDKInitListener
{
    private static string app_key = "YOUR_APP_KEY";
    private static string app_id = "YOUR_APP_ID";
    private static string mPlacementId = "YOUR_PLACEMENT_ID";
    /// <summary>
    /// 自动加载检查间隔 (秒)
    /// </summary>
    private static float autoLoadInterval = 10f;

    private static IADS ads;
    private static bool played;
    private static string playbackFailedFuntion;
    private static string playbackSuccessFunction;

    /// <summary>
    /// A woken one starts over: the loading loop ran on the one before it, and that one's ADS may no
    /// longer be the SDK's listener.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        ads = null;
        played = false;
    }

    /// <summary>
    /// Lua function ADS calls when an ad closes unrewarded or fails to play.
    /// </summary>
    public string PlaybackFailedFuntion
    {
        get { return playbackFailedFuntion; }
        set { playbackFailedFuntion = value; }
    }

    /// <summary>
    /// Lua function ADS calls one frame after a rewarded close.
    /// </summary>
    public string PlaybackSuccessFunction
    {
        get { return playbackSuccessFunction; }
        set { playbackSuccessFunction = value; }
    }

    /// <summary>
    /// 初始化SDK; the SDK answers initSuccess or initFail.
    /// </summary>
    public void initADS()
    {
        UpArpuSDKAPI.initSDK(app_id, app_key, this);
    }

    /// <summary>
    /// Sets up the placement once and starts keeping it loaded (the first load happens at once).
    /// </summary>
    public void initSuccess()
    {
        Debug.Log("SDK初始化成功");
        if (ads == null)
        {
            ads = new ADS(mPlacementId);
            // The first LoadAD makes ADS the SDK's listener, also when an ad is ready already.
            ads.LoadAD();
            Instance.StartCoroutine(aotoLoadADS());
        }
    }

    public void initFail(string errorMess)
    {
        LogUtil.error("SDK初始化失败:" + errorMess);
    }

    public bool hasADS()
    {
        return ads != null && ads.isReady();
    }

    /// <summary>
    /// Plays the ready ad; its outcome calls the Lua function successFunction or failedFunction.
    /// Returns false, showing nothing, when no ad is ready.
    /// </summary>
    public bool playADS(string successFunction, string failedFunction)
    {
        if (!hasADS())
        {
            return false;
        }
        PlaybackSuccessFunction = successFunction;
        PlaybackFailedFuntion = failedFunction;
        played = true;
        ads.ShowAd();
        return true;
    }

    /// <summary>
    /// Plays with the Lua function names already set.
    /// </summary>
    public void ppp()
    {
        playADS(PlaybackSuccessFunction, PlaybackFailedFuntion);
    }

    public void play(string successFunction, string failedFunction)
    {
        playADS(successFunction, failedFunction);
    }

    public void loadADS()
    {
        if (ads != null)
        {
            ads.LoadAD();
        }
    }

    public void loadADS(ADS ads)
    {
        ads.LoadAD();
    }

    /// <summary>
    /// True from a show until an ad is ready again (ADS reloads after the outcome). A shown ad is
    /// used up, and ADS, the SDK's one listener, tells AutoLoadADS nothing else.
    /// </summary>
    public bool isPlaying()
    {
        return played && !hasADS();
    }

    /// <summary>
    /// Loads whenever no ad is ready, checking every autoLoadInterval seconds.
    /// </summary>
    public IEnumerator aotoLoadADS()
    {
        while (true)
        {
            yield return new WaitForSeconds(autoLoadInterval);
            if (!hasADS())
            {
                loadADS();
            }
        }
    }
}
