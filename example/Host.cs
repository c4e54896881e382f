// Plays one typed command on the running game, as the engine hands the scripts their frames, the
// keyboard, the mouse and button clicks; show prints what is on the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs one command line against the running game: frames advances whole frames, press, hold,
/// release and axis set input, click calls a button that Scenes registered for the current scene,
/// menu runs a ContextMenu method by reflection, and show prints the scene's state. Keys from press
/// are kept in Pressed and let go after each frame, while hold keeps a key down until release. Any
/// exception, such as a missing word or a bad number, is logged and the next command still runs.
/// </summary>
public static class Host
{
    private static readonly string[] ToonGlobals = { "_ToonLightDirection", "_ToonLightColor", "_ToonLightIntensity" };
    private static readonly List<KeyCode> Pressed = new List<KeyCode>();

    public static void Run(string line, TextWriter output)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # do nothing, so a command script can carry
        // comments.
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }

        try
        {
            switch (words[0])
            {
                case "frames":
                    for (var i = int.Parse(words[1]); i > 0; i--)
                    {
                        Application.RunFrame();
                        // press Space then frames 3 has Space down in frame 1 only; frames 0 runs
                        // no frame and leaves the key down.
                        Pressed.ForEach(key => Input.SetKey(key, false));
                        Pressed.Clear();
                    }

                    break;
                case "press":
                    Pressed.Add(Enum.Parse<KeyCode>(words[1]));
                    Input.SetKey(Pressed[^1], true);
                    break;
                case "hold":
                case "release":
                    Input.SetKey(Enum.Parse<KeyCode>(words[1]), words[0] == "hold");
                    break;
                case "axis":
                    // axis Mouse X -0.5 sets the axis named Mouse X to -0.5: the middle words form
                    // the name and the last is the value, read with the invariant culture.
                    Input.SetAxis(string.Join(" ", words[1..^1]), float.Parse(words[^1], CultureInfo.InvariantCulture));
                    break;
                case "click":
                    if (!Scenes.Buttons.TryGetValue(words[1], out var button))
                    {
                        output.WriteLine("no button " + words[1] + " in this scene");
                        break;
                    }

                    // click Page m_Main m_Options hands the button the words m_Main and m_Options.
                    button(words[2..]);
                    break;
                case "menu":
                    RunContextMenu(string.Join(" ", words[1..]), output);
                    break;
                case "show":
                    Show(output);
                    break;
                default:
                    output.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e)
        {
            // An exception inside a reflected call comes wrapped in TargetInvocationException, so
            // its inner exception is logged instead.
            var error = e is TargetInvocationException ? e.InnerException : e;
            Debug.LogError(error.GetType().Name + ": " + error.Message);
        }
    }

    /// <summary>
    /// Runs the [ContextMenu(name)] method of the first active object that has one.
    /// </summary>
    private static void RunContextMenu(string name, TextWriter output)
    {
        foreach (var behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            // The first object in FindObjectsOfType order with a public or non-public instance
            // method whose ContextMenu label equals the whole name wins; Invoke passes no
            // arguments.
            var method = behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.GetCustomAttribute<ContextMenu>()?.menuItem == name);
            if (method != null)
            {
                method.Invoke(behaviour, null);
                return;
            }
        }

        output.WriteLine("no context menu " + name);
    }

    private static void Show(TextWriter output)
    {
        var scene = SceneManager.GetActiveScene().name;
        output.WriteLine($"== {scene} at {Time.time:F2} s, timeScale {Time.timeScale}, cursor {Cursor.lockState}, visible {Cursor.visible}");
        // The main menu has no canvas or player, so only its pages are printed.
        if (scene == "MainMenu")
        {
            output.WriteLine("pages: " + string.Join(", ", Pages(Scenes.Menu.transform)));
            return;
        }

        var canvas = Scenes.Canvas.transform;
        var panels = Enumerable.Range(0, canvas.childCount).Select(canvas.GetChild).Where(panel => panel.gameObject.activeSelf);
        output.WriteLine("panels: " + string.Join(", ", panels.Select(panel => panel.name)));
        foreach (var text in UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>())
        {
            output.WriteLine($"{text.name}: {text.text}");
        }

        var player = Scenes.Player;
        output.WriteLine($"player at {player.transform.position}, grounded {player.GetComponent<CharacterController>().isGrounded}, active {player.activeSelf}");
        output.WriteLine("active drones: " + GameObject.FindGameObjectsWithTag("Drone").Length);
        output.WriteLine($"end camera: display {Scenes.EndCam.GetComponent<Camera>().targetDisplay} at {Scenes.EndCam.transform.position}");
        // A root copy of a prefab gets the (Clone) suffix, so this matches a fired missile, not
        // the prefab.
        var missile = GameObject.Find("Missile(Clone)");
        var rocket = GameObject.Find("Rocket");
        // With no Rocket found this line throws and Run logs it, so the light line is skipped.
        output.WriteLine($"missile: {(missile ? missile.transform.position.ToString() : "none")}, target: {(player.transform.Find("Target") ? "standing" : "destroyed")}, "
                         + $"rocket at {rocket.transform.position}, propel {rocket.GetComponent<RocketPropell>().propel}");
        output.WriteLine("light: " + string.Join(", ", ToonGlobals.Select(name => name + " " + Shader.GetGlobal(name))));
    }

    /// <summary>
    /// Depth first, each active child before its own children; an inactive child hides its subtree,
    /// so the fresh main menu gives only m_Main.
    /// </summary>
    private static IEnumerable<string> Pages(Transform parent)
    {
        for (var i = 0; i < parent.childCount; i++)
        {
            var page = parent.GetChild(i);
            if (page.gameObject.activeSelf)
            {
                yield return page.name;
                foreach (var inner in Pages(page))
                {
                    yield return inner;
                }
            }
        }
    }
}
