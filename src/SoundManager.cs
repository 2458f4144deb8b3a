using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays effects, the looping music and one-shot music clips by name. Music follows PlayerPrefs
/// "music_Key" (-1 is off).
/// </summary>
public class SoundManager : SingletonMono<SoundManager>
{
    public string CurrentMusicName;

    private AudioSource musicSource;

    private AudioSource onShotSource;

    private List<AudioSource> soundSources = new List<AudioSource>();

    private List<logoSound> logoSounds = new List<logoSound>();

    private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    protected override void Awake()
    {
        base.Awake();
        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.loop = true;
        onShotSource = gameObject.AddComponent<AudioSource>();
    }

    private bool musicOn
    {
        get { return PlayerPrefs.GetInt("music_Key", 1) != -1; }
    }

    /// <summary>
    /// Clip from Resources by name; null (nothing plays) when Resources has none.
    /// </summary>
    private AudioClip getClip(string name)
    {
        name = name ?? string.Empty;
        AudioClip clip;
        if (!clips.TryGetValue(name, out clip))
        {
            clip = Resources.Load<AudioClip>(name);
            clips.Add(name, clip);
        }
        return clip;
    }

    /// <summary>
    /// Plays an effect on a free source, so effects overlap; the returned source can stop it.
    /// </summary>
    public SoundInfo PlaySound(string name)
    {
        AudioSource source = soundSources.Find(s => !s.isPlaying);
        if (!source)
        {
            source = gameObject.AddComponent<AudioSource>();
            soundSources.Add(source);
        }
        source.clip = getClip(name);
        source.Play();
        return new SoundInfo { mAudioSource = source };
    }

    /// <summary>
    /// Switches the music to this clip; the same clip already playing goes on.
    /// </summary>
    public void PlayMusic(string name)
    {
        if (name == CurrentMusicName && musicSource.isPlaying)
        {
            return;
        }
        CurrentMusicName = name;
        musicSource.Stop();
        musicSource.clip = getClip(name);
        if (musicOn)
        {
            musicSource.Play();
        }
    }

    /// <summary>
    /// Turns the music and every logoSound on or off; on resumes the current music.
    /// </summary>
    public void setMusic(bool enable)
    {
        musicSource.enabled = enable;
        if (enable && musicSource.clip && !musicSource.isPlaying)
        {
            musicSource.Play();
        }
        foreach (logoSound logo in logoSounds)
        {
            logo.setMusic(enable);
        }
    }

    /// <summary>
    /// true silences the music while an ad plays; false restores it as "music_Key" says.
    /// </summary>
    public void MusicOnOff(bool isOff)
    {
        if (isOff)
        {
            musicSource.Stop();
        }
        else
        {
            setMusic(musicOn);
        }
    }

    /// <summary>
    /// Plays one clip on its own source; the music stops meanwhile (CollectionInfoUI restores it
    /// with PlayMusic).
    /// </summary>
    public void PlayOnShotMusic(string name)
    {
        musicSource.Stop();
        onShotSource.clip = getClip(name);
        onShotSource.Play();
    }

    public void ForcedClosurePlayOnShotMusic()
    {
        onShotSource.Stop();
    }

    public void addLogoSounds(logoSound logo)
    {
        if (!logoSounds.Contains(logo))
        {
            logoSounds.Add(logo);
        }
    }

    public void removeLogoSounds(logoSound logo)
    {
        logoSounds.Remove(logo);
    }
}
