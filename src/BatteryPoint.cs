/*
 * Acts as a battery socket: a battery touching the trigger becomes the candidate, and once it is
 * no longer in hand during a stay callback it is seated, frozen and snapped to the socket's
 * position with a fixed rotation. Seating and release both raise OnChangeEnabled only after the
 * state has changed, so listeners that read IsEnabled see the new value. At most one battery is
 * seated at a time.
 */
using System;
using UnityEngine;

public class BatteryPoint : MonoBehaviour
{
    private Battery _currentObject;
    private Battery _enableBattery;
    public bool IsEnabled => _enableBattery != null;

    public Action OnChangeEnabled;

    void Start()
    {
        _currentObject = null;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.TryGetComponent<Battery>(out var battery))
        {
            _currentObject = battery;
        }
    }

    /// <summary>
    /// A battery is seated only once the player lets go of it while it is still inside the trigger,
    /// and only in an empty socket.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (_currentObject == null || IsEnabled)
        {
            return;
        }

        if (!_currentObject.InHand)
        {
            SetEnableBattery();
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Only the candidate's own exit clears it, so other colliders leaving do not drop it.
        if (_currentObject == null || other.gameObject != _currentObject.gameObject)
        {
            return;
        }
        
        _currentObject = null;
    }

    private void SetEnableBattery()
    {
        _enableBattery = _currentObject;
        _enableBattery.batteryPoint = this;
        _enableBattery.IsActiveted = true;
        _enableBattery.IsInteractable = true;
        _enableBattery.rb.constraints = RigidbodyConstraints.FreezeAll;
        _enableBattery.transform.rotation = Quaternion.Euler(new Vector3(90, 90, 0));
        _enableBattery.transform.position = transform.position;
        _currentObject = null;
        OnChangeEnabled?.Invoke();
    }

    public void SetDisableBattery()
    {
        // The released battery stays the candidate, so a later stay callback seats it again once
        // it is out of hand, unless it leaves the trigger first.
        _currentObject = _enableBattery;
        _enableBattery.IsActiveted = false;
        _enableBattery.batteryPoint = null;
        _enableBattery.rb.constraints = RigidbodyConstraints.None;
        _enableBattery = null;
        OnChangeEnabled?.Invoke();
    }
}
