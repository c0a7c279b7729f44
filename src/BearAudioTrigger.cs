/*
 * Plays its clip through G.bear the first time Triggered is called; every later call returns at
 * once.
 */
using UnityEngine;

public class BearAudioTrigger : MonoBehaviour
{
    [SerializeField] private AudioClip audioClip;
    private bool IsAlredyActiveted;
    public void Triggered()
    {
        if (IsAlredyActiveted)
        {
            return;
        }

        IsAlredyActiveted = true;
        G.bear.PlayAudio(audioClip);
    }
}
