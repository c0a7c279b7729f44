/*
 * Settings panel with music and SFX sliders and a back button. Each slider change sets the named
 * mixer volume through G.audio and stores the value in G.data. On enable the sliders are filled
 * from G.data before their listeners are attached, so loading them does not call back into the
 * mixer and save path.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanel : UIPanel
{
    [Header("Buttons")]
    [SerializeField] private Button _backButton;

    [Header("Audio Sliders")]
    [SerializeField] private Slider _musicSlider;
    [SerializeField] private Slider _sfxSlider;
    
    private void OnEnable()
    {
        LoadVolumeSliders();
        _musicSlider.onValueChanged.AddListener(ChangeMusicAudio);
        _sfxSlider.onValueChanged.AddListener(ChangeSFXAudio);
        _backButton.onClick.AddListener(ClickBackButton);
    }

    private void OnDisable()
    {
        _musicSlider.onValueChanged.RemoveListener(ChangeMusicAudio);
        _sfxSlider.onValueChanged.RemoveListener(ChangeSFXAudio);
        _backButton.onClick.RemoveListener(ClickBackButton);
    }

    private void ClickBackButton()
    {
        G.audio.PlaySFX("ButtonClick");
        // Hiding runs OnDisable, which detaches the slider and button listeners until the panel is
        // enabled again.
        Hide();
    }

    private void ChangeMusicAudio(float value)
    {
        G.audio.SetMixerVolume("Music", value);
        // The Data setter also writes the save file.
        G.data.musicValueNormalize = value;
    }

    private void ChangeSFXAudio(float value)
    {
        G.audio.SetMixerVolume("SFX", value);
        G.data.sfxValueNormalize = value;
    }

    public void LoadVolumeSliders()
    {
        _musicSlider.value = G.data.musicValueNormalize;
        _sfxSlider.value = G.data.sfxValueNormalize;
    }
}
