// Stand-in for Unity's input, camera, physics and plain data components (UnityEngine). The host sets
// the input each frame; the physics moves rigidbodies and tells behaviours of new sphere overlaps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    /// <summary>
    /// Only three key codes exist in this stub; Unity's KeyCode has many more.
    /// </summary>
    public enum KeyCode { None, Space, A }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
        public int tapCount;
    }

    public struct LocationInfo
    {
        public float latitude, longitude;
    }

    public class LocationService
    {
        public LocationInfo lastData;
    }

    /// <summary>Set by the host before each frame.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static LocationService location = new LocationService();
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    /// <summary>A 1080x1920 portrait screen with a 60 degree vertical field of view.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Screen size and field of view are fixed in this stub, unlike Unity's Camera, which takes
        /// them from the screen and its fieldOfView.
        /// </summary>
        const float Half = 960, Tan = 0.57735f;

        public Ray ScreenPointToRay(Vector3 p) => new Ray
        {
            origin = transform.position,
            direction = (transform.rotation * new Vector3((p.x - 540) / Half * Tan, (p.y - Half) / Half * Tan, 1)).normalized
        };

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(540 + v.x / v.z / Tan * Half, Half + v.y / v.z / Tan * Half, v.z);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        /// <summary>
        /// Every collider is a sphere of half the largest absolute world scale in this stub, unlike
        /// Unity, where the collider's own shape and size count.
        /// </summary>
        internal float radius => 0.5f * new[] { transform.lossyScale.x, transform.lossyScale.y, transform.lossyScale.z }.Max(MathF.Abs);
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public float mass = 1;
        internal HashSet<Collider> touching;
        public void AddForce(Vector3 force) => velocity += force * 0.02f / mass;
    }

    public static class Physics
    {
        static IEnumerable<Collider> Colliders() =>
            Engine.objects.Where(o => o.InScene).Select(o => o.GetComponent<Collider>()).Where(c => c && c.enabled && c.radius > 0);

        /// <summary>The nearest enabled collider sphere on the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            // Only the collider is filled in, unlike Unity's RaycastHit, which also gives the
            // point, normal and distance.
            hit = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                Vector3 d = c.transform.position - ray.origin;
                float along = Vector3.Dot(d, ray.direction);
                float off = (d - ray.direction * along).magnitude;
                if (along > 0 && off <= c.radius && along < best) { best = along; hit.collider = c; }
            }
            return hit.collider;
        }

        internal static void Step()
        {
            foreach (Rigidbody rb in Engine.objects.Where(o => o.InScene).Select(o => o.GetComponent<Rigidbody>()).Where(r => r).ToList())
            {
                if (rb.useGravity) rb.velocity += new Vector3(0, -9.81f * Time.deltaTime, 0);
                rb.transform.position += rb.velocity * Time.deltaTime;
                Collider own = rb.GetComponent<Collider>();
                if (!own || !own.enabled) continue;
                var now = Colliders().Where(c => c != own &&
                    (c.transform.position - own.transform.position).magnitude < c.radius + own.radius).ToHashSet();
                if (rb.touching != null)
                    foreach (Collider c in now.Except(rb.touching))
                    {
                        Tell(rb.gameObject, c.gameObject);
                        Tell(c.gameObject, rb.gameObject);
                    }
                rb.touching = now;
            }
        }

        static void Tell(GameObject to, GameObject other)
        {
            foreach (MonoBehaviour b in to.components.OfType<MonoBehaviour>().ToList())
                Engine.Call(b, "OnCollisionEnter", new Collision { gameObject = other });
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class TrailRenderer : Renderer
    {
        public float startWidth;
    }

    public class ParticleSystem : Component
    {
        public float startSize;
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        /// <summary>
        /// The delay is ignored in this stub, unlike Unity, where Play(ulong) waits that many
        /// samples before playing.
        /// </summary>
        public void Play(ulong delay) => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object { }
    public class Sprite : Object { }

    public class RectOffset
    {
        public int left, right, top, bottom;
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }
}
