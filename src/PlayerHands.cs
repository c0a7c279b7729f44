/*
 * Holds at most one InteractebleObject, marking it InHand and freezing its rotation, and each
 * physics step drives its velocity toward _handsObjectPoint.
 */
using DG.Tweening;
using UnityEngine;

public class PlayerHands : MonoBehaviour
{
    private float _speedObjectMove = 10;
    
    public bool IsHaveObject => _currentObject != null;
    private InteractebleObject _currentObject;

    [SerializeField] private Transform _handsObjectPoint;

    public void AddObject(InteractebleObject obj)
    {
        _currentObject = obj;
        _currentObject.InHand = true;
        _currentObject.rb.freezeRotation = true;
    }

    public void RemoveObject()
    {
        _currentObject.rb.freezeRotation = false;
        _currentObject.InHand = false;
        _currentObject = null;
    }

    private void FixedUpdate()
    {
        if (IsHaveObject)
        {
            // Speed scales with distance: 0.5 units away gives 5 units per second, easing off as
            // it closes in.
            _currentObject.rb.linearVelocity = (_handsObjectPoint.position - _currentObject.transform.position) * _speedObjectMove;
        }
    }
}
