// The scenes, built in code as Unity would load them from scene files: each object with its
// components and their serialized fields set.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Each builder runs inside EngineHost.LoadNow with Awake and OnEnable held back, so every
/// serialized field set through Add is in place before any script's Awake runs, as after a real
/// scene load.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Static, so one mixer serves every load of Boot and outlives EngineHost.Reset; volumes set on
    /// it stay between runs.
    /// </summary>
    public static readonly AudioMixer Mixer = new AudioMixer { name = "Mixer" };

    public static void Register()
    {
        // These names are the ones SceneManager.LoadScene is called with; Host loads Boot first.
        EngineHost.RegisterScene("Boot", Boot);
        EngineHost.RegisterScene("Menu", Menu);
        EngineHost.RegisterScene("Game", Game);
    }

    private static void Boot()
    {
        var main = Obj("Main");
        // The AudioSource is created here on Main itself, and PlaySFX finds clips by name, so
        // "ButtonClick" is the only sound it can play.
        var audio = Add<AudioSystem>(main,
            ("_audioMixer", Mixer),
            ("_sfxSource", main.AddComponent<AudioSource>()),
            ("_clips", new List<AudioClip> { new AudioClip("ButtonClick") }));
        // UISystem and JSONSaveSystem are added with no fields set; AudioSystem.Initialize calls
        // DontDestroyOnLoad on this object, so once it has run, Main survives later scene loads.
        Add<Main>(main,
            ("_uiSystem", main.AddComponent<UISystem>()),
            ("_audioSystem", audio),
            ("_saveSystem", main.AddComponent<JSONSaveSystem>()));
    }

    private static void Menu()
    {
        var root = Obj("MenuBootstrap");
        var menuPanel = Obj("MenuPanel", root);
        // Each Button helper adds a child object whose name is what a "click" command looks for.
        Add<MenuPanel>(menuPanel,
            ("_startButton", Button("StartButton", menuPanel)),
            ("_settingButton", Button("SettingsButton", menuPanel)));
        var settingsPanel = Obj("SettingsPanel", root);
        Add<SettingsPanel>(settingsPanel,
            ("_backButton", Button("BackButton", settingsPanel)),
            ("_musicSlider", Obj("MusicSlider", settingsPanel).AddComponent<Slider>()),
            ("_sfxSlider", Obj("SFXSlider", settingsPanel).AddComponent<Slider>()));
        // MenuUI's fields have no underscore; Add matches names exactly, so a misspelled name is
        // skipped without error.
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
        // The player and its zones get the same HUD component that GameUI holds.
        Player(hud.GetComponent<HUD>());
    }

    /// <summary>
    /// Only the floor is put on this layer; the controller's groundLayers mask is 1 &lt;&lt; 8 =
    /// 256.
    /// </summary>
    private const int GroundLayer = 8;

    /// <summary>The player at the spawn, facing +z, with the floor, a low ceiling, the bear and the age zones ahead.</summary>
    private static void Player(HUD hud)
    {
        // Centered at y -0.5 with height 1, the floor's top face is at y 0.
        Box("Floor", null, new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200)).gameObject.layer = GroundLayer;
        // Spans y 0.75 to 0.95 over x -5 to -3 and z -1 to 1, beside the spawn and not on the
        // ground layer.
        Box("LowCeiling", null, new Vector3(-4, 0.85f, 0), new Vector3(2, 0.2f, 2));

        var player = Obj("Player");
        var camera = Obj("PlayerCamera", player);
        camera.AddComponent<Camera>();
        var hands = Add<PlayerHands>(player, ("_handsObjectPoint", Obj("HandPoint", camera, 0, 0, 1.2f).transform));
        Add<RaycastDetector>(camera, ("_playerHands", hands), ("rayOrigin", camera.transform));
        Add<PlayerHealth>(player, ("hud", hud));
        // Any AgeMovement field not listed keeps its default, and the adult uses the defaults for
        // all of them.
        Add<PlayerRigidbodyController>(player,
            ("playerCamera", camera.GetComponent<Camera>()),
            ("groundLayers", (LayerMask)(1 << GroundLayer)),
            ("_bearPosition", Obj("BearPosition", player, 0.4f, 0.6f, 0.3f).transform),
            ("babyMovement", new AgeMovement { mass = 5, canRun = false, collisionRadius = 0.3f, walkSpeed = 2, runSpeed = 2, crouchSpeed = 1, standHeight = 1, crouchHeight = 0.5f, cameraStandOffset = 0.2f, cameraCrouchOffset = 0.1f }),
            ("kidMovement", new AgeMovement { mass = 8, collisionRadius = 0.4f, walkSpeed = 4, runSpeed = 7, crouchSpeed = 2, standHeight = 1.5f, crouchHeight = 0.8f, cameraStandOffset = 0.3f }),
            ("adultMovement", new AgeMovement()),
            ("oldManMovement", new AgeMovement { mass = 9, walkSpeed = 3, runSpeed = 4, crouchSpeed = 1.5f, standHeight = 1.8f, cameraStandOffset = 0.4f }));

        var bear = Obj("Bear", null, 0, 0.5f, 3);
        Add<Bear>(bear, ("audioSource", bear.AddComponent<AudioSource>()));
        // With on set to the bear object, the collider goes on Bear itself, so the name and
        // position given here are not used.
        Box("Bear", bear, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), true, bear);
        // A trigger spanning x -2 to 2, y 0 to 2 and z 5 to 7, just past the bear at z 3.
        Add<BearAudioTrigger>(Box("BearAudioZone", null, new Vector3(0, 1, 6), new Vector3(4, 2, 2), true).gameObject, ("audioClip", new AudioClip("BearLine")));
        Obj("DisableLight", null, 0, 3, 0).AddComponent<Light>().gameObject.AddComponent<DisableLight>();

        // Zone names come from the enum's ToString, giving KidZone at z 10, AdultZone at 40 and
        // OldManZone at 70; each target is 20 further on, at 30, 60 and 90.
        foreach (var (age, z) in new[] { (PlayerRigidbodyController.Age.Kid, 10), (PlayerRigidbodyController.Age.Adult, 40), (PlayerRigidbodyController.Age.OldMan, 70) })
        {
            Add<TeleportToNextLevel>(Box(age + "Zone", null, new Vector3(0, 1, z), new Vector3(4, 2, 1), true).gameObject,
                ("nextAge", age), ("teleportPos", Obj(age + "Target", null, 0, 0, z + 20)), ("hud", hud));
        }
        // Add reuses the HUD already on this object and only sets its player field, which needs
        // the player built above.
        Add<HUD>(hud.gameObject, ("player", player));
        Mechanisms();
    }

    /// <summary>One of each mechanism: the interactables stand at the camera's height along z = -3, what they drive behind them.</summary>
    private static void Mechanisms()
    {
        var lever = Lever("Lever", 0, false);
        var door = Obj("Door", null, 0, 0, -6);
        // The door sits 3 units behind the row of interactables, at z -6, with its moving panel 1
        // unit up.
        Add<Door>(door, ("_doorMoveObject", Obj("DoorPanel", door, 0, 1, 0).transform), ("toggleTrigger", lever));

        var ventil = Interactable<Ventil>("Ventil", 3, InteractebleObjectType.Clickable, ("isMoveBack", true));
        var lift = Obj("Lift", null, 3, 0, -6);
        Add<Podemnic>(lift, ("_podemnicMoveObject", Obj("LiftPlatform", lift).transform), ("toggleTrigger", ventil.GetComponent<ToggleTrigger>()));

        Interactable<Battery>("Battery1", 6, InteractebleObjectType.PickUpable);
        Interactable<Battery>("Battery2", 7, InteractebleObjectType.PickUpable);
        var sockets = new List<BatteryPoint>();
        foreach (var (name, x) in new[] { ("Socket1", 9), ("Socket2", 10) })
        {
            // Two trigger sockets at x 9 and 10, past the two batteries at x 6 and 7.
            sockets.Add(Box(name, null, new Vector3(x, 0.8f, -3), new Vector3(0.6f, 0.6f, 0.6f), true).gameObject.AddComponent<BatteryPoint>());
        }
        // The mechanism sits between its sockets at x 9.5 and gets both of them in the order
        // listed.
        var mechanism = Add<MechanismWithBatteries>(Obj("BatteryMechanism", null, 9.5f, 0, -4), ("_points", sockets));
        var wall = Obj("Wall", null, 9.5f, 0, -6);
        Add<FallingScreenWall>(wall, ("_moveObject", Obj("WallScreen", wall).transform), ("toggleTrigger", mechanism.GetComponent<ToggleTrigger>()));

        // A trigger plate from y 0 to 0.5, 1.5 units square, centered at x 13.
        var plate = Box("Plate", null, new Vector3(13, 0.25f, -3), new Vector3(1.5f, 0.5f, 1.5f), true).gameObject;
        var plateLight = Obj("PlateLight", plate, 0, 1, 0).AddComponent<Light>();
        plateLight.intensity = 0.2f;
        Add<WorldMassButton>(plate, ("_buttonMoveObject", Obj("PlateTop", plate).transform), ("isMoveBack", true), ("plateLight", plateLight));
        var returnLever = Lever("ReturnLever", 15, true);
        var twoTriggerDoor = Obj("TwoTriggerDoor", null, 14, 0, -6);
        // The two-trigger door and the two-trigger wall listen to the same pair: the plate and the
        // return lever.
        Add<DoorTwoTriggers>(twoTriggerDoor, ("_doorMoveObject", Obj("TwoTriggerDoorPanel", twoTriggerDoor, 0, 1, 0).transform),
            ("toggleTrigger", plate.GetComponent<ToggleTrigger>()), ("toggleTrigger2", returnLever));
        var twoTriggerWall = Obj("TwoTriggerWall", null, 14, 0, -8);
        Add<FallingScreenWallTwoTriggers>(twoTriggerWall, ("_moveObject", Obj("TwoTriggerWallScreen", twoTriggerWall).transform),
            ("toggleTrigger", plate.GetComponent<ToggleTrigger>()), ("toggleTrigger2", returnLever));

        var damageLever = Lever("DamageLever", -6, false);
        var zone = Box("DamageZone", null, new Vector3(-9, 1, -3), new Vector3(2, 2, 2), true).gameObject;
        // The damage lever at x -6 switches the zone at x -9, a trigger spanning x -10 to -8.
        Add<DamageZone>(zone, ("toggleTrigger", damageLever), ("objectIfDamageEnabled", Obj("DamageEffect", zone)));

        Interactable<Cat>("Cat", -2, InteractebleObjectType.PickUpable);
    }

    private static ToggleTrigger Lever(string name, float x, bool moveBack)
    {
        var lever = Interactable<Lever>(name, x, InteractebleObjectType.Clickable, ("isMoveBack", moveBack));
        // Interactable already added the Lever component, so this call reuses it and only sets the
        // handle, which must be a child of the lever's object.
        Add<Lever>(lever.gameObject, ("moveLeverObject", Obj(name + "Handle", lever.gameObject).transform));
        return lever.GetComponent<ToggleTrigger>();
    }

    /// <summary>An interactable at (x, 0.8, -3) with its collider and renderer (the cat's is skinned).</summary>
    private static T Interactable<T>(string name, float x, InteractebleObjectType type, params (string, object)[] fields) where T : InteractebleObject
    {
        var go = Box(name, null, new Vector3(x, 0.8f, -3), new Vector3(0.4f, 0.4f, 0.4f)).gameObject;
        // The object cast gives both branches the tuple type (string, object), so the cat gets a
        // SkinnedMeshRenderer in _skinnedRenderer and every other type a MeshRenderer in
        // _renderer.
        var renderer = typeof(T) == typeof(Cat) ? ("_skinnedRenderer", (object)go.AddComponent<SkinnedMeshRenderer>()) : ("_renderer", go.AddComponent<MeshRenderer>());
        // Caller fields are set first and Type and the renderer after, so those two win over a
        // caller's entry of the same name.
        return Add<T>(go, fields.Append(("Type", type)).Append(renderer).ToArray());
    }

    /// <summary>A box collider on a new object, or on the given one.</summary>
    private static BoxCollider Box(string name, GameObject parent, Vector3 position, Vector3 size, bool trigger = false, GameObject on = null)
    {
        // When on is given, name, parent and position are not used.
        var go = on ?? Obj(name, parent, position.x, position.y, position.z);
        return Add<BoxCollider>(go, ("size", size), ("isTrigger", trigger));
    }

    private static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        // Set after parenting, so x, y and z are relative to the parent, or world coordinates for
        // a root object.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    private static Button Button(string name, GameObject parent) => Obj(name, parent).AddComponent<Button>();

    /// <summary>Adds a component and sets its serialized fields (or properties) by name.</summary>
    private static T Add<T>(GameObject go, params (string name, object value)[] fields) where T : Component
    {
        // Reuses a component of type T already on the object, so calling Add twice on one object
        // configures a single component.
        var c = go.GetComponent<T>() ?? go.AddComponent<T>();
        foreach (var (name, value) in fields)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // Walks from the concrete type up through its base classes, because a private field
            // declared in a base class is not found on the derived type; the nearest declaration
            // wins.
            for (var t = c.GetType(); t != null; t = t.BaseType)
            {
                var field = t.GetField(name, flags | BindingFlags.DeclaredOnly);
                var property = t.GetProperty(name, flags | BindingFlags.DeclaredOnly);
                // A name found on no type is skipped without error, while a value of the wrong
                // type makes SetValue throw.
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
