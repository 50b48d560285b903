// Stand-in for the Unity engine's services (not Unity's code): input, time, screen, log, resources, application,
// camera, physics and the plain components the scripts touch.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    /// <summary>Mouse state the host sets before each frame.</summary>
    public static class Input
    {
        static bool _button, _wasButton, _down, _up;
        public static Vector3 mousePosition;
        public static void SetMouse(bool pressed, Vector3 position) { _button = pressed; mousePosition = position; }
        /// <summary>
        /// Only button 0 is tracked here, so any other button number always reads false, whereas
        /// Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && _button; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }
        internal static void BeginFrame() { _down = _button && !_wasButton; _up = !_button && _wasButton; }
        internal static void EndFrame() { _wasButton = _button; }
        internal static void Reset() { _button = _wasButton = _down = _up = false; mousePosition = Vector3.zero; }
    }

    /// <summary>A fixed 60 frames a second.</summary>
    public static class Time
    {
        public const float FrameTime = 1f / 60f;
        public static float timeScale = 1f;
        static double _time;
        public static float time { get { return (float)_time; } }
        /// <summary>
        /// This value is worked out from frameCount at 60 a second, unlike Unity, where it is real
        /// elapsed time regardless of frame rate.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)(frameCount / 60.0); } }
        public static int frameCount { get; private set; }
        /// <summary>
        /// This is always 1/60 times timeScale, whereas Unity measures how long the last frame
        /// actually took.
        /// </summary>
        public static float deltaTime { get { return FrameTime * timeScale; } }
        public static float unscaledDeltaTime { get { return FrameTime; } }
        internal static void EndFrame() { _time += timeScale / 60.0; frameCount++; }
        internal static void Reset() { timeScale = 1f; _time = 0; frameCount = 0; }
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Warnings and errors are written to the console exactly like Log, with no severity,
        /// whereas Unity marks them as warnings and errors.
        /// </summary>
        public static void LogWarning(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
        public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
    }

    /// <summary>Text assets come from the build's Resources folder; prefabs and sprites from what the host registered.</summary>
    public static class Resources
    {
        internal static Dictionary<string, Object[]> registry = new Dictionary<string, Object[]>();
        public static void Register(string path, params Object[] assets) { registry[path] = assets; }

        public static Object Load(string path) { return Load<Object>(path); }
        public static T Load<T>(string path) where T : Object
        {
            if (registry.TryGetValue(path, out var assets))
                foreach (var a in assets)
                {
                    if (a is T t) return t;
                    if (a is GameObject go && typeof(Component).IsAssignableFrom(typeof(T))) return go.GetComponent<T>();
                }
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
            }
            return null;
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return registry.TryGetValue(path, out var assets) ? assets.OfType<T>().ToArray() : new T[0];
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>Set by the host (tests point it at a temp folder); GAME_DATA_PATH, else a folder beside the program.</summary>
        public static string persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "PersistentData");
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string lastOpenedURL;
        /// <summary>
        /// This only records and logs the address and opens nothing, unlike Unity, which passes it
        /// to the system to open.
        /// </summary>
        public static void OpenURL(string url) { lastOpenedURL = url; Debug.Log("OpenURL " + url); }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
    }
    public class Sprite : Object { }
    public class Texture : Object { }
    public class Material : Object { }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }
    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    /// <summary>Orthographic; turns about y by its transform's euler y.</summary>
    public class Camera : Behaviour
    {
        public static Camera main;
        public float orthographicSize = 5f;
        /// <summary>
        /// The first Camera constructed becomes main, whereas Unity's Camera.main is the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public Camera() { if (main == null) main = this; }

        float Yaw { get { return transform.eulerAngles.y * Mathf.PI / 180f; } }
        Vector3 Right { get { return new Vector3(Mathf.Cos(Yaw), 0, -Mathf.Sin(Yaw)); } }
        Vector3 Forward { get { return new Vector3(Mathf.Sin(Yaw), 0, Mathf.Cos(Yaw)); } }
        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            float x = d.x * Right.x + d.z * Right.z;
            float z = d.x * Forward.x + d.z * Forward.z;
            return new Vector3(0.5f + x / (2 * HalfWidth), 0.5f + d.y / (2 * orthographicSize), z);
        }
        public Ray ScreenPointToRay(Vector3 screen)
        {
            float x = (screen.x / Screen.width * 2 - 1) * HalfWidth;
            float y = (screen.y / Screen.height * 2 - 1) * orthographicSize;
            return new Ray(transform.position + Right * x + Vector3.up * y, Forward);
        }
    }

    public class Collider : Component { public bool enabled = true; }
    /// <summary>Axis-aligned box around its transform's position.</summary>
    public class BoxCollider : Collider { public Vector3 center; public Vector3 size = Vector3.one; }

    public static class Physics
    {
        /// <summary>
        /// Only BoxColliders are tested here, and their rotation and scale are ignored, whereas
        /// Unity tests every collider type against its rotated and scaled shape.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float best = float.MaxValue;
            foreach (var box in Engine.FindAll<BoxCollider>())
            {
                if (!box.enabled || !box.gameObject.activeInHierarchy) continue;
                Vector3 c = box.transform.position + box.center;
                float tMin = float.MinValue, tMax = float.MaxValue;
                bool miss = false;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] lo = { c.x - box.size.x / 2, c.y - box.size.y / 2, c.z - box.size.z / 2 };
                float[] hi = { c.x + box.size.x / 2, c.y + box.size.y / 2, c.z + box.size.z / 2 };
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(d[i]) < 1e-6f) { miss = o[i] < lo[i] || o[i] > hi[i]; continue; }
                    float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    tMin = Math.Max(tMin, Math.Min(t1, t2));
                    tMax = Math.Min(tMax, Math.Max(t1, t2));
                }
                if (!miss && tMax >= Math.Max(tMin, 0) && tMin < best) { best = tMin; hit.collider = box; }
            }
            return hit.collider != null;
        }
    }

    public class Rigidbody : Component { public bool useGravity; public bool isKinematic; public Vector3 velocity; }
    public class Light : Behaviour { }
    public class Renderer : Component { public bool enabled = true; public Material sharedMaterial; }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
    /// <summary>Keeps its bools and the state last played.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        public AnimatorCullingMode cullingMode;
        public string playing;
        public void SetBool(string name, bool value) { _bools[name] = value; }
        public bool GetBool(string name) { return _bools.TryGetValue(name, out var v) && v; }
        public void Play(string stateName) { playing = stateName; }
        internal override void OnCloned() { _bools = new Dictionary<string, bool>(_bools); }
    }
}

namespace UnityEngine
{
    public class AudioClip : Object { }
    /// <summary>Keeps the clip last played.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public int playCount;
        public void Play() { playCount++; }
    }
}

namespace UnityEngine
{
    public struct WebCamDevice { public string name; public bool isFrontFacing; }

    /// <summary>A device with one front camera; its rotation is the host's setting.</summary>
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices = { new WebCamDevice { name = "Front Camera", isFrontFacing = true } };
        public static int deviceRotationAngle = 90;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// This is always false, whereas Unity reports whether the device delivers its frames
        /// flipped.
        /// </summary>
        public bool videoVerticallyMirrored { get { return false; } }
        public int videoRotationAngle { get { return deviceRotationAngle; } }
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight) { name = deviceName; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
