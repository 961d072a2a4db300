// Stand-in for the Unity engine (not a rebuild of it): rendering, sound, animation and 2D physics
// components as plain state, a camera with a fixed linear mapping, and geometric physics queries.
// There are no dynamics: bodies stay where the code puts them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that does not loop, while Unity turns
        /// it false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Nothing is played in this stub, while Unity plays the clip once, on top of whatever the
        /// source is already playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Both calls are ignored here, so no state or parameter changes, while Unity's Animator
        /// switches to the state and sets the parameter.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { }
        public void SetBool(string name, bool value) { }
    }

    /// <summary>Legacy animation: no clips here, so a clip ends as soon as it is played.</summary>
    public class Animation : Behaviour
    {
        public bool isPlaying { get { return false; } }
        public bool Play() { return true; }
        public bool Play(string animation) { return true; }
        public void Rewind() { }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType { get; set; }
        public bool freezeRotation { get; set; }
        public float rotation { get; set; }
        public void AddForce(Vector2 force) { }
        /// <summary>
        /// The angle is set at once, while Unity turns the body to it during the next physics step.
        /// </summary>
        public void MoveRotation(float angle) { rotation = angle; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }

        // The collider's shape as a world-space circle (a plain Collider2D is a point).
        internal virtual float WorldRadius { get { return 0f; } }
        internal Vector2 WorldCenter { get { return transform.position; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.y)); }
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider ? collider.gameObject : null; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
    }

    public static class Physics2D
    {
        public const int AllLayers = -1;

        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            return Engine.colliders.Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.gameObject.activeInHierarchy);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = AllLayers)
        {
            return Colliders(layerMask).Where(c => Vector2.Distance(c.WorldCenter, point) <= radius + c.WorldRadius).ToArray();
        }

        /// <summary>The nearest collider along the ray; a zero direction asks which collider holds the origin.
        /// A ray that starts inside a collider hits it at distance 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = AllLayers)
        {
            RaycastHit2D best = new RaycastHit2D();
            float bestT = float.PositiveInfinity;
            Vector2 d = direction.normalized;
            foreach (Collider2D c in Colliders(layerMask))
            {
                Vector2 m = origin - c.WorldCenter;
                float r = c.WorldRadius, t;
                if (m.sqrMagnitude <= r * r) t = 0f;
                else if (d.sqrMagnitude == 0f) continue;
                else
                {
                    float b = m.x * d.x + m.y * d.y, q = m.sqrMagnitude - r * r, disc = b * b - q;
                    if (b > 0f || disc < 0f) continue;
                    t = -b - (float)System.Math.Sqrt(disc);
                }
                if (t > distance || t >= bestT) continue;
                bestT = t;
                best = new RaycastHit2D { collider = c };
            }
            return best;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first camera tagged MainCamera, else the first camera.</summary>
        public static Camera main
        {
            get
            {
                var all = Engine.FindAll(typeof(Camera)).Cast<Camera>().ToList();
                return all.FirstOrDefault(c => c.tag == "MainCamera") ?? all.FirstOrDefault();
            }
        }

        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
    }

    public class Canvas : Behaviour { }
}
