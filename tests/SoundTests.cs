using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundTests
{
    internal static bool Playing(string clip)
    {
        return SoundManager.Instance.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip.name == clip);
    }

    [Fact]
    public void StartingALevelPlaysTheMusicOfItsChapter()
    {
        TestUtil.StartGame();
        Assert.True(Playing("bgm1"));
        // Level 3 belongs to the next chapter, so its map is bg_2 and bgm2 replaces bgm1.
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
        // With this stored value the music starts off: bgm1 is set as current but silent, and the
        // logo sound is disabled.
        PlayerPrefs.SetInt("music_Key", -1);
        Scene.Build();
        Host.Frames(30);
        var source = UIGameScene.Instance.GetComponentInChildren<logoSound>().GetComponent<AudioSource>();
        Assert.Equal("bgm1", SoundManager.Instance.CurrentMusicName);
        Assert.False(Playing("bgm1"));
        Assert.False(source.enabled);

        SoundManager.Instance.setMusic(true);
        Assert.True(Playing("bgm1"));
        Assert.True(source.enabled);
        // MusicOnOff(true) silences bgm1, and MusicOnOff(false) keeps it silent and disables the
        // logo sound too.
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
        Host.RegisterAsset(AudioClip.Create("song", 44100, 1, 44100, false));
        var panel = CollectionUIScrollView.Instance.transform.Find("collectionInfoUI").gameObject;
        panel.SetActive(true);
        SoundManager.Instance.PlayMusic("bgm2");
        SoundManager.Instance.PlayOnShotMusic("song");
        Assert.True(Playing("song"));

        // Closing the panel stops its clip and brings back bgm1, the music that was playing when
        // it opened, not the later bgm2.
        panel.SetActive(false);
        Assert.False(Playing("song"));
        Assert.True(Playing("bgm1"));
    }

    [Fact]
    public void TestSoundPlaysTheClipOfTheNameAndAnUnknownNamePlaysNothing()
    {
        TestUtil.StartGame();
        testSound.Instance.PlaySound("boom");
        var shot = GameObject.Find("One shot audio").GetComponent<AudioSource>();
        Assert.True(shot.isPlaying);
        Assert.Equal("boom", shot.clip.name);

        // An unknown name still returns an info, with no clip and nothing playing.
        var info = SoundManager.Instance.PlaySound("bom");
        Assert.Null(info.mAudioSource.clip);
        Assert.False(info.mAudioSource.isPlaying);
    }
}
