// The engine's part of a run: loads the first scene, runs the frames and turns typed commands
// into input, UI clicks and slider drags (see README for the commands).
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Start must run once before any Execute; both act on EngineHost's static state, so the loaded
/// scene, held keys, axes and quit flag carry over from one command to the next.
/// </summary>
public static class Host
{
    public static void Start()
    {
        // Makes the numbers that Show interpolates, and any culture-dependent parsing or printing
        // the game does, use a dot for decimals on every machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        EngineHost.Reset();
        Scenes.Register();
        SceneManager.LoadScene("Boot");
        // The Boot scene, then the Game scene that Main.Start asks for.
        EngineHost.RunFrame();
        // A scene requested with LoadScene only loads at the start of the next frame, so each of
        // these two frames loads one scene.
        EngineHost.RunFrame();
    }

    public static void Execute(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length < 2 || Application.quitRequested)
        {
            return;
        }
        string name = string.Join(" ", words.Skip(1));
        // For "slide MusicSlider 0.5", name is "MusicSlider 0.5", head is "MusicSlider" and value
        // is 0.5; a last word that is not a number gives value 0.
        string head = string.Join(" ", words.Skip(1).SkipLast(1));
        float value = float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0f;
        switch (words[0])
        {
            case "down":
            case "up":
                // The key must be spelled exactly as a KeyCode member, or Enum.Parse throws.
                Input.SetKey(Enum.Parse<KeyCode>(name), words[0] == "down");
                break;
            case "axis":
                Input.SetAxis(head, value);
                break;
            case "click":
                // Only an active object is found; a missing object, or one without a Button, does
                // nothing.
                Find(name, true)?.GetComponent<Button>()?.onClick.Invoke();
                break;
            case "slide":
                var slider = Find(head, true)?.GetComponent<Slider>();
                if (slider != null)
                {
                    slider.value = value;
                }
                break;
            case "wait":
                // Runs round(value / 0.02) frames but at least one: "wait 0.1" runs 5 frames,
                // "wait 0" runs 1.
                for (int i = 0; i == 0 || i < Math.Round(value / EngineHost.FrameTime); i++)
                {
                    EngineHost.RunFrame();
                    if (Application.quitRequested)
                    {
                        Console.WriteLine("Application quit");
                        return;
                    }
                }
                break;
            case "focus":
                // Any word other than "on" counts as losing focus.
                EngineHost.SetFocus(name == "on");
                break;
            case "show":
                Show(name);
                break;
        }
    }

    /// <summary>
    /// Names can repeat; the first match in creation order wins.
    /// </summary>
    private static GameObject Find(string name, bool activeOnly) =>
        EngineHost.All.FirstOrDefault(go => go.name == name && (!activeOnly || go.activeInHierarchy));

    private static void Show(string name)
    {
        // Unlike the commands, Show also finds inactive objects.
        var go = Find(name, false);
        if (go == null)
        {
            Console.WriteLine($"{name} not found");
            return;
        }
        var line = $"{name} active={go.activeInHierarchy} pos={go.transform.position} rot={go.transform.eulerAngles}";
        if (go.TryGetComponent(out TextMeshProUGUI text))
        {
            line += $" text=\"{text.text}\"";
        }
        if (go.TryGetComponent(out Slider slider))
        {
            line += $" value={slider.value:F2}";
        }
        if (go.TryGetComponent(out Image image))
        {
            line += $" alpha={image.color.a:F2}";
        }
        Console.WriteLine(line);
    }
}
