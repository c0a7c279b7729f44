/*
 * Works like Door but opens while either of two ToggleTriggers is on, combining them with
 * CombineLatest and a logical or. Both triggers are required: if either is missing, Awake logs it
 * and Start never subscribes, so the door stays closed.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;

public class DoorTwoTriggers : MonoBehaviour
{
    [SerializeField] private Transform      _doorMoveObject;
    [SerializeField] private float          openDuration = 0.5f;
    [SerializeField] private ToggleTrigger  toggleTrigger;
    [SerializeField] private ToggleTrigger  toggleTrigger2;
    [SerializeField] private Vector3        slideOffset = new Vector3(0, 2.5f, 0); 

    private Vector3   _disablePosition;
    private Vector3   _enablePosition;

    private void Awake()
    {
        _disablePosition    = _doorMoveObject.localPosition;
        _enablePosition     = _disablePosition + slideOffset;

        if (!toggleTrigger)
        {
            Debug.Log($"Toggle trigger is missing for Door {this}");
        }
        
        if (!toggleTrigger2)
        {
            Debug.Log($"Toggle trigger2 is missing for Door {this}");
            return;
        }
    }

    private void Start()
    {
        if (!toggleTrigger || !toggleTrigger2)
        {
            return;
        }

        // CombineLatest emits the or of both current values on each change: trigger one on and two
        // off keeps the door open, and it closes only when both are off.
        toggleTrigger.IsOn.CombineLatest(toggleTrigger2.IsOn, (a, b) => a || b)
            .Subscribe((isOn) =>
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

        // Snaps the door open at start when either trigger is already on.
        if (toggleTrigger.IsOn.Value || toggleTrigger2.IsOn.Value)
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
