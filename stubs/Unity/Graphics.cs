// Stand-in for Unity (UnityEngine): assets, renderers, lights, audio, camera and animation, kept as
// plain fields and flags (nothing is rendered or played), written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Sprite : Object { }
    public class Font : Object { }
    public class AudioClip : Object { public float length; }
    public class AnimationClip : Object
    {
        /// <summary>
        /// The length is a fixed value that scripts set and is never derived from the curves' keys,
        /// whereas Unity computes a clip's length from its curves.
        /// </summary>
        public float length = 1;
        /// <summary>
        /// Only the property name is kept, because SetCurve drops relativePath and type. Every
        /// curve therefore drives the animated object's own localPosition, while Unity binds each
        /// curve by its path and type.
        /// </summary>
        internal readonly List<(string property, AnimationCurve curve)> curves = new List<(string, AnimationCurve)>();
        /// <summary>A curve on the animated object's own Transform (relativePath ""): "localPosition.x", ".y" or ".z".</summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) => curves.Add((propertyName, curve));
    }

    /// <summary>A straight line between two keys, held at the end values outside them.</summary>
    public class AnimationCurve
    {
        float t0, v0, t1, v1;
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve { t0 = timeStart, v0 = valueStart, t1 = timeEnd, v1 = valueEnd };
        internal float Evaluate(float time) => time <= t0 ? v0 : time >= t1 ? v1 : v0 + (v1 - v0) * (time - t0) / (t1 - t0);
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = new Vector2(1, 1);
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetTexture(string name, Texture t) { textures[name] = t; }
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public int sortingOrder;
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public Color color = Color.white;
    }

    public class TextMesh : Component { public string text = ""; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only raises the flag. No sound plays, and isPlaying stays true until Pause or Stop,
        /// whereas Unity clears it once a non-looping clip has ended.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) => origin + direction * d;
    }

    /// <summary>A plain perspective camera looking along its local +z: no renderer.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public int cullingMask = -1;
        public static Camera main => Engine.Objects.Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        float Focal => Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
            return new Vector3(Screen.width / 2f + l.x / z * Focal, Screen.height / 2f + l.y / z * Focal, l.z);
        }
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 d = new Vector3((s.x - Screen.width / 2f) / Focal, (s.y - Screen.height / 2f) / Focal, 1);
            return new Ray(transform.position, transform.rotation * d);
        }
    }

    public sealed class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float time, speed = 1;
        public bool enabled;
        public float length => clip != null ? clip.length : 0;
    }

    /// <summary>Clips by name with their states; playing states advance by time until their length and set the position curves of their clip.</summary>
    public class Animation : Behaviour, ICloneHook
    {
        public AnimationClip clip;
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public void AddClip(AnimationClip c, string name)
        {
            states[name] = new AnimationState { name = name, clip = c };
            if (clip == null) clip = c;
        }
        public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;
        public bool isPlaying => states.Values.Any(s => s.enabled);
        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string name)
        {
            AnimationState s = this[name];
            if (s == null) { Debug.Log("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
            // The others stop and rewind; this one plays on from its time (which a script may have set).
            foreach (AnimationState o in states.Values) if (o != s) { o.enabled = false; o.time = 0; }
            s.enabled = true;
            return true;
        }
        /// <summary>
        /// fadeLength is ignored: the named state starts at once and the others stop and rewind,
        /// with no blend over time as in Unity.
        /// </summary>
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public void Stop() { foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0; } }

        internal static void StepAll(float dt)
        {
            foreach (Animation a in Engine.Objects.SelectMany(g => g.GetComponents()).OfType<Animation>().ToList())
                if (a.enabled)
                    foreach (AnimationState s in a.states.Values)
                        if (s.enabled)
                        {
                            s.time += dt * s.speed;
                            foreach (var (property, curve) in s.clip.curves)
                            {
                                Vector3 p = a.transform.localPosition;
                                p["xyz".IndexOf(property[property.Length - 1])] = curve.Evaluate(Math.Min(s.time, s.length));
                                a.transform.localPosition = p;
                            }
                            if (s.time >= s.length) { s.enabled = false; s.time = 0; }
                        }
        }

        void ICloneHook.Cloned(Dictionary<object, object> map)
        {
            states = states.ToDictionary(kv => kv.Key, kv => new AnimationState { name = kv.Value.name, clip = kv.Value.clip, speed = kv.Value.speed });
        }
    }

    public class GUIStyleState { public Color textColor = Color.white; }

    public class GUIStyle
    {
        public Font font;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUISkin : Object
    {
        public Font font;
        public GUIStyle button = new GUIStyle(), label = new GUIStyle(), box = new GUIStyle(), textField = new GUIStyle();
    }

    /// <summary>IMGUI: each frame's draws are recorded; that record is the screen the driver reads.</summary>
    public static class GUI
    {
        public sealed class Draw
        {
            public string kind, text, texture;
            public Rect rect, texCoords;
            public Color color;
            public override string ToString() => kind + " " + rect + " " + (texture != null ? "[" + texture + "] " : "") + text;
        }

        public static GUISkin skin = new GUISkin();
        public static Color color = Color.white;
        public static int depth;
        static List<Draw> current = new List<Draw>();
        static Vector2? tap;
        static string typed;
        static int typedField, fieldCount;
        /// <summary>What the last finished frame drew.</summary>
        public static IReadOnlyList<Draw> Drawn { get; private set; } = new List<Draw>();

        /// <summary>Driver: a touch on the interface at a GUI point (top-left origin), read by the next frame's buttons.</summary>
        public static void Tap(Vector2 guiPoint) { tap = guiPoint; }
        /// <summary>Driver: text typed into a text field of the next frame (0 = the first drawn).</summary>
        public static void Type(string text, int field = 0) { typed = text; typedField = field; }

        internal static void BeginFrame() { current = new List<Draw>(); color = Color.white; depth = 0; fieldCount = 0; }
        internal static void EndFrame() { Drawn = current; tap = null; }
        internal static void Clear() { current = new List<Draw>(); Drawn = current; tap = null; typed = null; skin = new GUISkin(); }

        static void Add(string kind, Rect r, string text, Texture tex) =>
            current.Add(new Draw { kind = kind, rect = r, text = text ?? "", texture = tex?.name, color = color });

        public static bool Button(Rect r, string text) => Pressed("button", r, text, null);
        public static bool Button(Rect r, Texture image) => Pressed("button", r, "", image);
        static bool Pressed(string kind, Rect r, string text, Texture tex)
        {
            Add(kind, r, text, tex);
            if (tap.HasValue && r.Contains(tap.Value)) { tap = null; return true; }
            return false;
        }
        public static void Label(Rect r, string text) => Add("label", r, text, null);
        /// <summary>
        /// The style is ignored in this stub, unlike Unity, which draws the label with it.
        /// </summary>
        public static void Label(Rect r, string text, GUIStyle style) => Add("label", r, text, null);
        public static void DrawTexture(Rect r, Texture image) => Add("texture", r, "", image);
        public static void DrawTextureWithTexCoords(Rect r, Texture image, Rect texCoords)
        {
            Add("bar", r, "", image);
            current[current.Count - 1].texCoords = texCoords;
        }
        public static string TextField(Rect r, string text, int maxLength)
        {
            if (typed != null && fieldCount++ == typedField) { text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed; typed = null; }
            Add("textfield", r, text, null);
            return text;
        }
    }
}
