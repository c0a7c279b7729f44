/*
 * Abstract base for components switched by On and Off, with each subclass defining both.
 */
using UnityEngine;

public abstract class TriggerObject : MonoBehaviour
{
    public abstract void On();
    public abstract void Off();
}
