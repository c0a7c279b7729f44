// The scenes, built in code as Unity would load them from scene files: each object with its
// components and their serialized fields set.
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class Scenes
{
    public static readonly AudioMixer Mixer = new AudioMixer { name = "Mixer" };

    public static void Register()
    {
        EngineHost.RegisterScene("Boot", Boot);
        EngineHost.RegisterScene("Menu", Menu);
        EngineHost.RegisterScene("Game", Game);
    }

    private static void Boot()
    {
        var main = Obj("Main");
        var audio = Add<AudioSystem>(main,
            ("_audioMixer", Mixer),
            ("_sfxSource", main.AddComponent<AudioSource>()),
            ("_clips", new List<AudioClip> { new AudioClip("ButtonClick") }));
        Add<Main>(main,
            ("_uiSystem", main.AddComponent<UISystem>()),
            ("_audioSystem", audio),
            ("_saveSystem", main.AddComponent<JSONSaveSystem>()));
    }

    private static void Menu()
    {
        var root = Obj("MenuBootstrap");
        var menuPanel = Obj("MenuPanel", root);
        Add<MenuPanel>(menuPanel,
            ("_startButton", Button("StartButton", menuPanel)),
            ("_settingButton", Button("SettingsButton", menuPanel)));
        var settingsPanel = Obj("SettingsPanel", root);
        Add<SettingsPanel>(settingsPanel,
            ("_backButton", Button("BackButton", settingsPanel)),
            ("_musicSlider", Obj("MusicSlider", settingsPanel).AddComponent<Slider>()),
            ("_sfxSlider", Obj("SFXSlider", settingsPanel).AddComponent<Slider>()));
        var ui = Add<MenuUI>(root, ("menuPanel", menuPanel.GetComponent<MenuPanel>()), ("settingsPanel", settingsPanel.GetComponent<SettingsPanel>()));
        Add<MenuBootstrap>(root, ("_menuUI", ui));
    }

    private static void Game()
    {
        var root = Obj("GameBootstrap");
        var hud = Obj("HUD", root);
        Add<HUD>(hud,
            ("_pauseButton", Button("PauseButton", hud)),
            ("_blackScreenImage", Obj("BlackScreenImage", hud).AddComponent<Image>()),
            ("_blackScreenText", Obj("BlackScreenText", hud).AddComponent<TextMeshProUGUI>()),
            ("healthBar", Obj("HealthBar", hud).AddComponent<Slider>()),
            ("staminaBar", Obj("StaminaBar", hud).AddComponent<Slider>()));
        var pause = Obj("PausePanel", root);
        Add<PausePanel>(pause,
            ("_restartButton", Button("PauseRestartButton", pause)),
            ("_homeButton", Button("PauseHomeButton", pause)),
            ("_resumeButton", Button("ResumeButton", pause)));
        var lose = Obj("LosePanel", root);
        Add<LosePanel>(lose, ("_restartButton", Button("LoseRestartButton", lose)), ("_homeButton", Button("LoseHomeButton", lose)));
        var win = Obj("WinPanel", root);
        Add<WinPanel>(win, ("_restartButton", Button("WinRestartButton", win)), ("_homeButton", Button("WinHomeButton", win)));
        var ui = Add<GameUI>(root,
            ("hud", hud.GetComponent<HUD>()),
            ("pausePanel", pause.GetComponent<PausePanel>()),
            ("losePanel", lose.GetComponent<LosePanel>()),
            ("winPanel", win.GetComponent<WinPanel>()));
        Add<GameBootstrap>(root, ("_gameUI", ui));
    }

    private static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    private static Button Button(string name, GameObject parent) => Obj(name, parent).AddComponent<Button>();

    /// <summary>Adds a component and sets its serialized fields (or properties) by name.</summary>
    private static T Add<T>(GameObject go, params (string name, object value)[] fields) where T : Component
    {
        var c = go.GetComponent<T>() ?? go.AddComponent<T>();
        foreach (var (name, value) in fields)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = c.GetType(); t != null; t = t.BaseType)
            {
                var field = t.GetField(name, flags | BindingFlags.DeclaredOnly);
                var property = t.GetProperty(name, flags | BindingFlags.DeclaredOnly);
                if (field != null || property != null)
                {
                    field?.SetValue(c, value);
                    property?.SetValue(c, value);
                    break;
                }
            }
        }
        return c;
    }
}
