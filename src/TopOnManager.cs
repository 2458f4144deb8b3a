/*
 * Drives three rewarded-video placements through the SDK. Awake wires three test buttons, fills
 * the static delegate slots and starts SDK initialization. On success, InitListener invokes
 * sdkCallBack, which is BindListener: it registers one shared VideoListener and settings for each
 * placement, then requests loads for all three. The nested VideoListener forwards SDK events
 * through the static delegates back into the instance, and per-placement in-flight flags stop
 * duplicate load requests. MainPlayVideo shows a ready ad at once, or else queues a one-shot show
 * for when that placement's load succeeds. A rewarded close calls Lua with the position 1, 2 or 3.
 * The delegates are static, so the last instance to run Awake receives all events.
 */
using System.Collections.Generic;
using UpArpuAds.Api;
using UnityEngine;
using UpArpuAds.ThirdParty.MiniJSON;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using FEngine;

public class TopOnManager : MonoBehaviour
{
    /// <summary>
    /// Credentials passed to UpArpuSDKAPI.initSDK.
    /// </summary>
    private string app_key = "YOUR_APP_KEY";
    private string app_id= "YOUR_APP_ID";

    /// <summary>
    /// Positions 1, 2 and 3 map to these merit, speed and gift ids in LoadVideoFile, MainPlayVideo
    /// and CloseVideo.
    /// </summary>
    private static string mPlacementId_rewardvideo_merit = "YOUR_MERIT_PLACEMENT_ID";
    private static string mPlacementId_rewardvideo_speed = "YOUR_SPEED_PLACEMENT_ID";
    private static string mPlacementId_rewardvideo_gift = "YOUR_GIFT_PLACEMENT_ID";
   


    //回调接口
    public static initListenerCallBack sdkCallBack;
    /// <summary>
    /// The init listener reaches the instance through sdkCallBack, a static slot that Awake points
    /// at BindListener.
    /// </summary>
    public delegate void initListenerCallBack();

    /// <summary>
    /// 视频加载状态回调
    /// </summary>
    /// <param name="unit">id</param>
    public delegate void videoListenerCallBack(string unitId);


    /// <summary>
    /// 变量初始化
    /// </summary>
    public static videoListenerCallBack loadVideoCallBack;//加载视频回调
    /// <summary>
    /// The placement whose load loadVideoCallBack waits for.
    /// </summary>
    private static string loadVideoUnitId;

    /// <summary>
    /// These static slots let the nested VideoListener, which holds no TopOnManager reference, call
    /// into the instance that filled them in Awake.
    /// </summary>
    public static videoListenerCallBack startVideoCallBack;//开始视频回调

    public static videoListenerCallBack endVideoCallBack;//结束视频回调

    public static videoListenerCallBack clickVideoCallBack;//点击视频回调

    /// <summary>
    /// 视频加载完成回调
    /// </summary>
    public static videoListenerCallBack loadCompleteCallBack;

    /// <summary>
    /// Pointed at CloseVideo in Awake and invoked by VideoListener when an ad closes.
    /// </summary>
    public static closeListenerCallBack closeVideoCallBack;
    public delegate void closeListenerCallBack(string unitId, bool isReward);

    /// <summary>
    /// 主回调
    /// </summary>
    /// <param name="pos"></param>
    public delegate void mainEvent(int placementPos);//播放方式会返回一个广告id
    /// <summary>
    /// Entry point for playing a placement by position; Awake points it at MainPlayVideo.
    /// </summary>
    public static mainEvent main;

    /// <summary>
    /// Each flag means a load for that placement is in flight. It is set when a load is requested
    /// and cleared only in LoadCompleteCallBack, when the load succeeds or fails.
    /// </summary>
    private bool isLoadMerit;//是否加载自动进度条
    private bool isLoadSpeed;//是否加载减速带
    private bool isLoadGift;//是否加载礼品位
    /// <summary>
    /// Static, so the listener is created and registered once, even if BindListener runs again.
    /// </summary>
    private static VideoListener callbackListener;



    void Awake()
    {
        // Each button must exist in the scene under these exact names. Otherwise GameObject.Find
        // returns null, GetComponent throws, and Awake stops before the SDK is initialized.
        GameObject.Find("111").GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayTest01(1);
        });

        GameObject.Find("222").GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayTest01(2);
        });

        GameObject.Find("333").GetComponent<Button>().onClick.AddListener(() =>
        {
            PlayTest01(3);
        });


        //广告相关
        Debug.LogError("star awake");
        // The delegates must be set before initSDK, because the init and video callbacks invoke
        // them without null checks.
        main = MainPlayVideo;
        sdkCallBack = BindListener;
       
        loadCompleteCallBack = LoadCompleteCallBack;
        startVideoCallBack = PlayVideo;
        endVideoCallBack = EndVideo;
        clickVideoCallBack = ClickVideo;
        closeVideoCallBack = CloseVideo;
        initSDK();
        Debug.LogError("end awake");
    }

    void Start()
    {
        Debug.LogError("star star");
    }
      /// <summary>
    /// 初始化SDK
    /// </summary>
    void initSDK()
    {
        Debug.Log("运行版本: " + Application.unityVersion);
        Debug.Log("初始化sdk");
        Debug.Log("场景大小 : {" + Screen.width + ", " + Screen.height + "}");
        Debug.LogError(app_id);
        Debug.LogError(mPlacementId_rewardvideo_merit);
        Debug.LogError(mPlacementId_rewardvideo_speed);
        Debug.LogError(mPlacementId_rewardvideo_gift);

        // A fresh InitListener is handed to the SDK, and its initSuccess triggers placement
        // binding.
        UpArpuSDKInitListener initListener = new InitListener();
        UpArpuSDKAPI.initSDK(app_id, app_key, initListener);
    }

    /// <summary>
    /// 初始化回调
    /// </summary>
    private class InitListener : UpArpuSDKInitListener
    {
        /// <summary>
        /// 初始化成功
        /// </summary>
        public void initSuccess()
        {
            Debug.Log("SDK初始化成功");
            // sdkCallBack is BindListener, so a successful init registers placements and starts
            // loading; initFail only logs, and nothing is registered or loaded.
            sdkCallBack.Invoke();
            Debug.Log("所有广告位初始化成功");
        }

        /// <summary>
        /// 初始化失败
        /// </summary>
        /// <param name="msg">失败原因</param>
        public void initFail(string msg)
        {
            Debug.Log("初始化失败:" + msg);
        }
    }

    /// <summary>
    /// 绑定
    /// </summary>
    private void BindListener()
    {
        // Registration happens once; any later call skips to LoadAllVideoFile, whose in-flight
        // flags stop repeated requests.
        if (callbackListener == null)
        {
            callbackListener = new VideoListener();
            UpArpuRewardedVideo.Instance.setListener(callbackListener);
            UpArpuRewardedVideo.Instance.addsetting(mPlacementId_rewardvideo_merit, addsetting());
            Debug.Log(mPlacementId_rewardvideo_merit + "广告位初始化完成");
            UpArpuRewardedVideo.Instance.addsetting(mPlacementId_rewardvideo_speed, addsetting());
            Debug.Log(mPlacementId_rewardvideo_speed + "广告位初始化完成");
            UpArpuRewardedVideo.Instance.addsetting(mPlacementId_rewardvideo_gift, addsetting());
            Debug.Log(mPlacementId_rewardvideo_gift + "广告位初始化完成");
        }

        LoadAllVideoFile();
    }

    /// <summary>
    /// 广告属性设置
    /// </summary>
    /// <returns></returns>
    Dictionary<string, object> addsetting()
    {

        // Builds the same map as ADS.addsetting: empty JSON objects under most numeric keys, with
        // fields only under "13" and "14". A new map is built for each placement.
        Dictionary<string, object> dicExtra = new Dictionary<string, object>();
        Dictionary<string, object> pk = new Dictionary<string, object>();
        dicExtra.Add("2", Json.Serialize(pk));

        Dictionary<string, object> channelExtra = new Dictionary<string, object>();
        dicExtra.Add("6", Json.Serialize(channelExtra));

        Dictionary<string, object> pid = new Dictionary<string, object>();
        dicExtra.Add("5", Json.Serialize(pid));

        Dictionary<string, object> zoneId = new Dictionary<string, object>();
        dicExtra.Add("4", Json.Serialize(zoneId));

        Dictionary<string, object> channelFlag = new Dictionary<string, object>();
        dicExtra.Add("3", Json.Serialize(channelFlag));

        Dictionary<string, object> scenarioId = new Dictionary<string, object>();
        dicExtra.Add("7", Json.Serialize(scenarioId));

        Dictionary<string, object> subchannel = new Dictionary<string, object>();
        dicExtra.Add("9", Json.Serialize(subchannel));

        Dictionary<string, object> appId = new Dictionary<string, object>();
        dicExtra.Add("10", Json.Serialize(appId));

        Dictionary<string, object> appKey = new Dictionary<string, object>();
        dicExtra.Add("11", Json.Serialize(appKey));

        Dictionary<string, object> sceneDesc = new Dictionary<string, object>();
        dicExtra.Add("12", Json.Serialize(sceneDesc));


        Dictionary<string, object> orientation = new Dictionary<string, object>();
        orientation.Add("orientation", 1);
        orientation.Add("isSoundEnable", true);
        orientation.Add("isBackButtonImmediatelyEnable", true);
        dicExtra.Add("13", Json.Serialize(orientation));

        Dictionary<string, object> adVerifyExtra = new Dictionary<string, object>();
        adVerifyExtra.Add("enableConfirmationDialog", false);
        adVerifyExtra.Add("enableResultsDialog", false);
        dicExtra.Add("14", Json.Serialize(adVerifyExtra));

        return dicExtra;
    }
    /// <summary>
    /// 加载全部视频资源
    /// </summary>
    public void LoadAllVideoFile()
    {
        LoadPlacementPosVideo(mPlacementId_rewardvideo_merit);
        LoadPlacementPosVideo(mPlacementId_rewardvideo_speed);
        LoadPlacementPosVideo(mPlacementId_rewardvideo_gift);
    }

    
    /// <summary>
    /// 加载视频资源
    /// </summary>
    /// <param name="placementPos"></param>
    public void LoadVideoFile(int placementPos)
    {
        // Positions outside 1 to 3 are ignored here, whereas MainPlayVideo sends any other
        // position to the gift placement.
        switch (placementPos)
        {
            case 1:
                LoadPlacementPosVideo(mPlacementId_rewardvideo_merit);
                break;
            case 2:
                LoadPlacementPosVideo(mPlacementId_rewardvideo_speed);
                break;
            case 3:
                LoadPlacementPosVideo(mPlacementId_rewardvideo_gift);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 根据id加载视频
    /// </summary>
    /// <param name="unitId"></param>
    void LoadPlacementPosVideo(string unitId)
    {
        LogUtil.debug("广告开始加载：" + unitId);
        // A placement with a load already in flight is skipped, so calls from LoadAllVideoFile,
        // EndVideo and MainPlayVideo never stack requests.
        if (GetIsLoad(unitId))
        {
            return;
        }
        // An id matching none of the three still gets a load request but sets no flag.
        if (unitId == mPlacementId_rewardvideo_merit)
        {
            isLoadMerit = true;
        }
        else if (unitId== mPlacementId_rewardvideo_speed)
        {
            isLoadSpeed = true;
        }
        else if (unitId == mPlacementId_rewardvideo_gift)
        {
            isLoadGift = true;
        }

        UpArpuRewardedVideo.Instance.loadVideoAd(unitId, null);
    }

    /// <summary>
    /// 加载完成回调
    /// </summary>
    private void LoadCompleteCallBack(string unit)
    {
        // Reached from both load success and load failure, so either outcome reopens the placement
        // for new load requests.
        if (unit == mPlacementId_rewardvideo_merit)
        {
            isLoadMerit = false;
        }
        else if(unit== mPlacementId_rewardvideo_speed)
        {
            isLoadSpeed = false;
        }
        else if (unit == mPlacementId_rewardvideo_gift)
        {
            isLoadGift = false;
        }
        LogUtil.debug(unit + "状态值改变");

    }


    /// <summary>
    /// 获取能否加载状态
    /// </summary>
    private bool GetIsLoad(string unit)
    {
        // Any id that is neither merit nor speed reads the gift flag; for example, an unknown id
        // returns isLoadGift.
        bool isLoad=false;
        if (unit == mPlacementId_rewardvideo_merit)
        {
            isLoad = isLoadMerit;
        }
        else if (unit == mPlacementId_rewardvideo_speed)
        {
            isLoad = isLoadSpeed;
        }
        else
        {
            isLoad = isLoadGift;
        }
        LogUtil.debug(unit + (!isLoad? "状态值已完成" : "状态值未完成"));
        return isLoad;


    }

    /// <summary>
    /// 播放方法
    /// </summary>
    /// <param name="pos"></param>
    void MainPlayVideo(int pos)
    {
        // Position 1 selects merit, 2 selects speed, and any other value, for example 0 or 7,
        // selects gift.
        string unitId = pos == 1 ? mPlacementId_rewardvideo_merit : pos == 2 ? mPlacementId_rewardvideo_speed : mPlacementId_rewardvideo_gift;
        var hasReady = UpArpuRewardedVideo.Instance.hasAdReady(unitId);
        LogUtil.debug(unitId + (!hasReady ? "没有可展示广告需要加载" : "有可展示广告直接播放"));
        // With no ad ready, the show is deferred until this placement's load succeeds; a load is
        // started unless one is already in flight.
        if (!hasReady)
        {
            var isLoad = GetIsLoad(unitId);
            LogUtil.debug(!isLoad ? "播放前不可加载 id:" + unitId + "over" : "播放前可加载 id:");
            // loadVideoCallBack is a single static slot that is cleared after one use. It fires
            // only for the placement in loadVideoUnitId.
            loadVideoCallBack = LoadVideo;
            // Only one deferred show waits at a time: a second call before the first load ends
            // overwrites loadVideoUnitId, so only the newer placement is shown.
            loadVideoUnitId = unitId;
            // If a load is already in flight, its success fires the deferred show. If it fails,
            // the callback stays set until a later load for that placement succeeds.
            if (!isLoad)
            {
                LoadPlacementPosVideo(unitId);
            }
        }
        else
        {
            LoadVideo(unitId);
        }
    }

    /// <summary>
    /// 加载视频回调
    /// </summary>
    /// <param name="placementPos"></param>
    void LoadVideo(string unitId)
    {
        LogUtil.debug("广告加载完成了：" + unitId);
        // Reached directly when an ad is ready, or from VideoListener after the awaited load
        // succeeds.
        UpArpuRewardedVideo.Instance.showAd(unitId);
    }

    /// <summary>
    /// 开始播放回调
    /// </summary>
    /// <param name="unitId"></param>
    private void PlayVideo(string unitid)
    {
        // Recording the playing id lets the focus and pause handlers forward events to the SDK
        // during playback.
        playUnitID = unitid;
    }

    /// <summary>
    /// 结束播放回调
    /// </summary>
    /// <param name="unitId"></param>
    private void EndVideo(string unitId)
    {
        // VideoListener calls this on the play-start event, so a new load for the placement is
        // requested as soon as the current ad begins.
        LoadPlacementPosVideo(unitId);
    }

    /// <summary>
    /// 点击回调
    /// </summary>
    /// <param name="unitId"></param>
    private void ClickVideo(string unitId)
    {

    }


    /// <summary>
    /// Set on play start and emptied on close; while it holds an id, focus and pause changes are
    /// forwarded to the SDK.
    /// </summary>
    private string playUnitID = string.Empty;


    /// <summary>
    /// 关闭回调
    /// </summary>
    /// <param name="unitId"></param>
    private void CloseVideo(string unitID, bool isReward)
    {
        // Cleared on every close, rewarded or not, so pause events stop reaching the SDK.
        playUnitID = string.Empty;
        if (isReward)
        {

           
            Debug.Log("广告页面关闭，播放完成");
            // Maps the id back to a position string; for example, the speed id gives "2", and any
            // id other than merit or speed gives "3". Unrewarded closes call no Lua function.
            var index = unitID == mPlacementId_rewardvideo_merit ? "1" : unitID == mPlacementId_rewardvideo_speed ? "2" : "3";
            LuaManager.Instance.CallFunction("GameHelper.CloseUpArpuVideo", index);
           

             
        }
    }

    /// <summary>
    /// 取消应用页面暂停
    /// </summary>
    /// <param name="hasFocus"></param>
    void OnApplicationFocus(bool hasFocus)
    {
        isPaused = !hasFocus;
        Debug.Log("取消暂停屏幕");
        // The SDK is told on every focus change during playback, whether focus is gained or lost.
        if (!string.IsNullOrEmpty(playUnitID))
        {
            //广告播放时 如果暂停了应用，需要调用
            UpArpuRewardedVideo.Instance.onApplicationPasue(playUnitID);
        }

    }

    private bool isPaused;

    /// <summary>
    /// 应用页面暂停
    /// </summary>
    /// <param name="pauseStatus"></param>
    void OnApplicationPause(bool pauseStatus)
    {
        isPaused = pauseStatus;
        Debug.Log("暂停屏幕");

        // Same forwarding as the focus handler; one pause cycle therefore can reach the SDK
        // through both handlers.
        if (!string.IsNullOrEmpty(playUnitID))
        {
            //广告播放时 如果暂停了应用，需要调用
            UpArpuRewardedVideo.Instance.onApplicationPasue(playUnitID);
        }
    }

    /// <summary>
    /// 外部调用测试接口
    /// </summary>
    /// <param name="index"></param>
    public void PlayTest01(int index)
    {
        // Used by the three scene buttons wired in Awake.
        MainPlayVideo(index);
    }

    /// <summary>
    /// 视频监听回调
    /// </summary>
    private class VideoListener : UpArpuRewardedVideoListener
    {
        /// <summary>
        /// 加载广告成功
        /// </summary>
        public void onRewardedVideoAdLoaded(string unitId)
        {
            // Every load success first clears the placement's in-flight flag, so a deferred show
            // that follows finds the placement free again.
            Debug.LogError(unitId + "-------------------加载成功    " + (TopOnManager.loadVideoCallBack != null));
            TopOnManager.loadCompleteCallBack(unitId);
            if (TopOnManager.loadVideoCallBack != null && unitId == TopOnManager.loadVideoUnitId)
            {
                TopOnManager.loadVideoCallBack(unitId);
                // Cleared after the call, so a deferred show fires at most once per MainPlayVideo
                // request.
                TopOnManager.loadVideoCallBack = null;
            }
        }

        /// <summary>
        /// 加载广告失败
        /// </summary>
        public void onRewardedVideoAdLoadFail(string unitId, string code, string message)
        {
            // Failures do not touch loadVideoCallBack, so a pending deferred show stays armed.
            Debug.LogError(unitId + "-------------------加载失败" + message);
            // The load is over, so the placement may be loaded again.
            TopOnManager.loadCompleteCallBack(unitId);
        }

        /// <summary>
        /// 广告被点击时反调
        /// </summary>
        /// <param name="unitId"></param>
        public void onRewardedVideoAdPlayClicked(string unitId)
        {
            Debug.LogError(unitId + "-------------------点击");
            // Forwards to ClickVideo, which takes no action.
            TopOnManager.clickVideoCallBack(unitId);
        }

        /// <summary>
        /// 播放完成回调 包括完全跳过 通过奖励倒计时可播放完广告
        /// </summary>
        /// <param name="unitId"></param>
        public void onRewardedVideoAdPlayClosed(string unitId, bool isReward)
        {
            Debug.LogError(unitId + "-------------------视频奖励");
            // CloseVideo receives isReward and decides whether Lua is told.
            TopOnManager.closeVideoCallBack(unitId, isReward);
        }

        /// <summary>
        /// 播放完成回调 需要配置
        /// </summary>
        /// <param name="unitId"></param>
        public void onRewardedVideoAdPlayEnd(string unitId)
        {
            Debug.LogError(unitId + "-------------------播放结束");
        }

  
        /// <summary>
        /// 广告播放失败
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="code"></param>
        /// <param name="message"></param>
        public void onRewardedVideoAdPlayFail(string unitId, string code, string message)
        {
            Debug.LogError(unitId + "-------------------播放失败");
        }

        /// <summary>
        /// 广告开始播放回调（不必需）
        /// </summary>
        /// <param name="unitId"></param>
        public void onRewardedVideoAdPlayStart(string unitId)
        {
            Debug.LogError(unitId + "------------------开始播放视频");
            // endVideoCallBack is EndVideo, so the reload request goes out when playback starts,
            // before startVideoCallBack records the playing id.
            TopOnManager.endVideoCallBack(unitId);


            TopOnManager.startVideoCallBack(unitId);
        }

  

        /// <summary>
        /// Rewards are taken from the isReward flag of the close callback, not from this method.
        /// </summary>
        public void onReward(string unitId)
        {
      
        }

    }

}
