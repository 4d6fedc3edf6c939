/*
 * Keeps a scene instance in a static field so that static methods can play clips through its two
 * AudioSources. Start indexes the inspector clip array by clip name. PlaySound and PlaySoundOnce
 * look sounds up by that name, and PlayA picks one of two fixed clips.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioM : MonoBehaviour
{
    public AudioSource sour;
    public AudioSource source;
    public static AudioM a;
    public AudioClip m;
    public AudioClip g;
    public AudioClip[] clips;
    private static AudioClip currentClip;
    /// <summary>
    /// Static and shared, so a later Start adds to the same table. The ContainsKey check keeps a
    /// duplicate name from throwing, and the first clip with a given name is the one kept.
    /// </summary>
    private static Dictionary<string,AudioClip> sounds = new Dictionary<string,AudioClip>();

    void Start()
    {
        // The static methods all go through this reference, so Start must run before any of them
        // is called.
        a = this;

        foreach(AudioClip clip in clips)
        {
            if (!sounds.ContainsKey(clip.name))
            {
                sounds.Add(clip.name, clip);
            }
        }
    }

    public static void PlayA(string n)
    {
        if (n == "m") { a.sour.PlayOneShot(a.m); }

        if (n == "g") { a.sour.PlayOneShot(a.g); }
    }

    /// <summary>
    /// Play sound using static source
    /// </summary>
    /// <param name="sound"> Audio clip name on asset </param>
    public static void PlaySound(string sound)
    {
        a.source.volume = 1f;
        // For an unknown name, TryGetValue leaves currentClip null.
        sounds.TryGetValue(sound, out currentClip);
        a.source.PlayOneShot(currentClip);
    }

    public static void PlaySoundOnce(string sound, float volume = 1f)
    {
        // Returns early when the source's assigned clip already has this name. The clip is stored
        // below only for this check, because PlayOneShot plays the clip it is given, whatever
        // source.clip holds.
        if (a.source.clip != null && a.source.clip.name == sound)
        {
            return;
        }

        a.source.volume = volume;
        sounds.TryGetValue(sound, out currentClip);
        a.source.clip = currentClip;
        a.source.PlayOneShot(currentClip);
    }
}
