/*
 * Registers as G.ui.menu, showing the menu and hiding settings.
 */
using UnityEngine;

public class MenuUI : MonoBehaviour
{
    public UIPanel menuPanel;
    public UIPanel settingsPanel;

    public void Initialize()
    {
        G.ui.menu = this;
        menuPanel.Show();
        settingsPanel.Hide();
    }
}
