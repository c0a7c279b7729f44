/*
 * Casts a ray from rayOrigin on each frame to find the InteractebleObject the player is looking
 * at. It outlines that object and raises OnTargetFound and OnTargetLost when the target changes. A
 * left click either drops what PlayerHands holds or acts on the current target according to its
 * type. While the hands hold something, the raycast is skipped, so no new target is picked up.
 */
using UnityEngine;

public class RaycastDetector : MonoBehaviour
{
    [SerializeField] private PlayerHands _playerHands;
    
    [Header("Ссылки")]
    [SerializeField] private Transform rayOrigin;
    
    private InteractebleObject currentTarget;
    private InteractebleObject previousTarget;
    private Camera mainCamera;
    
    public event System.Action<InteractebleObject> OnTargetFound;
    public event System.Action<InteractebleObject> OnTargetLost;
    
    void Start()
    {
        // With no assigned origin, the main camera is used, falling back to this transform.
        if (rayOrigin == null)
        {
            mainCamera = Camera.main;
            rayOrigin = mainCamera != null ? mainCamera.transform : transform;
        }
        
        currentTarget = null;
        previousTarget = null;
    }
    
    void Update()
    {
        // The click is handled before this frame's raycast, so it acts on the target found on the
        // previous frame.
        if (Input.GetMouseButtonDown(0))
        {
            // Holding an object takes priority: the click drops it even while looking at something
            // else.
            if (_playerHands.IsHaveObject)
            {
                _playerHands.RemoveObject();   
            }
            else if (currentTarget != null)
            {
                if (currentTarget.Type == InteractebleObjectType.PickUpable)
                {
                    currentTarget.Click();
                    _playerHands.AddObject(currentTarget);
                }
                else if (currentTarget.Type == InteractebleObjectType.Clickable)
                {
                    currentTarget.Click();
                }
                
                // Clearing removes the outline and raises OnTargetLost for both pick-up and
                // clickable targets.
                ClearTarget();
            }
        }
        
        if (_playerHands.IsHaveObject)
        {
            return;
        }

        PerformRaycast();
    }
    
    void PerformRaycast()
    {
        Vector3 rayStart = rayOrigin.position;
        Vector3 rayDirection = rayOrigin.forward;
        
        RaycastHit hit;
        // The distance, mask and trigger settings are serialized at the end of the class. The
        // default mask of -1 covers every layer, and triggers are ignored by default.
        bool hasHit = Physics.Raycast(rayStart, rayDirection, out hit, raycastDistance, interactableLayer, triggerInteraction);
        
        if (showDebugRay)
        {
            Color rayColor = hasHit ? hitColor : this.rayColor;
            Debug.DrawRay(rayStart, rayDirection * raycastDistance, rayColor);
        }
        
        if (hasHit)
        {
            ProcessHit(hit);
        }
        else
        {
            ClearTarget();
        }
    }
    
    void ProcessHit(RaycastHit hit)
    {
        // The lookup checks the hit collider and then its parents, so child colliders of a
        // compound object still resolve to the object.
        InteractebleObject interactebleObject = hit.collider.GetComponent<InteractebleObject>();
        
        if (interactebleObject == null)
        {
            interactebleObject = hit.collider.GetComponentInParent<InteractebleObject>();
        }

        // An object with IsInteractable off counts as no target, which also drops any outline
        // already shown.
        if (interactebleObject && !interactebleObject.IsInteractable)
        {
            interactebleObject = null;
        }
        
        // Enter and exit fire only when the target changes, so looking steadily at one object
        // raises OnTargetFound once.
        if (interactebleObject != currentTarget)
        {
            if (currentTarget != null)
            {
                OnTargetExit(currentTarget);
            }
            
            currentTarget = interactebleObject;
            
            if (currentTarget != null)
            {
                OnTargetEnter(currentTarget);
            }
        }
    }
    
    void ClearTarget()
    {
        if (currentTarget != null)
        {
            OnTargetExit(currentTarget);
            currentTarget = null;
        }
    }
    
    void OnTargetEnter(InteractebleObject target)
    {
        if (!target.IsInteractable)
        {
            return;
        }
        
        // previousTarget tracks the outlined target and is reset on exit, so GetPreviousTarget
        // returns null whenever nothing is targeted.
        previousTarget = target;
        target.EnableOutline();
        OnTargetFound?.Invoke(target);
    }
    
    void OnTargetExit(InteractebleObject target)
    {
        target.DisableOutline();
        OnTargetLost?.Invoke(target);
        
        previousTarget = null;
    }
    
    public void SetRaycastDistance(float distance)
    {
        // Values below 0.1 are raised to 0.1, so zero or negative input still leaves a short ray.
        raycastDistance = Mathf.Max(0.1f, distance);
    }
    
    public InteractebleObject GetCurrentTarget()
    {
        return currentTarget;
    }
    
    public InteractebleObject GetPreviousTarget()
    {
        return previousTarget;
    }
    
    public bool IsLookingAtInteractiveObject()
    {
        return currentTarget != null;
    }
    
    public bool IsLookingAt(InteractebleObject target)
    {
        return currentTarget == target;
    }
    
    public void ForceClearTarget()
    {
        ClearTarget();
    }

    public void SetInteractableLayer(LayerMask newLayer)
    {
        interactableLayer = newLayer;
    }

    public float GetRaycastDistance()
    {
        return raycastDistance;
    }
    
    public Transform GetRayOrigin()
    {
        return rayOrigin;
    }
    
    private void OnDisable()
    {
        if (currentTarget != null)
        {
            OnTargetExit(currentTarget);
            currentTarget = null;
        }
    }
    
    private void OnDestroy()
    {
        // Only the outline and the event are handled here; currentTarget is not reset.
        if (currentTarget != null)
        {
            OnTargetExit(currentTarget);
        }
    }
    
    [Header("Настройки Raycast")]
    [SerializeField] private float raycastDistance = 2f;
    [SerializeField] private LayerMask interactableLayer = -1; 
    [SerializeField] private QueryTriggerInteraction triggerInteraction = QueryTriggerInteraction.Ignore;
    
    [Header("Визуализация")]
    [SerializeField] private bool showDebugRay = true;
    [SerializeField] private Color rayColor = Color.green;
    [SerializeField] private Color hitColor = Color.red;
}
