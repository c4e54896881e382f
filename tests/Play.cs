// Each test plays a freshly loaded scene of the example through the example's own commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    protected readonly StringWriter Log = new StringWriter();

    protected Play()
    {
        Console.SetError(Log);
        Time.timeScale = 1;
        Cursor.lockState = CursorLockMode.None;
        Application.quitRequested = false;
        foreach (var key in Enum.GetValues<KeyCode>())
        {
            Input.SetKey(key, false);
        }

        foreach (var axis in new[] { "Horizontal", "Vertical", "Mouse X", "Mouse Y" })
        {
            Input.SetAxis(axis, 0);
        }

        Scenes.Register();
    }

    protected static GameObject[] Drones => GameObject.FindGameObjectsWithTag("Drone");

    /// <summary>
    /// The first frame loads the scene, the second starts it.
    /// </summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadSceneAsync(scene);
        Run("frames 2");
    }

    protected static void Run(params string[] lines)
    {
        foreach (var line in lines)
        {
            Host.Run(line, TextWriter.Null);
        }
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static bool Shown(string panel) => Scenes.Canvas.transform.Find(panel).gameObject.activeSelf;

    /// <summary>
    /// A drone made by the "Create a Drone" context menu, then put where the test needs it.
    /// </summary>
    protected static GameObject Drone(Vector3 at)
    {
        Run("menu Create a Drone");
        var drone = Drones.Last();
        drone.transform.position = at;
        return drone;
    }

    protected static Vector3 Direction(Vector3 from, Vector3 to) => (to - from) / Vector3.Distance(from, to);

    protected static void AssertClose(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"expected {expected.x:R} {expected.y:R} {expected.z:R}, got {actual.x:R} {actual.y:R} {actual.z:R}");
    }
}
