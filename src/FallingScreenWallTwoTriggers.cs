/*
 * Tips _moveObject over only while both ToggleTriggers are on, combining them with CombineLatest
 * and a logical and, and stands it back up as soon as either turns off. Rotation works like
 * FallingScreenWall, keeping the local Z angle and tweening over fallDuration. If either trigger
 * is missing, nothing is subscribed.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;

public class FallingScreenWallTwoTriggers : MonoBehaviour
{
    [SerializeField] private Transform      _moveObject;
    [SerializeField] private ToggleTrigger  toggleTrigger;
    [SerializeField] private ToggleTrigger  toggleTrigger2;
    [SerializeField] private float          rotateToAngleX = 90;
    [SerializeField] private float          rotateToAngleY = 0;
    [SerializeField] private float          fallDuration = 0.3f;

    private void Awake()
    {
        if (!toggleTrigger)
        {
            Debug.Log($"Toggle trigger is missing for FallingScreen {this}");
        }
        
        if (!toggleTrigger2)
        {
            Debug.Log($"Toggle trigger2 is missing for FallingScreen {this}");
            return;
        }
    }

    private void Start()
    {
        if (!toggleTrigger || !toggleTrigger2)
        {
            return;
        }

        // With only trigger one on the result is false, so the wall stays up; turning trigger two
        // on then makes it fall.
        toggleTrigger.IsOn.CombineLatest(toggleTrigger2.IsOn, (a, b) => a && b)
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

        // At start the wall is laid flat directly only when both triggers already read on.
        if (toggleTrigger.IsOn.Value && toggleTrigger2.IsOn.Value)
        {
            On(true);
        }
    }

    public void On(bool instant = false)
    {
        if (instant)
        {
            _moveObject.localRotation = Quaternion.Euler(rotateToAngleX, rotateToAngleY, _moveObject.localEulerAngles.z);
            return;
        }

        _moveObject.DOLocalRotate(new Vector3(rotateToAngleX, rotateToAngleY, _moveObject.localEulerAngles.z), fallDuration);
    }

    public void Off()
    {
        _moveObject.DOLocalRotate(new Vector3(0, 0, _moveObject.localEulerAngles.z), fallDuration);
    }
}
