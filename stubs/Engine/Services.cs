// Stand-in for Unity's engine services (not Unity itself): input, screen, application, log, resources, copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }

        /// <summary>The host presses (true) or releases (false) a key, mouse button ("Mouse0") or virtual button.</summary>
        public static void Set(string key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed && held.Remove(key)) up.Add(key);
        }
        internal static void EndFrame() { down.Clear(); up.Clear(); }

        public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
        public static bool GetKeyUp(KeyCode key) => up.Contains(key.ToString());
        public static bool GetMouseButtonDown(int button) => down.Contains("Mouse" + button);
        /// <summary>
        /// An unknown button name simply reads false here, where Unity throws an ArgumentException
        /// for a button not set up in the Input Manager.
        /// </summary>
        public static bool GetButtonDown(string name) => down.Contains(name);
        /// <summary>
        /// Axes jump straight to -1, 0 or 1 with no sensitivity or gravity smoothing, unlike
        /// Unity's GetAxis, which ramps toward the pressed value; an unknown axis name reads 1
        /// while a key of that name is held, where Unity throws an ArgumentException for an axis
        /// not set up.
        /// </summary>
        public static float GetAxis(string axis)
        {
            switch (axis)
            {
                case "Horizontal": return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0);
                case "Vertical": return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1 : 0);
                case "Mouse ScrollWheel": return mouseScrollDelta.y;
                default: return held.Contains(axis) ? 1 : 0;
            }
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Mouse0, Mouse1, Mouse2
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        // A full-screen or resolution switch happens when the frame ends (Host.Frame calls EndFrame), as in the player.
        static bool full;
        static (int w, int h)? pendingSize;
        static bool? pendingFull;
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get => full; set => pendingFull = value; }
        /// <summary>In a window, the desktop's resolution; in full screen, the game's.</summary>
        public static Resolution currentResolution => full ? new Resolution { width = width, height = height, refreshRate = 60 } : new Resolution { width = 1920, height = 1080, refreshRate = 60 };
        public static void SetResolution(int w, int h, bool full) { pendingSize = (w, h); fullScreen = full; }
        internal static void EndFrame()
        {
            if (pendingSize is (int w, int h)) { width = w; height = h; pendingSize = null; }
            if (pendingFull is bool f) { full = f; pendingFull = null; }
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer }

    public static class Application
    {
        /// <summary>
        /// Unity's player points dataPath at the game's _Data folder beside the executable; this
        /// stub uses an Assets folder under the working directory.
        /// </summary>
        public static string dataPath => Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        /// <summary>
        /// Unity's player keeps persistentDataPath in a per-user folder named for the company and
        /// product; here it is SaveData under the working directory.
        /// </summary>
        public static string persistentDataPath => Path.Combine(Directory.GetCurrentDirectory(), "SaveData");
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static void Quit() { Debug.Log("Application.Quit"); Host.Quit(); }
        /// <summary>
        /// Only logs the address; Unity opens it in the default browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
    }

    public enum GraphicsDeviceType { Null, OpenGLCore }
    public static class SystemInfo
    {
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static string processorType => Environment.Is64BitOperatingSystem ? "x86_64" : "x86";
        public static string graphicsDeviceName => "Null Device";
        public static GraphicsDeviceType graphicsDeviceType => GraphicsDeviceType.Null;
        public static int systemMemorySize => 1024;
    }

    public static class Debug
    {
        static readonly object gate = new object();
        static StreamWriter log;
        /// <summary>Log lines go to Player.log in the working folder; the host may also watch them.</summary>
        public static event Action<string> Logged;
        static void Write(string kind, object message)
        {
            string line = (kind == "" ? "" : kind + ": ") + (message?.ToString() ?? "Null");
            lock (gate) { if (log == null) log = new StreamWriter("Player.log", true) { AutoFlush = true }; log.WriteLine(line); }
            Logged?.Invoke(line);
        }
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogError(object message) => Write("Error", message);
        public static void LogException(Exception e) => Write("Exception", e);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>The host registers an asset under its Resources path.</summary>
        public static void Register(string path, Object asset) => assets[path] = asset;
        public static Object Load(string path) => assets.TryGetValue(path, out Object o) ? o : null;
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var all = new List<Object>();
            foreach (GameObject go in Host.AllObjects())
            {
                if (type.IsInstanceOfType(go)) all.Add(go);
                all.AddRange(go.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
            }
            all.AddRange(assets.Values.Where(a => type.IsInstanceOfType(a) && !all.Contains(a)));
            return all.ToArray();
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    /// <summary>Instantiate: copies a hierarchy, its components' serialized fields, references inside the copy pointing into the copy.</summary>
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original is Component comp) return ((GameObject)Clone(comp.gameObject, parent, position, rotation)).GetComponent(comp.GetType());
            if (!(original is GameObject source))
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            Scene scene = Host.CreationScene;
            Host.CreationScene = Host.ActiveScene;
            GameObject result = CopyTree(source.transform, map);
            Host.CreationScene = scene;
            result.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component).ToList()) CopyFields(pair.Key, pair.Value, map);
            if (parent != null) result.transform.SetParent(parent, false);
            if (position.HasValue) result.transform.position = position.Value;
            if (rotation.HasValue) result.transform.rotation = rotation.Value;
            result.sceneField = parent != null ? parent.root.gameObject.sceneField : Host.ActiveScene;
            if (!Host.IsPrefab(result) && result.activeInHierarchy) Host.OnActivated(result);
            return result;
        }

        static GameObject CopyTree(Transform t, Dictionary<Object, Object> map)
        {
            GameObject src = t.gameObject;
            var go = new GameObject(src.name, t is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]) { tag = src.tag, layer = src.layer };
            go.SetActiveQuiet(src.activeSelf);
            map[src] = go;
            map[t] = go.transform;
            foreach (Component c in src.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in t.children.ToList())
            {
                GameObject childCopy = CopyTree(child, map);
                childCopy.transform.parentField = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly && t.Assembly != typeof(Object).Assembly) continue;
                    bool engine = t.Assembly == typeof(Object).Assembly;
                    if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
                }
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Map(f.GetValue(from), map));
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Map(arr.GetValue(i), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(Map(item, map));
                    return copy;
                case ICloneable c when !(value is string): return c.Clone();
                // Plain class instances that are not arrays, generic lists or ICloneable come back
                // as the same reference, so a copy shares nested serializable objects with its
                // original, unlike Unity's Instantiate, which copies them by value.
                default: return value;
            }
        }
    }
}
