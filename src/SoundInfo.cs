using UnityEngine;

/// <summary>
/// Handle to a playing effect, so the caller can stop it.
/// </summary>
public class SoundInfo
{
    public AudioSource mAudioSource;
}
