// Stand-in for the Unity engine, not the engine: plain physics with axis-aligned box colliders
// (rotation ignored), bodies that move by their velocity and no gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the engine's physics with bodies that carry a velocity and take impulses, box and
    /// character colliders measured as axis-aligned boxes, and a ray test against those boxes. A
    /// step moves the bodies and sends trigger and collision messages to overlapping pairs, keeping
    /// the last step's pairs to tell an entry from a stay.
    /// </summary>
    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public Quaternion rotation => transform.rotation;

        public void MoveRotation(Quaternion rot)
        {
            transform.rotation = rot;
        }

        /// <summary>
        /// An impulse along the body's own axes; every body has a mass of 1.
        /// </summary>
        public void AddRelativeForce(Vector3 force, ForceMode mode)
        {
            velocity += transform.rotation * force;
        }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;

        internal abstract void Bounds(out Vector3 min, out Vector3 max);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            min = transform.position - size / 2;
            max = min + size;
        }
    }

    /// <summary>
    /// Moves where it is told and stands on a non-trigger collider below it; walls do not stop it.
    /// </summary>
    public class CharacterController : Collider
    {
        private readonly float radius = 0.5f;
        private readonly float height = 2;
        private Vector3 frameMotion;
        private int frame = -1;

        public bool isGrounded { get; private set; }

        public Vector3 velocity => frame == Time.frameCount && Time.deltaTime > 0 ? frameMotion / Time.deltaTime : Vector3.zero;

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            var half = new Vector3(radius, height / 2, radius);
            min = transform.position - half;
            max = transform.position + half;
        }

        public void Move(Vector3 motion)
        {
            if (frame != Time.frameCount)
            {
                frame = Time.frameCount;
                frameMotion = Vector3.zero;
            }

            var start = transform.position;
            var next = start + motion;
            var bottom = -height / 2;
            isGrounded = false;
            foreach (var other in Engine.Live<Collider>())
            {
                other.Bounds(out var min, out var max);
                if (other != this && !other.isTrigger && start.y + bottom >= max.y - 1e-4f && next.y + bottom < max.y
                    && next.x + radius > min.x && next.x - radius < max.x && next.z + radius > min.z && next.z - radius < max.z)
                {
                    next.y = max.y - bottom;
                    isGrounded = true;
                }
            }

            transform.position = next;
            frameMotion += next - start;
        }
    }

    public class Collision
    {
        internal Collision(Collider other)
        {
            gameObject = other.gameObject;
        }

        public GameObject gameObject { get; }

        public Transform transform => gameObject.transform;
    }

    /// <summary>
    /// Never raised here: nothing in these scenes moves a CharacterController into a drone.
    /// </summary>
    public class ControllerColliderHit
    {
        public GameObject gameObject { get; }

        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// The nearest non-trigger collider on a layer of the mask that the ray enters within
        /// maxDistance; a collider the ray starts inside is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var dir = direction.normalized;
            var found = false;
            // Triggers are always skipped here, unlike Unity, whose default query setting lets
            // rays hit triggers.
            foreach (var collider in Engine.Live<Collider>().Where(c => !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                collider.Bounds(out var min, out var max);
                float near = 0, far = maxDistance;
                for (var axis = 0; axis < 3; axis++)
                {
                    float o = Pick(origin, axis), d = Pick(dir, axis), lo = Pick(min, axis), hi = Pick(max, axis);
                    if (Math.Abs(d) < 1e-8f)
                    {
                        if (o < lo || o > hi)
                        {
                            far = -1;
                        }

                        continue;
                    }

                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }

                if (near <= far && near > 0 && (!found || near < hitInfo.distance))
                {
                    found = true;
                    hitInfo.distance = near;
                    hitInfo.point = origin + dir * near;
                }
            }

            return found;
        }

        private static float Pick(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        /// <summary>
        /// Moves bodies by their velocity, then tells overlapping pairs: OnTriggerEnter once when
        /// either is a trigger, else, with a body on either, OnCollisionEnter once and
        /// OnCollisionStay every step they touch.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (var body in Engine.Live<Rigidbody>())
            {
                body.transform.position += body.velocity * deltaTime;
            }

            var colliders = Engine.Live<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (var i = 0; i < colliders.Count; i++)
            {
                for (var j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    a.Bounds(out var aMin, out var aMax);
                    b.Bounds(out var bMin, out var bMax);
                    if (a.gameObject == b.gameObject || aMin.x >= bMax.x || bMin.x >= aMax.x || aMin.y >= bMax.y
                        || bMin.y >= aMax.y || aMin.z >= bMax.z || bMin.z >= aMax.z)
                    {
                        continue;
                    }

                    now.Add((a, b));
                    var entered = !touching.Contains((a, b));
                    // A trigger pair is told here even when neither object has a Rigidbody, unlike
                    // Unity, which needs a body on one of them. No trigger stay or exit message
                    // and no OnCollisionExit is ever sent.
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (entered)
                        {
                            Tell(a.gameObject, "OnTriggerEnter", b);
                            Tell(b.gameObject, "OnTriggerEnter", a);
                        }
                    }
                    else if (a.GetComponent<Rigidbody>() || b.GetComponent<Rigidbody>())
                    {
                        if (entered)
                        {
                            Tell(a.gameObject, "OnCollisionEnter", new Collision(b));
                            Tell(b.gameObject, "OnCollisionEnter", new Collision(a));
                        }

                        Tell(a.gameObject, "OnCollisionStay", new Collision(b));
                        Tell(b.gameObject, "OnCollisionStay", new Collision(a));
                    }
                }
            }

            touching = now;
        }

        private static void Tell(GameObject gameObject, string message, object argument)
        {
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (Engine.Runs(behaviour))
                {
                    Engine.Call(behaviour, message, argument);
                }
            }
        }
    }
}
