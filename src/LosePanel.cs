/*
 * Lose screen whose two buttons play the click sound, then load a scene by name: "Game" to replay
 * or "Menu" to go home.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LosePanel : UIPanel
{
    [SerializeField] private Button _restartButton;
    [SerializeField] private Button _homeButton;

    /// <summary>
    /// Pairing these with removals in OnDisable keeps a hidden and reshown panel from registering
    /// each handler twice.
    /// </summary>
    private void OnEnable()
    {
        _restartButton.onClick.AddListener(ClickRestartButton);
        _homeButton.onClick.AddListener(ClickHomeButton);
    }
    
    private void OnDisable()
    {
        _restartButton.onClick.RemoveListener(ClickRestartButton);
        _homeButton.onClick.RemoveListener(ClickHomeButton);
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
}
