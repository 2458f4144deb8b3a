/*
 * Checks the typed-message printer and the coin burst. printText types a message with its voice
 * clip, and hide clears the text and silences the voice. printTextFinish speeds the typing and
 * later asks Lua for GameLoseModule.EnableTip_text. UICurrencyCollect.BoombToCollectCurrency makes
 * a group of coins, scatters them and flies them to the target within about 1.5 s.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PrintAndCoinTests
{
    [Fact]
    public void AMessageIsTypedWithItsVoiceHurriedByPrintTextFinishThenEnablesTheTipAndHideSilencesIt()
    {
        TestUtil.StartGame();
        Host.RegisterAsset(AudioClip.Create("voice", 44100, 1, 44100, false));
        var print = printText.Instance;
        var text = print.GetComponent<Text>();
        print.addPrintData("voice", "abcde");
        print.showAll();
        Host.Seconds(0.11f);
        // Hiding mid-typing leaves empty text and stops the voice.
        print.hide();
        Host.Seconds(0.2f);
        Assert.Equal("", text.text);
        Assert.False(Voice().isPlaying);

        string log = TestUtil.Log(() =>
        {
            // The first character shows at once and another appears about every 0.1 s.
            print.showAll();
            Assert.Equal("a", text.text);
            Assert.True(Voice().isPlaying);
            Host.Seconds(0.11f);
            Assert.Equal("ab", text.text);
            // After printTextFinish the full text is shown within 0.15 s. The tip call comes
            // later: not in the next 0.1 s, but within the 0.15 s after that.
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
        TestUtil.StartGame();
        var coins = UIGameScene.Instance.GetComponentInChildren<UICurrencyCollect>();
        var to = new Vector3(90, 5, 0);
        var here = new Vector3(1, 2, 0);

        coins.BoombToCollectCurrency(250, here, to);
        // The two views are the same size: the burst sits in the UI camera's view where the point sits in the main one's.
        var start = GameObject.Find("UICamera").transform.position + here - Camera.main.transform.position;
        Assert.True(coins.transform.position == start);
        var first = coins.transform.GetChild(0);
        // 250 makes 8 coins and, below, 50 makes 3, each burst as its own child group.
        Assert.Equal(8, first.childCount);
        Host.Seconds(0.55f);
        var spots = first.Cast<Transform>().Select(c => c.position).ToList();
        // After 0.55 s the coins are spread out, all within 2 units of the burst point.
        Assert.All(spots, p => Assert.InRange(Vector3.Distance(p, start), 0, 2.001f));
        Assert.True(spots.Distinct().Count() > 1);

        coins.BoombToCollectCurrency(50, here, to);
        Assert.Equal(2, coins.transform.childCount);
        Assert.Equal(3, coins.transform.GetChild(1).childCount);

        float flight = 0;
        Vector3[] last = null;
        // Counts steps at 1/60 s each until the first group is destroyed, and keeps the last
        // positions so the test can check that every coin ended on the target.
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
        // Single throws unless exactly one source holds the voice clip.
        return SoundManager.Instance.GetComponents<AudioSource>().Single(s => s.clip && s.clip.name == "voice");
    }
}
