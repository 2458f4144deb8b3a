using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundTests
{
    static bool Playing(string clip)
    {
        return SoundManager.Instance.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip.name == clip);
    }

    [Fact]
    public void StartingALevelPlaysTheMusicOfItsChapter()
    {
        TestUtil.StartGame();
        Assert.True(Playing("bgm1"));
        var map = MapGeneration.Instance;
        string text = map.texts[0].text;
        map.texts = new[] { new TextAsset(text + "\n" + text.Split('\n')[0].Replace("\"levelID\":0", "\"levelID\":2")) { name = "level1" } };
        LoadLevel.Instance.maxIndex = 3;
        LoadLevel.Instance.StartLevel(3);
        Host.Frames(30);
        Assert.Equal("bg_2", Map.Instance.name);
        Assert.True(Playing("bgm2"));
        Assert.False(Playing("bgm1"));
    }

    [Fact]
    public void ALandingPlaysThePlatformsClipOverTheFishLandClip()
    {
        ball fish = TestUtil.StartGame();
        Host.CollisionEnter(fish.gameObject, Map.Instance.transform.Find("Lifebuoy/plate").gameObject);
        Assert.True(Playing("jiushengqvan_clip"));
        Assert.True(Playing("land"));
    }

    [Fact]
    public void MusicSwitchedOffStaysSilentAndALogoSoundFollowsSetMusic()
    {
        TestUtil.Reset();
        PlayerPrefs.SetInt("music_Key", -1);
        Scene.Build();
        var logo = new GameObject("logo");
        var source = logo.AddComponent<AudioSource>();
        logo.AddComponent<logoSound>();
        Host.Frames(30);
        Assert.Equal("bgm1", SoundManager.Instance.CurrentMusicName);
        Assert.False(Playing("bgm1"));
        Assert.False(source.enabled);

        SoundManager.Instance.setMusic(true);
        Assert.True(Playing("bgm1"));
        Assert.True(source.enabled);
        SoundManager.Instance.MusicOnOff(true);
        Assert.False(Playing("bgm1"));
        SoundManager.Instance.MusicOnOff(false);
        Assert.False(Playing("bgm1"));
        Assert.False(source.enabled);
    }

    [Fact]
    public void ClosingTheCollectionInfoStopsItsClipAndRestoresTheMusicPlayingWhenItOpened()
    {
        TestUtil.StartGame();
        var panel = new GameObject("collectionInfoUI");
        panel.SetActive(false);
        foreach (string name in new[] { "desText", "sure_text", "Text" })
            Scene.Child(panel, name, typeof(Text));
        Scene.Child(panel, "icon_image", typeof(Image));
        Scene.Child(panel, "closeBtn", typeof(Image));
        Scene.Child(panel, "sure_btn");
        Scene.Child(panel, "knowbg_image");
        panel.AddComponent<CollectionInfoUI>();
        panel.SetActive(true);
        SoundManager.Instance.PlayMusic("bgm2");
        SoundManager.Instance.PlayOnShotMusic("song");
        Assert.True(Playing("song"));

        panel.SetActive(false);
        Assert.False(Playing("song"));
        Assert.True(Playing("bgm1"));
    }

    [Fact]
    public void TestSoundPlaysEveryClipOfTheName()
    {
        TestUtil.Reset();
        var hit = AudioClip.Create("hit", 44100, 1, 44100, false);
        var sounds = new GameObject("sounds").AddComponent<testSound>();
        sounds.audioClips = new[] { hit, AudioClip.Create("miss", 44100, 1, 44100, false), null, hit };
        sounds.PlaySound("hit");
        int count = 0;
        for (GameObject shot; (shot = GameObject.Find("One shot audio")) != null; count++)
        {
            Assert.True(shot.GetComponent<AudioSource>().isPlaying);
            Assert.Same(hit, shot.GetComponent<AudioSource>().clip);
            shot.name = "heard";
        }
        Assert.Equal(2, count);
    }
}
