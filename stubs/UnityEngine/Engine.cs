// Stand-in for the Unity engine, not the engine: the frame loop, the message calls, destroys,
// coroutines and scene loads that the engine runs for the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static bool building;

        internal static bool InScene(GameObject gameObject)
        {
            var root = gameObject.transform;
            while (root.parent != null)
            {
                root = root.parent;
            }

            return !gameObject.destroyed && !root.gameObject.isPrefab;
        }

        internal static bool Runs(Component component)
        {
            return !component.destroyed && InScene(component.gameObject) && component.gameObject.activeInHierarchy
                   && (!(component is Behaviour behaviour) || behaviour.enabled);
        }

        internal static IEnumerable<GameObject> Found()
        {
            return objects.Where(o => InScene(o) && o.activeInHierarchy);
        }

        internal static List<T> Live<T>() where T : Component
        {
            return components.OfType<T>().Where(Runs).ToList();
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject> { root };
            foreach (var child in root.transform.children)
            {
                list.AddRange(Subtree(child.gameObject));
            }

            return list;
        }

        /// <summary>
        /// Calls a message by name whatever its visibility; false when the component has no such
        /// method. An exception inside it is logged and the frame goes on.
        /// </summary>
        internal static bool Call(Component component, string message, object argument = null)
        {
            var type = component.GetType();
            if (!messages.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != typeof(Component); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                }

                messages[(type, message)] = method;
            }

            if (method == null)
            {
                return false;
            }

            try
            {
                method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }

            return true;
        }

        /// <summary>
        /// Awake once, then OnEnable, when the component's object is active in the scene.
        /// </summary>
        internal static void Enable(Component component)
        {
            if (building || !(component is Behaviour behaviour) || !Runs(component))
            {
                return;
            }

            // A disabled behaviour on an active object gets no Awake here, since Runs requires it
            // enabled, unlike Unity, which calls Awake whether or not the script is enabled.
            if (!component.awoken)
            {
                component.awoken = true;
                Call(component, "Awake");
            }

            if (behaviour.enabled && !component.onEnabled)
            {
                component.onEnabled = true;
                Call(component, "OnEnable");
            }
        }

        internal static void Disable(Component component)
        {
            if (component.onEnabled)
            {
                component.onEnabled = false;
                Call(component, "OnDisable");
            }
        }

        internal static void Switch(GameObject gameObject, bool on)
        {
            foreach (var component in gameObject.components.ToList())
            {
                if (on)
                {
                    Enable(component);
                }
                else
                {
                    Disable(component);
                }
            }
        }

        internal static GameObject Copy(GameObject source, Transform parent)
        {
            var copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name)
            {
                tag = source.tag, layer = source.layer, activeSelf = source.activeSelf
            };
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var clone = component.Clone();
                clone.gameObject = copy;
                clone.awoken = clone.started = clone.onEnabled = false;
                copy.components.Add(clone);
                components.Add(clone);
            }

            foreach (var child in source.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }

            return copy;
        }

        /// <summary>
        /// One frame: Start where due, FixedUpdate and a physics step while time runs, Update,
        /// coroutines, then the destroys and scene load asked for during the frame.
        /// </summary>
        internal static void Frame()
        {
            Input.NextFrame();
            Time.frameCount++;
            // deltaTime is always 0.02 s times timeScale, unlike Unity, which measures the real
            // frame time.
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            var live = components.ToList();
            foreach (var component in live.Where(c => c is Behaviour && !c.started))
            {
                if (Runs(component))
                {
                    component.started = true;
                    Call(component, "Start");
                }
            }

            // FixedUpdate and the physics step run exactly once per frame, unlike Unity, which
            // runs them as often as the fixed timestep fits into the elapsed time.
            if (Time.timeScale > 0)
            {
                Each(live, "FixedUpdate");
                Physics.Step(Time.deltaTime);
            }

            Each(live, "Update");
            foreach (var (owner, routine) in routines.ToList())
            {
                // Each coroutine steps once per frame whatever it yielded, unlike Unity, which
                // waits out yield instructions such as WaitForSeconds.
                if (!owner || !owner.gameObject.activeInHierarchy || !routine.MoveNext())
                {
                    routines.Remove((owner, routine));
                }
            }

            DestroyDoomed();
            SceneManagement.SceneManager.EndOfFrame();
        }

        private static void Each(List<Component> live, string message)
        {
            foreach (var component in live)
            {
                if (component.started && Runs(component))
                {
                    Call(component, message);
                }
            }
        }

        private static void DestroyDoomed()
        {
            while (doomed.Count > 0)
            {
                var target = doomed[0];
                doomed.RemoveAt(0);
                if (target is GameObject gameObject)
                {
                    Remove(gameObject);
                }
                else if (target is Component component && !component.destroyed)
                {
                    Disable(component);
                    component.destroyed = true;
                    component.gameObject.components.Remove(component);
                    components.Remove(component);
                }
            }
        }

        private static void Remove(GameObject gameObject)
        {
            if (gameObject.destroyed)
            {
                return;
            }

            foreach (var child in gameObject.transform.children.ToList())
            {
                Remove(child.gameObject);
            }

            foreach (var component in gameObject.components.ToList())
            {
                // Destroyed components get OnDisable but never OnDestroy here, unlike Unity, which
                // calls OnDestroy.
                Disable(component);
                component.destroyed = true;
                components.Remove(component);
            }

            gameObject.destroyed = true;
            gameObject.transform.parent = null;
            objects.Remove(gameObject);
        }

        /// <summary>
        /// Destroys every object, runs the builder, then wakes the new scene's components in the
        /// order they were added.
        /// </summary>
        internal static void Load(Action builder)
        {
            foreach (var gameObject in objects.Where(o => o.transform.parent == null).ToList())
            {
                Remove(gameObject);
            }

            routines.Clear();
            building = true;
            try
            {
                builder();
            }
            finally
            {
                building = false;
            }

            foreach (var component in components.ToList())
            {
                Enable(component);
            }
        }
    }
}
