/*
 * Pause overlay with restart, home and resume. Restart and home play the click sound and load the
 * "Game" or "Menu" scene; resume only hides this panel and changes nothing else.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PausePanel : UIPanel
{
    [SerializeField] private Button _restartButton;
    [SerializeField] private Button _homeButton;
    [SerializeField] private Button _resumeButton;

    private void OnEnable()
    {
        _restartButton.onClick.AddListener(ClickRestartButton);
        _homeButton.onClick.AddListener(ClickHomeButton);
        _resumeButton.onClick.AddListener(ClickResumeButton);
    }
    
    private void OnDisable()
    {
        _restartButton.onClick.RemoveListener(ClickRestartButton);
        _homeButton.onClick.RemoveListener(ClickHomeButton);
        _resumeButton.onClick.RemoveListener(ClickResumeButton);
    }

    private void ClickRestartButton()
    {
        G.audio.PlaySFX("ButtonClick");
        SceneManager.LoadScene("Game");
    }

    private void ClickHomeButton()
    {
        G.audio.PlaySFX("ButtonClick");
        SceneManager.LoadScene("Menu");
    }

    private void ClickResumeButton()
    {
        G.audio.PlaySFX("ButtonClick");
        // Hiding deactivates the GameObject, which runs OnDisable and removes all three listeners
        // until the panel is shown again.
        this.Hide();
    }
}
