/*
 * Slides _doorMoveObject between its scene-placed local position and that position plus
 * slideOffset, following a ToggleTrigger: on opens and off closes, each tweened over openDuration.
 * Without a trigger the door only logs and stays where it is.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;

public class Door : MonoBehaviour
{
    [SerializeField] private Transform      _doorMoveObject;
    [SerializeField] private float          openDuration = 0.5f;
    [SerializeField] private ToggleTrigger  toggleTrigger;
    [SerializeField] private Vector3        slideOffset = new Vector3(0, 2.5f, 0); 

    private Vector3   _disablePosition;
    private Vector3   _enablePosition;

    private void Awake()
    {
        // The closed position is taken from the scene: starting at (0, 1, 0) with the default
        // offset, the door opens to (0, 3.5, 0).
        _disablePosition    = _doorMoveObject.localPosition;
        _enablePosition     = _disablePosition + slideOffset;

        if (!toggleTrigger)
        {
            Debug.Log($"Toggle trigger is missing for Door {this}");
            return;
        }
    }

    private void Start()
    {
        if (!toggleTrigger)
        {
            return;
        }
        
        toggleTrigger.IsOn.Subscribe((isOn) =>
        {
            if (isOn)
            {
                On();
            }
            else
            {
                Off();
            }
        }).AddTo(this);

        // Places an already-on door straight at the open position when play starts.
        if (toggleTrigger.IsOn.Value)
        {
            On(true);
        }
    }

    public void On(bool instant = false)
    {
        if (instant)
        {
            _doorMoveObject.localPosition = _enablePosition;
            return;
        }

        _doorMoveObject.DOLocalMove(_enablePosition, openDuration);
    }

    public void Off()
    {
        _doorMoveObject.DOLocalMove(_disablePosition, openDuration);
    }
}
