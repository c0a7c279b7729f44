/*
 * A clickable InteractebleObject that rotates to -179° on X over 0.7 s and then sets its
 * ToggleTrigger on. With isMoveBack it rotates back over moveBackDuration, turns the trigger off
 * and becomes interactable again. Without it, it stays on and can no longer be interacted with.
 */
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(ToggleTrigger))]
public class Ventil : InteractebleObject
{
    private ToggleTrigger toggleTrigger;
    [SerializeField] private float moveBackDuration = 5f;
    
    [SerializeField] private bool isMoveBack;

    protected override void Awake()
    {
        base.Awake();
        
        toggleTrigger = GetComponent<ToggleTrigger>();
    }

    public override void Click()
    {
        // Interaction is turned off immediately, so clicks during the rotation cannot start
        // another one.
        IsInteractable = false;
        transform.DOLocalRotate(new Vector3(-179f, 0f, 0f), 0.7f, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(() =>
        {
            EnableVentil();
            if (isMoveBack)
            {
                MoveBack();
            }
        });
    }

    private void MoveBack()
    {
        transform.DOLocalRotate(new Vector3(0f, 0f, 0f), moveBackDuration, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(DisableVentil);
    }

    private void EnableVentil()
    {
        toggleTrigger.IsOn.Value = true;
    }

    private void DisableVentil()
    {
        toggleTrigger.IsOn.Value = false;
        
        IsInteractable = true;
    }
}
