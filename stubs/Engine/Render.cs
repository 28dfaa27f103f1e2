// Stand-in for Unity's rendering side (not Unity itself): no renderer draws; assets, cameras and textures keep their state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly List<string> ids = new List<string>();
        /// <summary>
        /// Every name gives a new Shader in this stub, unlike Unity, which returns null for a
        /// shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) { if (!ids.Contains(name)) ids.Add(name); return ids.IndexOf(name); }
        internal static string NameOf(int id) => ids[id];
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }
        public Color color { get => GetColor("_Color"); set => props["_Color"] = value; }
        public Texture mainTexture { get => props.TryGetValue("_MainTex", out object t) ? (Texture)t : null; set => props["_MainTex"] = value; }
        public Color GetColor(string p) => props.TryGetValue(p, out object c) ? (Color)c : Color.white;
        /// <summary>
        /// _Color and _MainTex count as present whatever the shader here, unlike Unity, where it
        /// depends on the shader's properties.
        /// </summary>
        public bool HasProperty(string p) => props.ContainsKey(p) || p == "_Color" || p == "_MainTex";
        public void SetFloat(string p, float v) => props[p] = v;
        public void SetFloat(int id, float v) => props[Shader.NameOf(id)] = v;
        public float GetFloat(string p) => props.TryGetValue(p, out object v) ? (float)v : 0f;
        public void SetVector(string p, Vector4 v) => props[p] = v;
        public void SetTextureScale(string p, Vector2 v) => props[p + "_ST.scale"] = v;
        public Vector2 GetTextureScale(string p) => props.TryGetValue(p + "_ST.scale", out object v) ? (Vector2)v : Vector2.one;
        public void SetTextureOffset(string p, Vector2 v) => props[p + "_ST.offset"] = v;
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    /// <summary>A texture held as pixels, rows from the bottom up as Unity keeps them.</summary>
    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// format and mipChain are ignored in this stub, unlike Unity, which keeps them as the
        /// texture's format and mip levels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width; this.height = height;
            pixels = Enumerable.Repeat(new Color(1, 1, 1, 1), width * height).ToArray();
        }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) { if (colors.Length != pixels.Length) throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of the texture"); pixels = (Color[])colors.Clone(); }
        /// <summary>
        /// Empty in this stub, so SetPixels takes effect at once, unlike Unity, where changes reach
        /// rendering only after Apply.
        /// </summary>
        public void Apply() { }

        public bool LoadImage(byte[] data)
        {
            try
            {
                using (var bmp = new System.Drawing.Bitmap(new MemoryStream(data)))
                {
                    width = bmp.Width; height = bmp.Height;
                    pixels = new Color[width * height];
                    for (int y = 0; y < height; y++)
                        for (int x = 0; x < width; x++)
                        {
                            System.Drawing.Color c = bmp.GetPixel(x, height - 1 - y);
                            pixels[y * width + x] = new Color(c.R / 255f, c.G / 255f, c.B / 255f, c.A / 255f);
                        }
                }
                return true;
            }
            catch (ArgumentException) { return false; }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name ?? "" };
    }

    public static class ScreenCapture
    {
        /// <summary>No renderer: writes a blank PNG of the screen's size; a relative path is taken from the player's folder
        /// (the working folder, which holds Assets/), as Unity takes it from the executable's folder.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.GetFullPath(filename.Replace('\\', '/')); // Windows' separator, as the game's paths use it
            using (var bmp = new System.Drawing.Bitmap(Screen.width, Screen.height))
            {
                using (var g = System.Drawing.Graphics.FromImage(bmp)) g.Clear(System.Drawing.Color.Black);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                bmp.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }
        }
    }

    public class Mesh : Object
    {
        /// <summary>
        /// Plain fields keep the very array assigned, unlike Unity's Mesh properties, which copy
        /// the arrays on get and set.
        /// </summary>
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// mesh gives the shared mesh itself in this stub, unlike Unity, which makes and returns a
        /// copy for this filter.
        /// </summary>
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        public Material sharedMaterial { get => sharedMaterials.FirstOrDefault(); set => sharedMaterials = new[] { value }; }
        public Material material
        {
            // material returns the first shared material itself here, unlike Unity, which
            // instantiates a copy for this renderer on first access.
            get { if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material((Shader)null) { name = "Default-Material" } }; return sharedMaterials[0]; }
            set { if (sharedMaterials.Length == 0) sharedMaterials = new[] { value }; else sharedMaterials[0] = value; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class TrailRenderer : Renderer
    {
        public float time = 5, startWidth = 1, endWidth = 1;
        public Color startColor = Color.white, endColor = Color.white;
    }
    public class ParticleSystem : Component
    {
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public Color color = Color.white;
    }

    public class Animation : Behaviour
    {
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
    }

    /// <summary>A curve through its keys (Hermite with flat tangents, as new keys have).</summary>
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            if (t >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
            int i = 0;
            while (keys[i + 1].time < t) i++;
            Keyframe a = keys[i], b = keys[i + 1];
            float dt = b.time - a.time;
            if (dt <= 0) return b.value;
            float s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * a.outTangent * dt + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * b.inTangent * dt;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, orthographicSize = 5, depth;
        public bool orthographic;
        public static Camera main => Host.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        float Aspect => (float)Screen.width / Screen.height;
        float HalfHeight(float depth) => orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(v.z);
            if (h == 0) h = 1e-6f;
            return new Vector3((v.x / (h * Aspect) + 1) * 0.5f * Screen.width, (v.y / h + 1) * 0.5f * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float h = HalfHeight(s.z);
            var v = new Vector3((s.x / Screen.width * 2 - 1) * h * Aspect, (s.y / Screen.height * 2 - 1) * h, s.z);
            return transform.position + transform.rotation * v;
        }
    }
}
