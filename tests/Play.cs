using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>Starts the example as the README does and types commands into it, keeping what it prints.</summary>
public static class Play
{
    public static string SaveFolder;

    public static string SavePath => Path.Combine(SaveFolder, "savegame.json");

    /// <summary>A new start; the save folder is fresh unless keepSave.</summary>
    public static string Start(bool keepSave = false, string saveJson = null)
    {
        if (!keepSave)
        {
            SaveFolder = Directory.CreateTempSubdirectory().FullName;
        }
        if (saveJson != null)
        {
            File.WriteAllText(SavePath, saveJson);
        }
        Application.persistentDataPath = SaveFolder;
        return Capture(Host.Start);
    }

    public static string Run(params string[] lines) => Capture(() => lines.ToList().ForEach(Host.Execute));

    public static string Show(string name) => Run("show " + name).Trim();

    public static bool Active(string name) => Show(name).Contains("active=True");

    public static GameObject Find(string name) => EngineHost.All.First(go => go.name == name);

    public static T Get<T>(string name) => Find(name).GetComponent<T>();

    /// <summary>The player's speed across the floor.</summary>
    public static float Speed()
    {
        var v = Get<Rigidbody>("Player").linearVelocity;
        return new Vector3(v.x, 0, v.z).magnitude;
    }

    /// <summary>A new start with the player turned to face the mechanisms along z = -3.</summary>
    public static void StartFacingMechanisms()
    {
        Start();
        Run("axis Mouse X 90", "wait 0", "axis Mouse X 0");
    }

    /// <summary>Stands in front of the mechanism at x and lets a frame look at it.</summary>
    public static void StandAt(float x, float z = -1.5f)
    {
        MovePlayer(x, z);
        Run("wait 0");
    }

    public static string Click() => Run("down Mouse0", "wait 0", "up Mouse0", "wait 0");

    public static bool Outlined(string name) =>
        ((Get<MeshRenderer>(name)?.renderingLayerMask ?? Get<SkinnedMeshRenderer>(name).renderingLayerMask) & (1u << ((int)CustomRenderingLayers.PlayerLook - 1))) != 0;

    public static float Y(string name) => Find(name).transform.position.y;

    public static float Pitch(string name) => Find(name).transform.localEulerAngles.x;

    public static void MovePlayer(float x, float z) => Find("Player").transform.position = new Vector3(x, 0, z);

    public static float Mixer(string name) => Scenes.Mixer.GetFloat(name, out var v) ? v : float.NaN;

    private static string Capture(Action action)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
