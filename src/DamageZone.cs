/*
 * Hurts the player standing in the trigger: while the zone is active, a coroutine applies
 * damagePerTick every damageInterval seconds. A linked ToggleTrigger works inversely, with on
 * deactivating the zone and off activating it, and objectIfDamageEnabled is shown only while the
 * zone is active. The starting state is the inverse of the trigger when one is set, else
 * initialIsActive.
 */
using System.Collections;
using UnityEngine;
using UniRx;

public class DamageZone : MonoBehaviour
{
    [SerializeField] private ToggleTrigger toggleTrigger;
    [SerializeField] private GameObject objectIfDamageEnabled;
    [SerializeField] private bool initialIsActive = true;
    [SerializeField] private float damageInterval = 0.5f;
    [SerializeField] private float damagePerTick = 75;

    private GameObject playerObject = null;
    private Coroutine damageCoroutine;

    private bool isPlayerInside => playerObject != null;
    private bool isActive;

    private void Awake()
    {
        if (!toggleTrigger)
        {
            Debug.Log($"Toggle trigger is missing for DamageZone {this}");
            return;
        }
    }

    private void Start()
    {
        isActive = initialIsActive;

        if (toggleTrigger)
        {
            toggleTrigger.IsOn.Subscribe((isOn) =>
            {
                if (isOn)
                {
                    Deactivate();
                }
                else
                {
                    Activate();
                }
            }).AddTo(this);
            
            // Overrides initialIsActive so the direct call below agrees with the trigger's current
            // state.
            isActive = !toggleTrigger.IsOn.Value;
        }
        
        if (isActive)
        {
            Activate(true);
        }
        else
        {
            Deactivate(true);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.TryGetComponent<PlayerRigidbodyController>(out var player))
        {
            // Only one player is tracked; any player collider exiting clears it.
            playerObject = player.gameObject;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.TryGetComponent<PlayerRigidbodyController>(out var player))
        {
            playerObject = null;
        }
    }

    /// <summary>
    /// The first check runs as soon as the coroutine starts, then one per interval: with the
    /// defaults of 75 and 0.5 s, standing inside costs 150 health per second.
    /// </summary>
    IEnumerator CheckDamagePlayer()
    {
        while (true)
        {
            if (isActive)
            {
                if (isPlayerInside)
                {
                    // The player object must carry a PlayerHealth component.
                    playerObject.GetComponent<PlayerHealth>().ApplyDamage(damagePerTick);
                }
            }
            yield return new WaitForSeconds(damageInterval);
        }
    }

    public void Activate(bool instant = false)
    {
        isActive = true;

        if (objectIfDamageEnabled)
        {
            objectIfDamageEnabled.SetActive(true);
        }
        
        // Start activates once through the trigger's subscription and once directly; one damage loop
        // must run, not one per call.
        if (damageCoroutine != null)
        {
            StopCoroutine(damageCoroutine);
        }
        damageCoroutine = StartCoroutine(CheckDamagePlayer());
    }

    public void Deactivate(bool instant = false)
    {
        isActive = false;
        
        // Nulling the handle marks that no damage loop is running.
        if (damageCoroutine != null)
        {
            StopCoroutine(damageCoroutine);
            damageCoroutine = null;
        }
        
        if (objectIfDamageEnabled)
        {
            objectIfDamageEnabled.SetActive(false);
        }
    }
}
