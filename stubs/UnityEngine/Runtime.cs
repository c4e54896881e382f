// Stand-in for the Unity engine, not the engine: time, input, logging, the cursor, the application,
// cameras, lights, shader globals and the attributes src/ uses. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }

        public static float timeScale { get; set; } = 1;

        internal static int frameCount;
    }

    public enum KeyCode
    {
        Space,
        Escape,
        LeftShift,
        RightControl,
        RightAlt,
        F,
        J,
        P,
        R
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> wanted = new HashSet<KeyCode>();
        private static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        private static HashSet<KeyCode> wentDown = new HashSet<KeyCode>(), wentUp = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;

        /// <summary>
        /// Stand-in only: the next frame sees the key go down or up, and holds it or not.
        /// </summary>
        public static void SetKey(KeyCode key, bool isDown)
        {
            if (isDown ? wanted.Add(key) : wanted.Remove(key))
            {
                (isDown ? wentDown : wentUp).Add(key);
            }
        }

        /// <summary>
        /// Stand-in only: the axis keeps this value until it is set again.
        /// </summary>
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        internal static void NextFrame()
        {
            (down, up, held) = (wentDown, wentUp, wanted.ToHashSet());
            (wentDown, wentUp) = (new HashSet<KeyCode>(), new HashSet<KeyCode>());
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Write("Log", message);

        public static void LogWarning(object message) => Write("Warning", message);

        public static void LogError(object message) => Write("Error", message);

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }

        private static void Write(string level, object message)
        {
            Console.Error.WriteLine(level + ": " + (message ?? "Null").ToString().Replace("\n", " | "));
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        /// <summary>
        /// Stand-in only: set once Quit is called, for the host to end the program.
        /// </summary>
        public static bool quitRequested { get; set; }

        public static void Quit()
        {
            quitRequested = true;
        }

        /// <summary>
        /// Stand-in only: runs one frame of 0.02 s times Time.timeScale.
        /// </summary>
        public static void RunFrame()
        {
            Engine.Frame();
        }
    }

    public class Camera : Behaviour
    {
        public int targetDisplay;
    }

    public class Light : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        public float intensity = 1;
    }

    public static class Shader
    {
        private static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

        public static void SetGlobalVector(string name, Vector3 value) => globals[name] = value;

        public static void SetGlobalColor(string name, Color value) => globals[name] = value;

        public static void SetGlobalFloat(string name, float value) => globals[name] = value;

        /// <summary>
        /// Stand-in only: the value last set for a global, or null.
        /// </summary>
        public static object GetGlobal(string name) => globals.TryGetValue(name, out var value) ? value : null;
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
            menuItem = itemName;
        }

        public string menuItem { get; }
    }
}
