/*
 * Plays the named clips of clips: background music on musicSource, effects on soundSource.
 */
using System;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so if there are several managers the last one to wake wins.
    /// </summary>
    public static AudioManager instance;

    public AudioSource musicSource;
    public AudioSource soundSource;
    public AudioClip[] clips;

    void Awake()
    {
        instance = this;
    }

    public void PlayBackgroundClip(string name, bool loop)
    {
        AudioClip clip = GetClip(name);
        // Returns early when the same clip is already playing, so the music is not restarted from
        // the start.
        if (musicSource.clip == clip && musicSource.isPlaying)
            return;
        musicSource.clip = clip;
        musicSource.loop = loop;
        musicSource.Play();
    }

    public void PlaySoundClip(string sound, bool loop)
    {
        soundSource.clip = GetClip(sound);
        soundSource.loop = loop;
        soundSource.Play();
    }

    public void StopSoundClip()
    {
        soundSource.Stop();
    }

    public void PlaySound(string name)
    {
        // PlayOneShot overlaps the current sound rather than replacing it.
        soundSource.PlayOneShot(GetClip(name));
    }

    AudioClip GetClip(string name)
    {
        // Array.Find returns the first match, or null when no clip has the name.
        return Array.Find(clips, c => c.name == name);
    }
}
