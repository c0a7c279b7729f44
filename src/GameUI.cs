/*
 * Registers as G.ui.game and shows only the HUD; G.ui must already be set by UISystem.Initialize.
 */
using UnityEngine;

public class GameUI : MonoBehaviour
{
    public HUD hud;
    public UIPanel pausePanel;
    public UIPanel losePanel;
    public UIPanel winPanel;
    
    public void Initialize()
    {
        G.ui.game = this;
        hud.Show();
        pausePanel.Hide();
        losePanel.Hide();
        winPanel.Hide();
    }
}
