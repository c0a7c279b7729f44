/*
 * Registers itself in G.bear on awake and plays one-shot clips through its audio source for
 * callers.
 */
using UnityEngine;

public class Bear : MonoBehaviour
{
    [SerializeField] private AudioSource audioSource;
    
    private void Awake()
    {
        G.bear = this;
    }

    public void PlayAudio(AudioClip audioClip)
    {
        audioSource.PlayOneShot(audioClip);
    }
}
