/*
 * Turns its ToggleTrigger on once every listed BatteryPoint holds a battery, rechecking whenever
 * any point raises OnChangeEnabled. If a point is empty and isMoveBack is set, it turns the
 * trigger off; with isMoveBack cleared the trigger stays on once on.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ToggleTrigger))]
public class MechanismWithBatteries : MonoBehaviour
{
    [SerializeField] private bool isMoveBack = true;
    [SerializeField] private List<BatteryPoint> _points;
    private ToggleTrigger toggleTrigger;

    private void Awake()
    {
        toggleTrigger = GetComponent<ToggleTrigger>();
    }

    private void Start()
    {
        foreach (var point in _points)
        {
            point.OnChangeEnabled += CheckActivated;
        }
    }

    private void CheckActivated()
    {
        // With three points and two seated, the one empty point makes this false.
        bool isAllActive = true;
        
        foreach (var point in _points)
        {
            if (!point.IsEnabled)
            {
                isAllActive = false;
            }
        }

        if (!isAllActive)
        {
            if (isMoveBack)
            {
                DisableMechanism();
            }
        }
        else
        {
            EnableMechanism();
        }
    }

    private void OnDestroy()
    {
        foreach (var point in _points)
        {
            // Unsubscribing keeps points from calling into a destroyed mechanism.
            point.OnChangeEnabled -= CheckActivated;
        }
    }

    private void EnableMechanism()
    {
        toggleTrigger.IsOn.Value = true;
    }

    private void DisableMechanism()
    {
        toggleTrigger.IsOn.Value = false;
    }
}
