using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PrintAndCoinTests
{
    [Fact]
    public void AMessageIsTypedWithItsVoiceHurriedByPrintTextFinishThenEnablesTheTipAndHideSilencesIt()
    {
        TestUtil.Reset();
        new GameObject("managers", typeof(SoundManager), typeof(LuaManager));
        var print = new GameObject("tip", typeof(Text), typeof(printText)).GetComponent<printText>();
        var text = print.GetComponent<Text>();
        print.addPrintData("voice", "abcde");
        print.showAll();
        Host.Seconds(0.11f);
        print.hide();
        Host.Seconds(0.2f);
        Assert.Equal("", text.text);
        Assert.False(Voice().isPlaying);

        string log = TestUtil.Log(() =>
        {
            print.showAll();
            Assert.Equal("a", text.text);
            Assert.True(Voice().isPlaying);
            Host.Seconds(0.11f);
            Assert.Equal("ab", text.text);
            print.printTextFinish();
            Host.Seconds(0.15f);
            Assert.Equal("abcde", text.text);
            Assert.DoesNotContain("EnableTip_text", TestUtil.Log(() => Host.Seconds(0.1f)));
            Host.Seconds(0.15f);
        });
        Assert.Contains("no Lua function GameLoseModule.EnableTip_text()", log);
    }

    [Fact]
    public void ABurstMakesCoinsOverThePointScattersThemAndFliesThemToTheTarget()
    {
        TestUtil.Reset();
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        new GameObject("UICamera", typeof(Camera)).transform.position = new Vector3(100, 0, 0);
        var coin = new GameObject("coin", typeof(Image));
        coin.SetActive(false);
        var coins = new GameObject("coins").AddComponent<UICurrencyCollect>();
        (coins.minIcon, coins.maxIcon, coins.maxCurrency, coins.range) = (3, 8, 100, 2);
        (coins.timeToBoom, coins.timeToStop, coins.timeToCollect) = (0.5f, 0.5f, 1);
        coins.prefab = coin.GetComponent<Image>();
        var to = new Vector3(90, 5, 0);

        coins.BoombToCollectCurrency(250, new Vector3(1, 2, 0), to);
        var start = new Vector3(101, 2, 0);
        Assert.True(coins.transform.position == start);
        var first = coins.transform.GetChild(0);
        Assert.Equal(8, first.childCount);
        Host.Seconds(0.55f);
        var spots = first.Cast<Transform>().Select(c => c.position).ToList();
        Assert.All(spots, p => Assert.InRange(Vector3.Distance(p, start), 0, 2.001f));
        Assert.True(spots.Distinct().Count() > 1);

        coins.BoombToCollectCurrency(50, new Vector3(1, 2, 0), to);
        Assert.Equal(2, coins.transform.childCount);
        Assert.Equal(3, coins.transform.GetChild(1).childCount);

        float flight = 0;
        Vector3[] last = null;
        while (first)
        {
            last = first.Cast<Transform>().Select(c => c.position).ToArray();
            Host.Step();
            flight += 1 / 60f;
        }
        Assert.InRange(flight, 1.45f, 1.55f);
        Assert.All(last, p => Assert.True(p == to));
    }

    static AudioSource Voice()
    {
        return SoundManager.Instance.GetComponents<AudioSource>().Single(s => s.clip && s.clip.name == "voice");
    }
}
