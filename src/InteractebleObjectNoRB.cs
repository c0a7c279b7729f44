/*
 * Same click and outline contract as InteractebleObject, for objects without a Rigidbody: it has
 * no rb and does not derive from InteractebleObject, so PlayerHands.AddObject cannot take it.
 */
using UnityEngine;

public abstract class InteractebleObjectNoRB : MonoBehaviour
{
    public InteractebleObjectType   Type;
    public bool                     IsInteractable = true;
    public bool                     InHand;

    [SerializeField] private MeshRenderer       _renderer;
    [SerializeField] protected SkinnedMeshRenderer _skinnedRenderer;

    public abstract void Click();
    
    protected virtual void Awake()
    {
        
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
        uint mask = 1u << (layerIndex - 1); // Layer 5 == bit 4 == 0001 0000

        if (_renderer != null)
        {
            // Or-ing adds the PlayerLook bit without touching other layers; setting it twice
            // changes nothing.
            _renderer.renderingLayerMask |= mask;
        }
        else
        {
            // When no MeshRenderer is assigned, the skinned renderer takes the bit instead, so one
            // of the two has to be set.
            _skinnedRenderer.renderingLayerMask |= mask;
        }
    }

    public void RemoveRenderingLayer(int layerIndex)
    {
        uint mask = 1u << (layerIndex - 1); // Layer 5 == bit 4 == 0001 0000

        if (_renderer != null)
        {
            _renderer.renderingLayerMask &= ~mask;
        }
        else
        {
            _skinnedRenderer.renderingLayerMask &= ~mask;
        }
    }
}
