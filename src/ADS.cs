/*
 * Wraps one rewarded-video placement: it registers itself with the SDK as its listener, requests a
 * load when nothing is ready, and shows the ad on demand. Every SDK callback compares its unitId
 * with mPlacementId, so events for other placements are ignored. When an ad closes, a coroutine on
 * AutoLoadADS waits one frame and then takes the success or failure path. That path calls a Lua
 * function whose name comes from AutoLoadADS, then calls LoadAD again so a new ad is fetched. A
 * play failure goes straight to the failure path.
 */
using System.Collections;
using System.Collections.Generic;
using FEngine;
using UpArpuAds.Api;
using UpArpuAds.ThirdParty.MiniJSON;
using UnityEngine;
using UnityEngine.Rendering;
using static UpArpuAds.Api.UpArpuRewardedVideo;

public class ADS : UpArpuRewardedVideoListener, IADS
    {
        /// <summary>
        /// Set once by the constructor; each SDK call and callback filter in the class uses this
        /// id.
        /// </summary>
        public string mPlacementId;
        /// <summary>
        /// Set true when LoadAD requests a load, and set false by the load-failure, play and click
        /// callbacks for this placement.
        /// </summary>
        private bool loading;


        private UpArpuRewardedVideoListener callbackListener;
        public ADS(string _mPlacementId)
        {
            mPlacementId = _mPlacementId;
        }


        /// <summary>
        /// 加载广告
        /// </summary>
        public void LoadAD()
        {
            // callbackListener doubles as the once-only guard, so registration and settings happen
            // on the first call only. Later calls, such as those from PlaybackSuccess and
            // PlaybackFailed, go straight to the ready check.
            if (callbackListener == null)
            {
                callbackListener = this;
                UpArpuRewardedVideo.Instance.setListener(callbackListener);
                UpArpuRewardedVideo.Instance.addsetting(mPlacementId, addsetting());
                Debug.LogError(isReady()+ "----add  callback   Listener:"+ mPlacementId);
            }


            // A load is requested only when the SDK reports nothing ready, so calling LoadAD after
            // every playback does not ask for a second ad while one is cached.
            if (!isReady())
            {
               
                Debug.LogError("----加载广告:" + mPlacementId);
                UpArpuRewardedVideo.Instance.loadVideoAd(mPlacementId, null);
                loading = true;
            }

        }

       
        /// <summary>
        /// 展示广告
        /// </summary>
        public void ShowAd()
        {
            // With no ad ready the call does nothing: no load starts and no Lua function is
            // called, so the caller gets no result event.
            if (isReady())
            {
                SoundManager.Instance.setMusic(false);
                // MusicOnOff gets true here and false in PlaybackSuccess and PlaybackFailed, which
                // run after the ad, so the two calls bracket playback.
                SoundManager.Instance.MusicOnOff(true);
                Debug.LogError("----播放广告:" + mPlacementId);
                UpArpuRewardedVideo.Instance.showAd(mPlacementId);
            }
        }


        /// <summary>
        /// 广告准备状态
        /// </summary>
        public bool isReady()
        {
            return UpArpuRewardedVideo.Instance.hasAdReady(mPlacementId);
        }


        /// <summary>
        /// 清除缓存广告
        /// </summary>
        public void Cleaned()
        {
            Debug.Log("Developer cleanad ....");
            UpArpuRewardedVideo.Instance.cleanAd(mPlacementId);
        }


        /// <summary>
        /// 设置广告属性 视频广告 不传
        /// </summary>
        /// <returns></returns>
        public  static Dictionary<string, object> addsetting()
        {
            // Builds the extra settings passed to the SDK: each numeric string key holds a JSON
            // string. Most values are serialized empty dictionaries ("{}"), and only keys "13" and
            // "14" carry fields. Keys must stay distinct, because Dictionary.Add throws on a
            // repeated key.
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
        /// 加载广告成功
        /// </summary>
        public void onRewardedVideoAdLoaded(string unitId)
        {
            // Load success only logs; readiness is always read back through isReady.
            if (unitId == mPlacementId)
            {
                Debug.Log("//////////加载广告成功");
            }
        }


        /// <summary>
        /// 加载广告失败
        /// </summary>
        public void onRewardedVideoAdLoadFail(string unitId, string code, string message)
        {
            if (unitId == mPlacementId)
            {
                Debug.Log("//////////加载广告失败");
                loading = false;
            }

        }


        /// <summary>
        /// 视频开始播放
        /// </summary>
        public void onRewardedVideoAdPlayStart(string unitId)
        {

            if (unitId == mPlacementId)
            {
                // Music is switched off again when playback actually starts.
                SoundManager.Instance.setMusic(false);
                loading = false;
                Debug.LogError("//////////视频播放开始");
            }
        }


        /// <summary>
        /// 视频播放结束
        /// </summary>
        public void onRewardedVideoAdPlayEnd(string unitId)
        {
            if (unitId == mPlacementId)
            {
                Debug.LogError("//////////视频播放结束");
                loading = false;
            }
        }


        /// <summary>
        /// 视频播放失败
        /// </summary>
        public void onRewardedVideoAdPlayFail(string unitId, string code, string message)
        {

            if (unitId == mPlacementId)
            {
                // A play failure reports failure to Lua and reloads at once, without waiting for a
                // close event.
                PlaybackFailed();
                Debug.LogError("//////////视频播放失败");
                loading = false;
            }
        }


        /// <summary>
        /// 广告关闭时反调/// </summary>
        /// <param name="unitId"></param>
        /// <param name="isReward"></param>
        public void onRewardedVideoAdPlayClosed(string unitId, bool isReward)
        {
            if (unitId == mPlacementId)
            {

                loading = false;
                Debug.LogError("//////////视频是否播放完成" + isReward);
                // The coroutine runs on the AutoLoadADS instance, so that instance must exist for
                // the reward result to reach Lua.
                AutoLoadADS.Instance.StartCoroutine(ContinueGame(isReward));

            }
        }

        IEnumerator  ContinueGame(bool isReward)
        {
            // Waiting one frame moves the Lua call and the following LoadAD out of the SDK's close
            // callback.
            yield return null;
            // isReward false, for example when the ad is closed before the reward is earned, takes
            // the same path as a play failure.
            if (isReward)
            {
                PlaybackSuccess();
              

            }
            else
            {
                PlaybackFailed();
            }
        }

     
        /// <summary>
        /// 广告点击时反调
        /// </summary>
        /// <param name="unitId"></param>
        public void onRewardedVideoAdPlayClicked(string unitId)
        {
            if (unitId == mPlacementId)
            {
                loading = false;
                Debug.LogError("//////////视频点击");
            }

        }


        /// <summary>
        /// 失败回调
        /// </summary>
        public void PlaybackFailed()
        {
            SoundManager.Instance.MusicOnOff(false);
            Debug.LogError("--------------PlaybackFailed" + (AutoLoadADS.Instance.PlaybackFailedFuntion));
            // The Lua function name is read from AutoLoadADS at call time, so changing it there
            // redirects the next result.
            LuaManager.Instance.CallFunction(AutoLoadADS.Instance.PlaybackFailedFuntion);
            // Reloading right after the result keeps an ad cached for the next ShowAd; the isReady
            // check in LoadAD stops a duplicate request.
            LoadAD();
        }

        /// <summary>
        /// 成功回调
        /// </summary>
        public void PlaybackSuccess()
        {
            SoundManager.Instance.MusicOnOff(false);
            Debug.LogError("--------------PlaybackSuccess  "+ AutoLoadADS.Instance.PlaybackSuccessFunction);
            LuaManager.Instance.CallFunction(AutoLoadADS.Instance.PlaybackSuccessFunction);
            LoadAD();
        }
        /// <summary>
        /// The reward outcome is taken from the isReward flag of onRewardedVideoAdPlayClosed, not
        /// from this callback.
        /// </summary>
        public void onReward(string unitId)
        {

        }
    }
