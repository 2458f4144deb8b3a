using UnityEngine;
using UpArpuAds.Api;
using Xunit;

public class AdsTests
{
    static AutoLoadADS ReadyAds()
    {
        LuaTests.Build(() => new GameObject("Ads", typeof(LuaManager), typeof(SoundManager), typeof(AutoLoadADS)));
        var ads = AutoLoadADS.Instance;
        ads.initADS();
        Assert.False(ads.hasADS());
        Host.Frames(3);
        Assert.True(ads.hasADS());
        return ads;
    }

    [Fact]
    public void AnAdGetsReadyAfterInitAndARewardedCloseCallsTheSuccessFunctionAFrameLaterThenLoadsTheNext()
    {
        var ads = ReadyAds();

        Assert.True(ads.playADS("R.ok", "R.no"));
        Assert.True(ads.isPlaying());
        Host.Frames(4);
        Assert.Equal("", LuaTests.Report());
        Host.Step();
        Assert.Equal("ok", LuaTests.Report());

        Host.Frames(2);
        Assert.True(ads.hasADS());
        Assert.False(ads.isPlaying());
    }

    [Fact]
    public void AnUnrewardedCloseCallsTheFailedFunctionAndWithNoAdReadyPlayADSShowsNothing()
    {
        var ads = ReadyAds();

        UpArpuRewardedVideo.Instance.closeNextUnrewarded();
        Assert.True(ads.playADS("R.ok", "R.no"));
        Assert.False(ads.playADS("R.ok", "R.no"));
        Host.Frames(6);

        Assert.Equal("no", LuaTests.Report());
    }

    // One test: TopOnManager sets the SDK's listener once a process.
    [Fact]
    public void EachTopOnButtonPlaysItsPlacementOnceItsOwnLoadEndsAndOnlyARewardedCloseReachesLua()
    {
        LuaTests.Build(() => Scene.BuildAds());

        UpArpuRewardedVideo.Instance.closeNextUnrewarded();
        Host.Click(GameObject.Find("111"));
        Host.Frames(8);
        Assert.Equal("", LuaTests.Report());

        foreach (string n in new[] { "1", "2", "3" })
        {
            Host.Click(GameObject.Find(n + n + n));
            Host.Frames(8);
            Assert.Equal("CloseUpArpuVideo " + n, LuaTests.Report());
        }

        // The reload of 1 after its show fails; 1 is then loaded on a press while the reload of 2 is still on its way.
        UpArpuRewardedVideo.Instance.failNextLoad();
        Host.Click(GameObject.Find("111"));
        Host.Frames(8);
        Host.Click(GameObject.Find("222"));
        Host.Step();
        Host.Click(GameObject.Find("111"));
        Host.Frames(10);
        Assert.Equal("CloseUpArpuVideo 1;CloseUpArpuVideo 2;CloseUpArpuVideo 1", LuaTests.Report());

        // A press while the placement's own reload is on its way plays it once that load ends.
        Host.Click(GameObject.Find("333"));
        Host.Step();
        Host.Click(GameObject.Find("333"));
        Host.Frames(10);
        Assert.Equal("CloseUpArpuVideo 3;CloseUpArpuVideo 3", LuaTests.Report());
    }
}
