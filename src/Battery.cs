/*
 * A battery that, when seated in a socket, asks that socket to release it on click; otherwise a
 * click does nothing.
 */
using UnityEngine;

public class Battery : InteractebleObject
{
    [HideInInspector] public bool IsActiveted = false;

    [HideInInspector] public BatteryPoint batteryPoint;

    public override void Click()
    {
        if (!IsActiveted)
        {
            return;
        }

        batteryPoint.SetDisableBattery();
    }
}
