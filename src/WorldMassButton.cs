/*
 * A pressure plate that keeps its ToggleTrigger on while a player or InteractebleObject rests on
 * it. Objects that enter are tracked in a list, and an arrival presses the button down and changes
 * the plate light. When the last object leaves with isMoveBack set, a release runs after
 * moveBackDelay, and any new arrival cancels a pending release. EnableButton and DisableButton
 * check IsOn first, so repeated calls do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(ToggleTrigger))]
public class WorldMassButton : MonoBehaviour
{
    [SerializeField] private float pressedOffset = -0.04f;
    [SerializeField] private float moveBackDelay = 10f;
    [SerializeField] private float pressedLightIntensity = 1f; 
    
    [SerializeField] private Transform _buttonMoveObject;
    private Tween tween;
    private Vector3 _disablePosition;
    private Vector3 _enablePosition;

    [SerializeField] private bool isMoveBack;

    [SerializeField] private Light plateLight;   // направленный или точечный свет на плите
    private float defaultLightIntensity;
    
    private ToggleTrigger toggleTrigger;

    private List<GameObject> _collisionObjects = new List<GameObject>();
    
    private Coroutine moveBackCoroutine;

    private void Awake()
    {
        _disablePosition = _buttonMoveObject.localPosition;
        _enablePosition = _disablePosition + new Vector3(0f, pressedOffset, 0f);
        
        toggleTrigger = GetComponent<ToggleTrigger>();
        
        if (plateLight)
            defaultLightIntensity = plateLight.intensity;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only the player and interactable objects count; other colliders are ignored.
        if (other.gameObject.TryGetComponent<PlayerRigidbodyController>(out var player)
            || other.gameObject.TryGetComponent<InteractebleObject>(out var interactableObject))
        {
            // A second entry from the same GameObject, for example from several of its colliders,
            // is ignored.
            if (_collisionObjects.Contains(other.gameObject))
            {
                return;
            }
            
            _collisionObjects.Add(other.gameObject);
            
            if (_collisionObjects.Count > 0)
            {
                EnableButton();
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.TryGetComponent<PlayerRigidbodyController>(out var player)
            || other.gameObject.TryGetComponent<InteractebleObject>(out var interactableObject))
        {
            _collisionObjects.Remove(other.gameObject);
            
            // Without isMoveBack, the button stays pressed after the last object leaves.
            if (_collisionObjects.Count == 0 && isMoveBack)
            {
                if (!toggleTrigger.IsOn.Value)
                {
                    return;
                }
                // A zero or negative delay releases at once. Example: with the default 10 s, the
                // plate stays down for 10 s after the last object leaves unless something steps
                // back on.
                if (moveBackDelay <= 0f)
                {
                    DisableButton();
                    return;
                }
                moveBackCoroutine = StartCoroutine(MoveBack());
            }
        }
    }

    private IEnumerator MoveBack()
    {
        yield return new WaitForSeconds(moveBackDelay);
        DisableButton();
    }

    private void EnableButton()
    {
        // A pending release is cancelled even when the button is already on, which is how an
        // object returning within the delay keeps the button pressed.
        if (moveBackCoroutine != null)
        {
            StopCoroutine(moveBackCoroutine);
            moveBackCoroutine = null;
        }

        if (toggleTrigger.IsOn.Value)
            return;

        tween?.Kill();
        // Only the local Y is animated, moving the button pressedOffset below its rest height over
        // 0.5 s.
        tween = _buttonMoveObject.DOLocalMoveY(_enablePosition.y, 0.5f);

        toggleTrigger.IsOn.Value = true;

        if (plateLight)
            plateLight.intensity = pressedLightIntensity;
    }

    private void DisableButton()
    {
        if (!toggleTrigger.IsOn.Value)
            return;
        
        tween?.Kill();
        tween = _buttonMoveObject.DOLocalMoveY(_disablePosition.y, 0.5f);

        toggleTrigger.IsOn.Value = false;

        // Restores the intensity captured in Awake.
        if (plateLight)
            plateLight.intensity = defaultLightIntensity;
    }
}
