/*
 * Runs the in-game overlay: a pause button that opens the pause panel, and a black screen with a
 * caption that two coroutines fade in and out. Health and stamina sliders are bound to the
 * player's reactive stats only when isDebug is true, which its constant false never allows;
 * otherwise Start hides them.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class HUD : UIPanel
{
    private bool isDebug => false;
    [SerializeField] private Button _pauseButton;
    [SerializeField] private TextMeshProUGUI _blackScreenText;
    [SerializeField] private Image _blackScreenImage;

    [SerializeField] private float fadeDuration = 2f;
    [SerializeField] private float textShowDuration = 1.5f;
    [SerializeField] private float textFadeDuration = 1f;

    [SerializeField] private Slider healthBar;
    [SerializeField] private Slider staminaBar;

    [SerializeField] private GameObject player;
    
    private void Start()
    {
        if (isDebug) InitDebugStats();
        else
        {
            healthBar.gameObject.SetActive(false);
            staminaBar.gameObject.SetActive(false);
        }
        _blackScreenText.gameObject.SetActive(false);
        _blackScreenImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fades the image in over fadeDuration, then sets and fades in the caption, then holds; with
    /// defaults that is 2 + 1 + 1.5 = 4.5 seconds. Nothing runs unless a caller iterates it, such
    /// as through StartCoroutine.
    /// </summary>
    public IEnumerator DimScreen(string displayText)
    {
        _blackScreenImage.gameObject.SetActive(true);
        yield return _blackScreenImage.DOFade(1f, fadeDuration).From(0f).WaitForCompletion();
        _blackScreenText.text = displayText;
        _blackScreenText.gameObject.SetActive(true);
        yield return _blackScreenText.DOFade(1f, textFadeDuration).From(0f).WaitForCompletion();
        yield return new WaitForSeconds(textShowDuration);
    }

    /// <summary>
    /// Reverses DimScreen, caption first and then image, 1 + 2 = 3 seconds by default; both objects
    /// stay active at zero alpha afterwards.
    /// </summary>
    public IEnumerator RevealScreen()
    {
        yield return _blackScreenText.DOFade(0f, textFadeDuration).From(1f).WaitForCompletion();
        yield return _blackScreenImage.DOFade(0f, fadeDuration).From(1f).WaitForCompletion();
    }

    private void InitDebugStats()
    {
        // Stats are read on a 0 to 100 scale, so a health of 75 sets the slider to 0.75.
        player.GetComponent<PlayerHealth>().Health.Subscribe(health => healthBar.value = health / 100f);
        player.GetComponent<PlayerStamina>().Stamina.Subscribe(stamina => staminaBar.value = stamina / 100f);
    }

    private void OnEnable()
    {
        // The listener is added on enable and removed on disable, so re-enabling the HUD never
        // stacks handlers.
        _pauseButton.onClick.AddListener(ClickPauseButton);
    }

    private void OnDisable()
    {
        _pauseButton.onClick.RemoveListener(ClickPauseButton);
    }

    private void ClickPauseButton()
    {
        G.audio.PlaySFX("ButtonClick");
        G.ui.game.pausePanel.Show();
    }
}
