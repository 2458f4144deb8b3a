/*
 * Enables its AudioSource unless the "music_Key" pref is -1 (the default 1 means on). It registers
 * with SoundManager, which can switch it through setMusic, and unregisters when destroyed.
 */
using UnityEngine;

public class logoSound : MonoBehaviour
{
    AudioSource AudioSource;
    // Use this for initialization
    void Start()
    {
        AudioSource = GetComponent<AudioSource>();
        AudioSource.enabled = PlayerPrefs.GetInt("music_Key", 1) == -1 ? false : true;
        SoundManager.Instance.addLogoSounds(this);
    }

    public void setMusic(bool enable)
    {
        AudioSource.enabled = enable;     
    }

    private void OnDestroy()
    {
        SoundManager.Instance.removeLogoSounds(this);
    }
}
