// Stand-in for Unity's rendering, animation, audio and camera components: no rendering, they keep their state only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; m_Props = new Dictionary<string, object>(source.m_Props); name = source.name; }
        // As in Unity, a material always has a shader (a blank material or one loaded from the project: the default one).
        internal Material() { shader = Shader.Find("Diffuse"); }
        internal Renderer m_Owner;
        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
        /// <summary>
        /// Unlike Unity, which answers from the shader's properties, this gives true only for
        /// _Color, _MainTex and names already set on this material.
        /// </summary>
        public bool HasProperty(string name) { return name == "_Color" || name == "_MainTex" || m_Props.ContainsKey(name); }
        public void SetColor(string name, Color c) { if (name == "_Color") color = c; else m_Props[name] = c; }
        public Color GetColor(string name) { object o; return name == "_Color" ? color : m_Props.TryGetValue(name, out o) ? (Color)o : Color.white; }
        public void SetTexture(string name, Texture t) { if (name == "_MainTex") mainTexture = t; else m_Props[name] = t; }
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[] { new Material() };
        public bool enabled { get; set; } = true;
        // As in Unity, reading .material gives this renderer its own copy of a material it shares (with its prefab or other instances).
        public Material material { get { Material m = sharedMaterial; if (m != null && m.m_Owner != this) { m = new Material(m) { m_Owner = this }; m_Materials[0] = m; } return m; } set { sharedMaterial = value; } }
        public Material sharedMaterial { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; } }
        /// <summary>
        /// Unity's materials getter returns a new array of this renderer's own copies; this returns
        /// the stored array with the materials it shares.
        /// </summary>
        public Material[] materials { get { return m_Materials; } set { m_Materials = value; } }
        public string sortingLayerName { get; set; }
        public int sortingOrder { get; set; }
        bool m_Seen;
        // As Unity does when it renders: OnBecameVisible/OnBecameInvisible when a renderer comes into or leaves the view of a camera that draws its layer.
        internal static void UpdateVisibility()
        {
            // Orthographic cameras are left out, so a renderer that only an orthographic camera
            // sees never gets OnBecameVisible, unlike in Unity.
            Camera[] cams = Camera.allCameras.Where(c => !c.orthographic && c.gameObject.activeInHierarchy).ToArray();
            foreach (GameObject go in Engine.AllGameObjects())
                foreach (Renderer r in go.GetComponents<Renderer>())
                {
                    // Only the renderer's position is tested, where Unity uses its bounds, so an
                    // object whose centre is off-screen counts as unseen.
                    bool seen = r.enabled && go.activeInHierarchy && cams.Any(c => (c.cullingMask & (1 << go.layer)) != 0 && Sees(c, r.transform.position));
                    if (seen == r.m_Seen) continue;
                    r.m_Seen = seen;
                    go.SendMessage(seen ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
                }
        }
        static bool Sees(Camera c, Vector3 p) { Vector3 v = c.WorldToViewportPoint(p); return v.z > c.nearClipPlane && v.z < c.farClipPlane && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f; }
    }
    public class MeshRenderer : Renderer { }
    public class ParticleSystem : Component
    {
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float gravityModifier { get; set; }
        public float startRotation { get; set; }
    }
    public class SkinnedMeshRenderer : Renderer { }
    public class MeshFilter : Component { public Mesh mesh { get; set; } }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationEvent { public string functionName { get; set; } public float time { get; set; } public string stringParameter { get; set; } }
    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public AnimationEvent[] events { get { return m_Events.ToArray(); } set { m_Events.Clear(); m_Events.AddRange(value); } }
    }
    public class AnimationState
    {
        internal Animation m_Owner;
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float weight { get; set; }
        public bool enabled { get; set; }
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip.length; } }
    }

    /// <summary>Plays clips in game time; clip events ("animation events" in the asset) are sent to the object when passed.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        [SerializeField] AnimationClip[] m_Clips = new AnimationClip[0];
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        AnimationState State(string name)
        {
            AnimationState s;
            if (m_States.TryGetValue(name, out s)) return s;
            AnimationClip c = m_Clips.FirstOrDefault(x => x != null && x.name == name);
            if (c == null && clip != null && clip.name == name) c = clip;
            if (c == null) return null;
            s = new AnimationState { m_Owner = this, clip = c, name = name, wrapMode = c.wrapMode };
            m_States[name] = s;
            return s;
        }
        public AnimationState this[string name] { get { return State(name); } }
        public IEnumerator GetEnumerator() { foreach (AnimationClip c in m_Clips) if (c != null) State(c.name); return m_States.Values.ToList().GetEnumerator(); }
        public int GetClipCount() { return m_Clips.Length; }
        public AnimationClip GetClip(string name) { AnimationState s = State(name); return s == null ? null : s.clip; }
        public void AddClip(AnimationClip c, string newName)
        {
            if (c == null) return;
            c.name = newName;
            m_Clips = m_Clips.Where(x => x == null || x.name != newName).Concat(new[] { c }).ToArray();
            m_States.Remove(newName);
        }

        public bool isPlaying { get { return m_States.Values.Any(s => s.enabled); } }
        public bool IsPlaying(string name) { AnimationState s; return m_States.TryGetValue(name, out s) && s.enabled; }
        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
        public bool Play(string name, PlayMode mode)
        {
            AnimationState s = State(name);
            if (s == null) return false;
            foreach (AnimationState o in m_States.Values) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.enabled = false;
            // Unlike Unity, which does not rewind a clip that is already playing, this always
            // restarts it at time zero.
            s.enabled = true; s.time = 0f; s.weight = 1f;
            Engine.Animate(this);
            return true;
        }
        public void CrossFade(string name) { Play(name); }
        /// <summary>
        /// fadeLength is ignored: the clip jumps to full weight at once and others on its layer
        /// stop, where Unity blends over that time.
        /// </summary>
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public void Stop() { foreach (AnimationState s in m_States.Values) { s.enabled = false; s.time = 0f; } }
        public void Rewind() { foreach (AnimationState s in m_States.Values) s.time = 0f; }

        /// <summary>Advances the playing clips by the frame's time and fires the events they pass.</summary>
        internal void Advance(float dt)
        {
            if (!isActiveAndEnabled) return;
            foreach (AnimationState s in m_States.Values.ToArray())
            {
                if (!s.enabled) continue;
                float from = s.time, to = from + dt * s.speed;
                WrapMode wm = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
                float len = Math.Max(s.length, 0.0001f);
                foreach (AnimationEvent e in s.clip.m_Events)
                    if (e.time > from && e.time <= to || from == 0f && e.time == 0f)
                        gameObject.SendMessage(e.functionName, e.stringParameter, SendMessageOptions.DontRequireReceiver);
                // PingPong wraps back to the start like Loop, rather than playing backwards as in
                // Unity.
                if (to >= len && wm != WrapMode.Loop && wm != WrapMode.PingPong && wm != WrapMode.ClampForever) { s.enabled = false; s.time = 0f; }
                else s.time = wm == WrapMode.Loop || wm == WrapMode.PingPong ? to % len : Math.Min(to, len);
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, even for a non-looping clip, whereas Unity clears it
        /// when the clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }
    public class AudioListener : Behaviour { public static bool pause { get; set; } }

    public class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera" && c.enabled); } }
        public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 1f;
        public bool orthographic { get; set; }
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        // A plain pinhole camera looking along its forward: enough for the game's screen/world conversions.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = transform.InverseTransformPoint(p);
            float f = Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            if (orthographic) f = Screen.height / 2f / orthographicSize * (v.z == 0f ? 1f : v.z);
            return v.z == 0f ? new Vector3(Screen.width / 2f, Screen.height / 2f, 0f) : new Vector3(Screen.width / 2f + v.x * f / v.z, Screen.height / 2f + v.y * f / v.z, v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float f = Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            if (orthographic) return transform.TransformPoint(new Vector3((s.x - Screen.width / 2f) * orthographicSize * 2f / Screen.height, (s.y - Screen.height / 2f) * orthographicSize * 2f / Screen.height, s.z));
            return transform.TransformPoint(new Vector3((s.x - Screen.width / 2f) * s.z / f, (s.y - Screen.height / 2f) * s.z / f, s.z));
        }
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 far = ScreenToWorldPoint(new Vector3(s.x, s.y, 1f));
            Vector3 origin = orthographic ? ScreenToWorldPoint(new Vector3(s.x, s.y, 0f)) : transform.position;
            return new Ray(origin, (far - origin).normalized);
        }
    }
}
