// Stand-in for the Unity engine: the built-in components the scripts reach (no rendering, no physics).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_material;
        public bool enabled { get; set; } = true;
        public Material material { get { return m_material ?? (m_material = new Material()); } set { m_material = value; } }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        /// <summary>
        /// Holds a single material: the getter wraps it in a one-element array and the setter keeps
        /// only the first entry, while Unity keeps every material slot.
        /// </summary>
        public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
        public int sortingOrder { get; set; }
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MeshRenderer : Renderer { }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
        public static Camera mainCamera { get { return main; } }
        public float orthographicSize { get; set; } = 1f;
        public float fieldOfView { get; set; } = 60f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public bool orthographic { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        /// <summary>
        /// Both conversions return the position unchanged, while Unity projects it through the
        /// camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
    }

    public class AnimationState
    {
        internal float m_start = -1f;
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float speed { get; set; } = 1f;
        public float length { get { return clip.length; } }
        public WrapMode wrapMode { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; } = 1f;
        public float time { get { return m_start < 0f ? 0f : (Time.time - m_start) * speed; } set { m_start = Time.time - value / (speed == 0f ? 1f : speed); } }
        public float normalizedTime { get { return time / length; } set { time = value * length; } }
        internal bool playing { get { return m_start >= 0f && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || time < length); } }
    }

    /// <summary>Legacy animation: a clip plays for its length (a blank clip lasts one second).</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public bool playAutomatically { get; set; } = true;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                // An unknown name creates and stores a new state with a blank clip, while Unity
                // returns null for a name it has no clip for.
                if (!m_states.TryGetValue(name, out s))
                    m_states[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name }, wrapMode = wrapMode };
                return s;
            }
        }

        public bool isPlaying { get { foreach (AnimationState s in m_states.Values) if (s.playing) return true; return false; } }
        public bool IsPlaying(string name) { AnimationState s; return m_states.TryGetValue(name, out s) && s.playing; }

        public bool Play() { return Play(clip != null ? clip.name : "Default"); }
        public bool Play(string animation)
        {
            Stop();
            this[animation].m_start = Time.time;
            this[animation].enabled = true;
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }
        /// <summary>
        /// The fade length is ignored and the clip starts at once, while Unity blends over that
        /// time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void Stop() { foreach (AnimationState s in m_states.Values) { s.m_start = -1f; s.enabled = false; } }
        public void Stop(string name) { this[name].m_start = -1f; }
        public void Rewind() { foreach (AnimationState s in m_states.Values) if (s.m_start >= 0f) s.m_start = Time.time; }
        public void Sample() { }
        public void AddClip(AnimationClip c, string newName) { this[newName].clip = c; }
    }

    public class ParticleSystem : Component
    {
        bool m_playing;
        public bool isPlaying { get { return m_playing; } }
        public bool isStopped { get { return !m_playing; } }
        public bool loop { get; set; }
        public float duration { get; set; } = 1f;
        public float startDelay { get; set; }
        public Color startColor { get; set; } = Color.white;
        public void Play() { m_playing = true; }
        public void Play(bool withChildren) { m_playing = true; }
        public void Stop() { m_playing = false; }
        public void Stop(bool withChildren) { m_playing = false; }
        public void Pause() { m_playing = false; }
        public void Clear() { }
        public void Simulate(float t) { }
    }
}
