/*
 * Slides _podemnicMoveObject between its starting local position and that position plus
 * slideOffset, following a ToggleTrigger's IsOn value. Awake captures both positions and Start
 * subscribes to IsOn. On and Off tween between the two positions with DOTween, killing any running
 * tween first so a move can reverse midway.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.Serialization;

public class Podemnic : MonoBehaviour
{
    [SerializeField] private float openDuration = 0.5f;
    [SerializeField] private Vector3 slideOffset = new Vector3(0f, 2.506f, 0f);
    [SerializeField] private Transform _podemnicMoveObject;
    private Vector3 _disablePosition;
    private Vector3 _enablePosition;
    
    [SerializeField] private ToggleTrigger toggleTrigger;
    
    private Tween tween;

    private void Awake()
    {
        // Capturing the positions in Awake makes slideOffset relative to where the object was
        // placed in the scene.
        _disablePosition = _podemnicMoveObject.localPosition;
        _enablePosition = _disablePosition + slideOffset;
        
        if (!toggleTrigger)
        {
            Debug.Log(string.Format("Toggle trigger is missing for Door {0}", this));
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
                On(false);
            }
            else
            {
                Off();
            }
        }).AddTo(this);

        // If IsOn already starts true, this check jumps straight to the raised position without
        // animating.
        if (toggleTrigger.IsOn.Value)
        {
            On(true);
        }
    }

    public void On(bool instant = false)
    {
        if (instant)
        {
            _podemnicMoveObject.localPosition = _enablePosition;
            return;
        }
        
        tween?.Kill();
        tween = _podemnicMoveObject.DOLocalMove(_enablePosition, openDuration);
    }

    public void Off()
    {
        tween?.Kill();
        // Lowering takes three times openDuration, for example 1.5 s with the default 0.5 s.
        tween = _podemnicMoveObject.DOLocalMove(_disablePosition, openDuration * 3f);
    }
}
