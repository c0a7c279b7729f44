/*
 * Base for clickable, carriable objects: it caches the required Rigidbody in Awake, and shows an
 * outline by setting the PlayerLook bit in the rendering layer mask of its mesh renderer or, when
 * none is assigned, its skinned renderer. Subclasses overriding Awake must call base.Awake or rb
 * stays unset.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public abstract class InteractebleObject : MonoBehaviour
{
    public InteractebleObjectType   Type;
    public bool                     IsInteractable = true;
    public bool                     InHand;
    [HideInInspector] public Rigidbody          rb;

    [SerializeField] private MeshRenderer       _renderer;
    [SerializeField] protected SkinnedMeshRenderer _skinnedRenderer;

    public abstract void Click();
    
    protected virtual void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    void Update()
    {

    }

    public virtual void EnableOutline()
    {
        AddRenderingLayer((int)CustomRenderingLayers.PlayerLook);
    }

    public virtual void DisableOutline()
    {
        RemoveRenderingLayer((int)CustomRenderingLayers.PlayerLook);
    }

    public void AddRenderingLayer(int layerIndex)
    {
        // Indexes count from 1, so index 1 sets bit 0, the mask value 1.
        uint mask = 1u << (layerIndex - 1); // Layer 5 == bit 4 == 0001 0000

        if (_renderer != null)
        {
            _renderer.renderingLayerMask |= mask;
        }
        else
        {
            _skinnedRenderer.renderingLayerMask |= mask;
        }
    }

    public void RemoveRenderingLayer(int layerIndex)
    {
        uint mask = 1u << (layerIndex - 1); // Layer 5 == bit 4 == 0001 0000

        if (_renderer != null)
        {
            // Clearing with the inverted mask leaves every other layer bit as it was.
            _renderer.renderingLayerMask &= ~mask;
        }
        else
        {
            _skinnedRenderer.renderingLayerMask &= ~mask;
        }
    }
}
