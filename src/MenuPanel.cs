/*
 * Main menu buttons: start plays the click sound and loads the "Game" scene, and settings opens
 * the panel reached through G.ui.menu, which MenuUI.Initialize sets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuPanel : UIPanel
{
    [SerializeField] private Button _startButton;
    [SerializeField] private Button _settingButton;

    /// <summary>
    /// Adding here and removing in OnDisable leaves one handler per button however often the panel
    /// is toggled.
    /// </summary>
    private void OnEnable()
    {
        _startButton.onClick.AddListener(ClickStartButton);
        _settingButton.onClick.AddListener(ClickSettingsButton);
    }

    private void OnDisable()
    {
        _startButton.onClick.RemoveListener(ClickStartButton);
        _settingButton.onClick.RemoveListener(ClickSettingsButton);
    }

    private void ClickStartButton()
    {
        G.audio.PlaySFX("ButtonClick");
        SceneManager.LoadScene("Game");
    }

    private void ClickSettingsButton()
    {
        G.audio.PlaySFX("ButtonClick");
        G.ui.menu.settingsPanel.Show();
    }
}
