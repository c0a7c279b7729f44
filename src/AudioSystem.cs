using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioSystem : MonoBehaviour
{
    [SerializeField] private AudioMixer _audioMixer;
    [SerializeField] private AudioSource _sfxSource;
    [SerializeField] private List<AudioClip> _clips;

    /// <summary>
    /// Needs G.data, so it runs from Main.Start, after every Awake.
    /// </summary>
    public void Initialize()
    {
        G.audio = this;
        DontDestroyOnLoad(gameObject);

        SetMixerVolume("Music", G.data.musicValueNormalize);
        SetMixerVolume("SFX", G.data.sfxValueNormalize);
    }

    /// <summary>
    /// Sets the mixer's exposed parameter from a 0..1 slider value in decibels; 0 is silence.
    /// </summary>
    public void SetMixerVolume(string name, float value)
    {
        _audioMixer.SetFloat(name, value > 0f ? Mathf.Log10(value) * 20f : -80f);
    }

    public void PlaySFX(string name)
    {
        _sfxSource.PlayOneShot(_clips.Find(clip => clip.name == name));
    }
}
