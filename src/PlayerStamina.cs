/*
 * Holds the player's stamina as a reactive value that the movement controller drains while running
 * and refills otherwise. CanRun is derived from it and is true whenever stamina is above zero. A
 * subscription flips a low-stamina sound flag when stamina crosses 20.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;

public class PlayerStamina : MonoBehaviour
{
    [SerializeField] private float initialStamina = 100f;
    [SerializeField] private float regenSpeed = 1f;
    [SerializeField] private float runningDecrease = 3f;
    
    public ReactiveState<float> Stamina;

    public DerivedState<bool, float> CanRun;
    
    private bool isPlayingSound;
    private Sequence soundSequence;

    private void Awake()
    {
        Stamina = new ReactiveState<float>(initialStamina).AddTo(this);
        
        // Any positive stamina allows running, so a player at 0 can run again after a single
        // regenerating frame.
        CanRun = new DerivedState<bool, float>(Stamina, stamina => stamina > 0f, false).AddTo(this);
        
        Stamina.Subscribe(stamina =>
        {
            // This runs on every stamina change; the guards in EnableSound and DisableSound make
            // repeated calls on the same side of 20 do nothing.
            if (stamina < 20f)
            {
                EnableSound();
            }
            else
            {
                DisableSound();
            }
        });
    }

    public void UpdateRunning(bool isRunning)
    {
        if (isRunning)
        {
            // Example: at runningDecrease 3, a full 100 drains in about 33 s of running; at
            // regenSpeed 1 it refills in 100 s.
            Stamina.Value = Math.Max(Stamina.Value - Time.deltaTime * runningDecrease, 0f);
        }
        else
        {
            Stamina.Value = Math.Min(Stamina.Value + Time.deltaTime * regenSpeed, 100f);
        }
    }

    private void EnableSound()
    {
        if (isPlayingSound)
        {
            return;
        }

        isPlayingSound = true;
    }

    private void DisableSound()
    {
        if (!isPlayingSound)
        {
            return;
        }
        
        isPlayingSound = false;
    }
}
