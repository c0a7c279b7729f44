/*
 * Tips _moveObject over when its ToggleTrigger is on and stands it back up when off, tweening
 * local X and Y rotation over fallDuration while keeping the current local Z angle.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;

public class FallingScreenWall : MonoBehaviour
{
    [SerializeField] private Transform      _moveObject;
    [SerializeField] private ToggleTrigger  toggleTrigger;
    [SerializeField] private float          rotateToAngleX = 90;
    [SerializeField] private float          rotateToAngleY = 0;
    [SerializeField] private float          fallDuration = 0.3f;

    private void Awake()
    {
        if (!toggleTrigger)
        {
            Debug.Log($"Toggle trigger is missing for FallingScreen {this}");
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

        if (toggleTrigger.IsOn.Value)
        {
            On(true);
        }
    }

    public void On(bool instant = false)
    {
        if (instant)
        {
            // Keeping Z means, for example, a wall at Z 15 ends at (90, 0, 15) with the default
            // angles.
            _moveObject.localRotation = Quaternion.Euler(rotateToAngleX, rotateToAngleY, _moveObject.localEulerAngles.z);
            return;
        }

        _moveObject.DOLocalRotate(new Vector3(rotateToAngleX, rotateToAngleY, _moveObject.localEulerAngles.z), fallDuration);
    }

    public void Off()
    {
        // Off always returns X and Y to 0, not to the rotation the object started with.
        _moveObject.DOLocalRotate(new Vector3(0, 0, _moveObject.localEulerAngles.z), fallDuration);
    }
}
