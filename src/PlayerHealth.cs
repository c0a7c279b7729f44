/*
 * Tracks the player's health as a reactive value that regenerates every frame. Once health reaches
 * zero, it runs a one-time defeat sequence that dims the HUD and then quits the application.
 */
using System;
using System.Collections;
using UniRx;
using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    [SerializeField] private float initialHealth = 100f;
    [SerializeField] private float regenSpeed = 1f;

    public ReactiveState<float> Health;
    
    [SerializeField] private HUD hud;

    private bool isDead;

    private void Awake()
    {
        // AddTo(this) ties the reactive value's disposal to this component's GameObject.
        Health = new ReactiveState<float>(initialHealth).AddTo(this);
    }

    private void Update()
    {
        // The zero check runs before regeneration, so health that ApplyDamage has clamped to 0
        // never climbs back.
        if (Health.Value <= 0f)
        {
            Defeat();
        }
        else
        {
            // Example: at regenSpeed 1 and 60 fps, health rises by about 0.0167 per frame. The cap
            // is a fixed 100, whatever initialHealth is.
            Health.Value = Math.Min(Health.Value + Time.deltaTime * regenSpeed, 100f);
        }
    }

    private void Defeat()
    {
        // Update calls Defeat on every frame while health is zero, so this flag keeps the death
        // coroutine from starting more than once.
        if (isDead)
        {
            return;
        }

        isDead = true;
        
        Debug.Log("Defeat!");
        
        StartCoroutine(DeathScreen());
    }
    
    private IEnumerator DeathScreen()
    {
        HUD activeHud = hud;
        
        // When G.ui is present, its game HUD replaces the serialized one.
        if (G.ui)
        {
            activeHud = G.ui.game.hud;
        }
        
        yield return activeHud.DimScreen("Жизнь субьекта X315 закончена");
        
        yield return new WaitForSeconds(0.5f);
        Application.Quit();
    }

    public void ApplyDamage(float damage)
    {
        Health.Value = Math.Max(Health.Value - damage, 0);
    }
}
