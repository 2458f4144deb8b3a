// Stand-in for the UpArpu rewarded-video ad SDK: no network, no ads are shown. A loaded placement is ready, a shown
// one plays through its callbacks and is used up. Every callback arrives on a later frame (from Host.Frame), never
// inside the call that caused it.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace UpArpuAds.Api
{
    public interface UpArpuSDKInitListener
    {
        void initSuccess();
        void initFail(string message);
    }

    public interface UpArpuRewardedVideoListener
    {
        void onRewardedVideoAdLoaded(string unitId);
        void onRewardedVideoAdLoadFail(string unitId, string code, string message);
        void onRewardedVideoAdPlayStart(string unitId);
        void onRewardedVideoAdPlayEnd(string unitId);
        void onRewardedVideoAdPlayFail(string unitId, string code, string message);
        void onRewardedVideoAdPlayClosed(string unitId, bool isReward);
        void onRewardedVideoAdPlayClicked(string unitId);
        void onReward(string unitId);
    }

    public class UpArpuSDKAPI
    {
        public static void initSDK(string appId, string appKey, UpArpuSDKInitListener listener)
        {
            Later.Post(() => listener?.initSuccess());
        }
    }

    public class UpArpuRewardedVideo
    {
        public static UpArpuRewardedVideo Instance { get; } = new UpArpuRewardedVideo();

        UpArpuRewardedVideoListener listener;
        readonly Dictionary<string, Dictionary<string, object>> settings = new Dictionary<string, Dictionary<string, object>>();
        readonly HashSet<string> ready = new HashSet<string>();
        bool nextUnrewarded;
        bool nextLoadFails;

        /// <summary>The one listener every callback goes to (the one set when the callback arrives).</summary>
        public void setListener(UpArpuRewardedVideoListener listener)
        {
            this.listener = listener;
        }

        public void addsetting(string unitId, Dictionary<string, object> setting)
        {
            settings[unitId] = setting;
        }

        /// <summary>The placement becomes ready with onRewardedVideoAdLoaded on a later frame.</summary>
        public void loadVideoAd(string unitId, Dictionary<string, string> pairs)
        {
            bool fails = nextLoadFails;
            nextLoadFails = false;
            Later.Post(() =>
            {
                if (fails)
                {
                    listener?.onRewardedVideoAdLoadFail(unitId, "-1", "no fill: " + unitId);
                    return;
                }
                ready.Add(unitId);
                listener?.onRewardedVideoAdLoaded(unitId);
            });
        }

        public bool hasAdReady(string unitId)
        {
            return ready.Contains(unitId);
        }

        /// <summary>A ready placement is used up and plays: start, end, reward, closed, a frame apart.
        /// One not ready reports onRewardedVideoAdPlayFail.</summary>
        public void showAd(string unitId)
        {
            if (!ready.Remove(unitId))
            {
                Later.Post(() => listener?.onRewardedVideoAdPlayFail(unitId, "-1", "no ad ready: " + unitId));
                return;
            }
            if (nextUnrewarded)
            {
                // The viewer closes the ad before its end: no end, no reward.
                nextUnrewarded = false;
                Later.Post(() => listener?.onRewardedVideoAdPlayStart(unitId),
                    () => listener?.onRewardedVideoAdPlayClosed(unitId, false));
                return;
            }
            Later.Post(() => listener?.onRewardedVideoAdPlayStart(unitId),
                () => listener?.onRewardedVideoAdPlayEnd(unitId),
                () => listener?.onReward(unitId),
                () => listener?.onRewardedVideoAdPlayClosed(unitId, true));
        }

        public void cleanAd(string unitId)
        {
            ready.Remove(unitId);
        }

        /// <summary>Nothing is on screen, so there is nothing to pause.</summary>
        public void onApplicationPasue(string unitId)
        {
        }

        /// <summary>For tests only: the next ad shown is closed before its end, so it closes unrewarded.</summary>
        public void closeNextUnrewarded()
        {
            nextUnrewarded = true;
        }

        /// <summary>For tests only: the next load asked for finds no ad and reports onRewardedVideoAdLoadFail.</summary>
        public void failNextLoad()
        {
            nextLoadFails = true;
        }
    }

    /// <summary>Delivers callbacks from the engine's frame loop, each on a frame after the one it was posted in.</summary>
    internal static class Later
    {
        static readonly List<(int frame, Action action)> queue = new List<(int frame, Action action)>();

        /// <summary>Runs the steps in order, one frame apart, the first on a later frame.</summary>
        internal static void Post(params Action[] steps)
        {
            Post(steps, 0);
        }

        static void Post(Action[] steps, int index)
        {
            queue.Add((Time.frameCount, () =>
            {
                if (index + 1 < steps.Length)
                {
                    Post(steps, index + 1);
                }
                steps[index]();
            }));
            Host.Frame -= Deliver;          // subscribed once, even if the host dropped its handlers
            Host.Frame += Deliver;
        }

        static void Deliver()
        {
            int now = Time.frameCount;
            int i = 0;
            while (i < queue.Count)
            {
                // Posted this frame (also while delivering): wait for the next one.
                if (queue[i].frame == now)
                {
                    i++;
                    continue;
                }
                Action action = queue[i].action;
                queue.RemoveAt(i);
                action();
            }
        }
    }
}

namespace UpArpuAds.ThirdParty.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
