/*
 * Plays, at the world origin, every assigned clip in audioClips whose name equals the requested
 * name; empty slots are skipped.
 */
using UnityEngine;
public class testSound : SingletonMono<testSound>
{
    public AudioClip[] audioClips;
    public void PlaySound(string name)
    {
        for (int i = 0; i < audioClips.Length; i++)
        {
            AudioClip clip = audioClips[i];
            if(clip && clip.name==name)
                AudioSource.PlayClipAtPoint(clip, Vector2.zero);
        }
    }
}
