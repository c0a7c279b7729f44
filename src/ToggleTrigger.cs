/*
 * Holds an on/off reactive flag seeded from InitialIsOn in Awake, which WorldMassButton and Ventil
 * set and Podemnic follows.
 */
using UniRx;
using UnityEngine;
using UnityEngine.Serialization;

public class ToggleTrigger : MonoBehaviour
{
    public bool InitialIsOn;
    public ReactiveState<bool> IsOn;

    private void Awake()
    {
        IsOn = new ReactiveState<bool>(InitialIsOn).AddTo(this);
    }
}
