/*
 * A lever whose click marks it not interactable, swings the handle from -65 to 0 degrees on X over
 * 0.5 s, and then turns its ToggleTrigger on. With isMoveBack, it then swings back over
 * moveBackDuration, turns the trigger off and becomes interactable again; without it, it stays on
 * and not interactable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering;

[RequireComponent(typeof(ToggleTrigger))]
public class Lever : InteractebleObject
{
    private ToggleTrigger toggleTrigger;
    
    [SerializeField] private bool               isMoveBack = false;
    [SerializeField] private float              moveBackDuration = 5.0f;
    [SerializeField] private Transform          moveLeverObject;

    protected override void Awake()
    {
        base.Awake();
        toggleTrigger = GetComponent<ToggleTrigger>();
        // Forces the off pose on load, whatever the scene shows.
        moveLeverObject.localRotation = Quaternion.Euler(-65, 0, 0);
    }

    public override void Click()
    {
        IsInteractable = false;
        
        moveLeverObject.DOLocalRotate(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            EnableLever();

            if (isMoveBack)
            {
                MoveBack();
            }
        });
    }

    private void MoveBack()
    {
        moveLeverObject.DOLocalRotate(new Vector3(-65, 0, 0), moveBackDuration).SetEase(Ease.Linear).OnComplete(DisableLever);
    }

    private void EnableLever()
    {
        toggleTrigger.IsOn.Value = true;
    }

    private void DisableLever()
    {
        toggleTrigger.IsOn.Value = false;
        IsInteractable = true;
    }
}
