/*
 * Registers as G.ui and persists across scene loads; MenuUI and GameUI fill menu and game.
 */
using UnityEngine;

public class UISystem : MonoBehaviour
{
    [HideInInspector]public MenuUI menu;
    [HideInInspector]public GameUI game;
    public void Initialize()
    {
        DontDestroyOnLoad(gameObject);
        G.ui = this;
    }
}
