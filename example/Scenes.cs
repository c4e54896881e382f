// The two scenes, built as the engine would load them: the project's own components, the fields a
// scene sets on them, and what each button of the scene calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zennelia;

/// <summary>
/// Builds the two scenes in code: Register gives each builder to SceneManager, and a load runs it
/// once the old objects are removed. Each builder clears and refills Buttons with closures over the
/// objects it creates, and keeps in Menu, Canvas, Player and EndCam the objects Host.Show reads.
/// Child and Box make and place plain objects, and Set fills private fields through reflection. The
/// engine holds back Awake and OnEnable until a builder returns, so every reference set here is in
/// place before any component wakes.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer numbers, turned into masks by shifting: 1 &lt;&lt; 9 is 512 for walls, 1 &lt;&lt; 8 is
    /// 256 for ground.
    /// </summary>
    public const int GroundLayer = 8, WallLayer = 9;

    /// <summary>
    /// The current scene's buttons by name; each takes the words typed after it.
    /// </summary>
    public static readonly Dictionary<string, Action<string[]>> Buttons = new Dictionary<string, Action<string[]>>();

    public static GameObject Menu, Canvas, Player, EndCam;

    public static void Register()
    {
        SceneManager.Register("MainMenu", BuildMainMenu);
        SceneManager.Register("DroneRush", BuildDroneRush);
    }

    public static void BuildMainMenu()
    {
        // Cleared first so no button of the previous scene stays clickable.
        Buttons.Clear();
        Menu = new GameObject("Menu");
        var menu = Menu.AddComponent<MainMenu>();
        var main = Child("m_Main", Menu);
        // m_Options, holding m_Controls, and the loading screen start inactive, so only m_Main is
        // open at first.
        Child("m_Controls", Child("m_Options", Menu, default, false));
        Child("m_Loading Screen", Menu, default, false);
        menu.mainPage = main;
        Buttons["Play"] = words => menu.PlayGame(main);
        // The first word names the page to leave and the second the page to open, both looked up
        // under Menu.
        Buttons["Page"] = words => menu.ChangeMenu(Menu.transform.Find(words[0]), Menu.transform.Find(words[1]).gameObject);
        // Words are joined again so a name with a space, such as m_Loading Screen, can be given.
        Buttons["Back"] = words => menu.BackButton(string.Join(" ", words));
        Buttons["Quit"] = words => MainMenu.Quit();
    }

    public static void BuildDroneRush()
    {
        Buttons.Clear();
        // The ground's top is at y 0; the walls, 10 high from y 0, close a square from -40 to 40
        // on x and z.
        Box("Ground", new Vector3(0, -1, 0), new Vector3(100, 2, 100), GroundLayer);
        Box("Wall", new Vector3(0, 5, 40), new Vector3(80, 10, 1), WallLayer);
        Box("Wall", new Vector3(0, 5, -40), new Vector3(80, 10, 1), WallLayer);
        Box("Wall", new Vector3(40, 5, 0), new Vector3(1, 10, 80), WallLayer);
        Box("Wall", new Vector3(-40, 5, 0), new Vector3(1, 10, 80), WallLayer);
        var groundHeight = Child("GroundHeight", null, new Vector3(0, 1, 0));
        var spawnObject = new GameObject("SpawnObject");
        Child("SpawnPoint", null, new Vector3(10, 0, 10)).tag = "SpawnPoint";
        Child("SpawnPoint", null, new Vector3(-12, 0, 4)).tag = "SpawnPoint";
        Child("SpawnPoint", null, new Vector3(2, 0, -15)).tag = "SpawnPoint";

        var handler = new GameObject("ServerGameHandler") { tag = "Handler" };
        var events = handler.AddComponent<CustomEventSystem>();
        handler.AddComponent<GameVars>();
        var attacks = Child("Attacks", handler);
        // As a prefab its components never run, since InScene rejects objects under a prefab root;
        // copies leave isPrefab unset and run.
        var drone = new GameObject("Drone") { tag = "Drone", isPrefab = true };
        drone.AddComponent<DroneMove>();
        drone.AddComponent<BoxCollider>().isTrigger = true;
        var attack = attacks.AddComponent<AttackHandler>();
        attack.modeEnabled = true;
        attack.dronePrefab = drone;
        attack.groundHeight = groundHeight.transform;
        attack.layerMask = 1 << WallLayer;
        attack.spawnGround = 1 << GroundLayer;
        attack.spawnObject = spawnObject;
        attack.gracePeriod = 5;
        attack.spawnInterval = 1.5f;
        attack.spawnIntervalIncreaseAmount = 0.5f;
        attack.startSpawnAmount = 2;
        attack.spawnCountRate = 1;
        // customEventSystem is a private field, hence Set instead of an assignment.
        Set(attack, "customEventSystem", events);
        attacks.AddComponent<AttackExample>();

        // A copy made at the root is named Missile(Clone), the name Host.Show looks for.
        var missile = new GameObject("Missile") { isPrefab = true };
        missile.AddComponent<Missile>();
        missile.AddComponent<Rigidbody>();
        missile.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 1);

        Player = new GameObject("Player") { tag = "Player" };
        var controller = Player.AddComponent<CharacterController>();
        var settings = Player.AddComponent<PlayerSettings>();
        Player.AddComponent<PlayerMovement>().controller = controller;
        var cameraObject = Child("Main Camera", Player, new Vector3(0, 0.6f, 0));
        cameraObject.AddComponent<Camera>();
        var look = cameraObject.AddComponent<PlayerCam>();
        look.playerBody = Player.transform;
        var respawn = Child("Handlers", Player).AddComponent<RespawnHandler>();
        respawn.serverGameHandler = handler;
        // gameVars gets the handler object itself, which carries the GameVars component added
        // above.
        respawn.gameVars = handler;
        Child("Cylinder", Player);
        // One object is both settings.endCam and the static EndCam that Show prints.
        settings.endCam = EndCam = new GameObject("EndCam");
        EndCam.AddComponent<Camera>();
        EndCam.AddComponent<CinematicHandler>();
        settings.player = Player.transform;
        settings.cam = cameraObject.transform;
        settings.refObj = Child("RocketPoint", Player, new Vector3(0, 0.6f, 1.5f)).transform;
        settings.rocketParent = missile;

        Canvas = new GameObject("Canvas");
        var pause = Canvas.AddComponent<PauseHandler>();
        pause.customEventHandler = events;
        var ui = Canvas.AddComponent<DroneRushUI>();
        var hud = Child("Default", Canvas);
        var timerText = Child("Timer", hud);
        timerText.AddComponent<TextMeshProUGUI>();
        var timer = timerText.AddComponent<TimerDisplay>();
        Set(timer, "customEventSystem", events);
        var score = Child("Points", hud);
        score.AddComponent<TextMeshProUGUI>();
        score.AddComponent<points>();
        var stats = Child("Stats", hud);
        stats.AddComponent<DroneStats>().handler = handler;
        Child("Total", stats).AddComponent<TextMeshProUGUI>();
        Child("Active", stats).AddComponent<TextMeshProUGUI>();
        var dead = Child("Dead", Canvas);
        var gameOver = dead.AddComponent<GameOverUIAnim>();
        Set(gameOver, "timer", timer);
        Set(gameOver, "timerText", Child("Score", dead).AddComponent<TextMeshProUGUI>());
        var start = Child("Start", Canvas);
        var pauseMenu = Child("PauseMenu", Canvas);
        // Settings starts inactive; its Slider is the one the Sensitivity button sets.
        var settingsMenu = Child("Settings", Canvas, default, false);
        var slider = settingsMenu.AddComponent<Slider>();
        var settingsUI = settingsMenu.AddComponent<SettingsUI>();
        Set(settingsUI, "sensitivitySlider", slider);
        Set(settingsUI, "cam", look);
        Set(ui, "gameOver", dead);
        Set(ui, "start", start);
        Set(ui, "HUD", hud);
        Set(ui, "pauseMenu", pauseMenu);
        Set(ui, "settingsMenu", settingsMenu);

        var sun = new GameObject("Directional Light");
        sun.transform.rotation = Quaternion.Euler(50, -30, 0);
        var light = sun.AddComponent<Light>();
        light.color = new Color(1, 0.96f, 0.84f);
        light.intensity = 1.2f;
        sun.AddComponent<ToonShaderLightSettings>();

        // Show finds it by the name Rocket.
        var rocket = Child("Rocket", null, new Vector3(-30, 1, -30));
        rocket.tag = "Rocket";
        var propell = rocket.AddComponent<RocketPropell>();
        propell.rocket = rocket.transform;
        propell.rocket1 = rocket.AddComponent<Rigidbody>();

        // In front of the player, so a missile fired straight ahead meets it.
        var target = Child("Target", Player, new Vector3(0, 0.6f, 3.5f));
        // The 4 by 4 by 2 box at local z 3.5 spans z 2.5 to 4.5 ahead of the player.
        target.AddComponent<BoxCollider>().size = new Vector3(4, 4, 2);
        Set(target.AddComponent<Target>(), "_rb", target.AddComponent<Rigidbody>());

        Buttons["Resume"] = words => pause.ResumeClicked();
        Buttons["Menu"] = words => pause.ReturnToMenu();
        Buttons["Load"] = words => pause.LoadScene(words[0]);
        Buttons["Settings"] = words => ui.OpenSettings(pauseMenu);
        Buttons["Sensitivity"] = words =>
        {
            // click Sensitivity 2.5 sets the slider to 2.5, read with the invariant culture, then
            // calls the handler with it.
            slider.value = float.Parse(words[0], CultureInfo.InvariantCulture);
            ui.SensitivityChanged(look, slider);
        };
        Buttons["CloseSettings"] = words => ui.CloseSettings();
        Buttons["Quit"] = words => DroneRushUI.Quit();
    }

    /// <summary>
    /// A null parent makes a root object; the position is set after parenting, so it is local to
    /// the parent.
    /// </summary>
    private static GameObject Child(string name, GameObject parent, Vector3 localPosition = default, bool active = true)
    {
        var child = new GameObject(name);
        child.transform.parent = parent?.transform;
        child.transform.localPosition = localPosition;
        child.SetActive(active);
        return child;
    }

    private static void Box(string name, Vector3 position, Vector3 size, int layer)
    {
        var box = Child(name, null, position);
        box.layer = layer;
        box.AddComponent<BoxCollider>().size = size;
    }

    // The engine fills a scene's serialized private fields; so does this.
    private static void Set(object component, string field, object value)
    {
        // Only non-public instance fields are searched, so a public field or a misspelt name gives
        // null and SetValue throws.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }
}
