/*
 * A one-shot trigger that moves the player on to nextAge. On contact it dims the HUD with a
 * caption chosen by nextAge. For OldMan it then quits the application; otherwise it teleports the
 * player to teleportPos, applies the new age and reveals the screen again.
 */
using System.Collections;
using UnityEngine;

public class TeleportToNextLevel : MonoBehaviour
{
    [SerializeField] private PlayerRigidbodyController.Age nextAge = PlayerRigidbodyController.Age.Kid;
    [SerializeField] private string displayText = "5 years later...";
    
    [SerializeField] private GameObject teleportPos;
    [SerializeField] private HUD hud;
    
    private bool isTriggerEnabled = true;

    private void Awake()
    {
        // teleportPos is used only for its transform and is hidden at start.
        teleportPos.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (isTriggerEnabled && other.gameObject.TryGetComponent(out PlayerRigidbodyController player))
        {
            // The trigger is disabled before the coroutine starts, so contacts during the
            // transition do nothing.
            isTriggerEnabled = false;
            StartCoroutine(TransitionScreen(player));
        }
    }

    private IEnumerator TransitionScreen(PlayerRigidbodyController player)
    {
        HUD activeHud = hud;
        
        if (G.ui)
        {
            activeHud = G.ui.game.hud;
        }

        // The caption stays empty when nextAge is Baby.
        string text = "";
        if (nextAge == PlayerRigidbodyController.Age.Kid)
        {
            text = "спустя 8 лет друзей не выбирают";
        }
        if (nextAge == PlayerRigidbodyController.Age.Adult)
        {
            text = "спустя 20 лет в зеленых оттенках";
        }
        if (nextAge == PlayerRigidbodyController.Age.OldMan)
        {
            text = "еще одна безымянная жизнь";
        }
        
        yield return activeHud.DimScreen(text);
        
        if (nextAge == PlayerRigidbodyController.Age.OldMan)
        {
            yield return new WaitForSeconds(0.5f);
            Application.Quit();
        }
        else
        {
            // The teleport completes before SetAge, so the new capsule is applied at the
            // destination while the screen is still dimmed.
            yield return player.TeleportTo(teleportPos.transform);
            player.SetAge(nextAge);
            yield return activeHud.RevealScreen();
        }
    }
}
