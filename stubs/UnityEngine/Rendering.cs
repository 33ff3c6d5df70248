// Stand-in for UnityEngine's rendering types: Sprite, Texture2D, SpriteRenderer, Camera (a plain
// orthographic mapping), Material, Canvas and the render pipeline settings. State only: nothing is drawn.
using System;
using System.IO;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;
    }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture2D : Texture
    {
        Color32[] m_Pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width; this.height = height;
            m_Pixels = new Color32[width * height];
        }
        public static Texture2D whiteTexture => Filled(Color.white);
        public static Texture2D blackTexture => Filled(Color.black);
        public static Texture2D linearGrayTexture => Filled(Color.gray);
        static Texture2D Filled(Color c) { var t = new Texture2D(4, 4); for (int i = 0; i < t.m_Pixels.Length; i++) t.m_Pixels[i] = c; return t; }
        public void LoadRawTextureData(byte[] data)
        {
            for (int i = 0; i < m_Pixels.Length && i * 4 + 3 < data.Length; i++)
                m_Pixels[i] = new Color32(data[i * 4], data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3]);
        }
        /// <summary>
        /// Nothing is decoded and the texture keeps its size and pixels, whereas Unity parses PNG
        /// or JPG data and resizes the texture.
        /// </summary>
        public bool LoadImage(byte[] data) => true;
        public void SetPixel(int x, int y, Color c) => m_Pixels[y * width + x] = c;
        public Color GetPixel(int x, int y) => m_Pixels[y * width + x];
        public void SetPixels(Color[] colors) { for (int i = 0; i < colors.Length && i < m_Pixels.Length; i++) m_Pixels[i] = colors[i]; }
        public Color[] GetPixels() => Array.ConvertAll(m_Pixels, c => (Color)c);
        public Color32[] GetPixels32() => (Color32[])m_Pixels.Clone();
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        /// <summary>
        /// The PNG is all black at the texture's size and the stored pixels are not encoded, unlike
        /// Unity.
        /// </summary>
        public byte[] EncodeToPNG() => ImageFiles.BlankPng(width, height);
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public float pixelsPerUnit = 100f;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        /// <summary>A blank placeholder for art that doesn't ship.</summary>
        public static Sprite Blank(string name) => new Sprite { name = name, texture = new Texture2D(1, 1), rect = new Rect(0, 0, 100, 100) };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
    }

    public class Shader : Object
    {
        /// <summary>
        /// A new shader with that name is always returned, never null, whereas Unity returns null
        /// for an unknown shader.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name.GetHashCode();
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        readonly System.Collections.Generic.Dictionary<string, object> m_Props = new System.Collections.Generic.Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// mainTexture is not copied here, unlike Unity's copy constructor, which copies all
        /// properties.
        /// </summary>
        public Material(Material source) { shader = source.shader; color = source.color; foreach (var p in source.m_Props) m_Props[p.Key] = p.Value; }
        public void SetFloat(string name, float value) => m_Props[name] = value;
        public float GetFloat(string name) => m_Props.TryGetValue(name, out object v) ? (float)v : 0f;
        public void SetColor(string name, Color value) => m_Props[name] = value;
        public Color GetColor(string name) => m_Props.TryGetValue(name, out object v) ? (Color)v : Color.white;
        public void SetInt(string name, int value) => m_Props[name] = (float)value;
        public int GetInt(string name) => (int)GetFloat(name);
        public void SetTexture(string name, Texture value) => m_Props[name] = value;
        public void SetVector(string name, Vector4 value) => m_Props[name] = value;
        public bool HasProperty(string name) => m_Props.ContainsKey(name);
        /// <summary>
        /// Keywords share the property dictionary, so an enabled keyword also makes HasProperty
        /// true for its name, unlike Unity.
        /// </summary>
        public void EnableKeyword(string k) => m_Props[k] = 1f;
        public void DisableKeyword(string k) => m_Props.Remove(k);
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isVisible => m_Enabled && gameObject.activeInHierarchy;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        public Material sharedMaterial;
        /// <summary>
        /// The shared material itself is returned, created if there is none, whereas Unity's
        /// material getter hands back a per-renderer copy.
        /// </summary>
        public Material material { get => sharedMaterial ??= new Material((Shader)null); set => sharedMaterial = value; }
        public Material[] materials { get => new[] { material }; set => sharedMaterial = value.Length > 0 ? value[0] : null; }
        /// <summary>
        /// Bounds are centred on the transform position and ignore rotation and the sprite pivot,
        /// unlike Unity.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.Scale(LocalSize(), transform.lossyScale));
        internal virtual Vector3 LocalSize() => Vector3.one;
    }

    public enum SpriteDrawMode { Simple, Sliced, Tiled }
    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        public Vector2 size = Vector2.one;
        public SpriteDrawMode drawMode;
        public SpriteMaskInteraction maskInteraction;
        /// <summary>
        /// The sprite's size wins in every draw mode, whereas Unity uses size for Sliced and Tiled
        /// sprites.
        /// </summary>
        internal override Vector3 LocalSize() => sprite != null ? sprite.bounds.size : (Vector3)size;
    }

    public class SpriteMask : Renderer
    {
        public Sprite sprite;
        public bool isCustomRangeActive;
        public int frontSortingOrder, backSortingOrder;
    }

    public class MeshRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        public int positionCount;
        public float startWidth, endWidth;
        public Color startColor, endColor;
        Vector3[] m_Positions = new Vector3[0];
        public void SetPosition(int index, Vector3 p) { if (index >= m_Positions.Length) Array.Resize(ref m_Positions, index + 1); m_Positions[index] = p; }
        public Vector3 GetPosition(int index) => m_Positions[index];
        public void SetPositions(Vector3[] p) { m_Positions = (Vector3[])p.Clone(); positionCount = p.Length; }
    }
    public class TrailRenderer : Renderer { public float time; public bool emitting = true; public void Clear() { } }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// <summary>An orthographic camera: world units map to pixels by orthographicSize and Screen.height.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// When no camera is tagged MainCamera, this falls back to any camera, whereas Unity
        /// returns null.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().Length == 0 ? null : Array.Find(FindObjectsOfType<Camera>(), c => c.CompareTag("MainCamera")) ?? FindObjectOfType<Camera>();
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public Color backgroundColor = Color.black;
        public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
        public int cullingMask = -1;
        public float depth;
        public RenderTexture targetTexture;
        public Rect rect = new Rect(0, 0, 1, 1);
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        /// <summary>
        /// The whole screen is used, ignoring rect and targetTexture, unlike Unity.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;
        float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        /// <summary>
        /// The mapping is always orthographic, even with orthographic false, and ignores camera
        /// rotation, unlike Unity.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.y - c.y) / UnitsPerPixel + Screen.height / 2f, w.z - c.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(ViewportToScreenPoint(p));
        public Vector3 WorldToViewportPoint(Vector3 w) => ScreenToViewportPoint(WorldToScreenPoint(w));
        /// <summary>
        /// The ray always points along world forward, ignoring camera rotation, unlike Unity.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(p), Vector3.forward);
        public void Render() { }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public float scaleFactor = 1f;
        public int sortingOrder;
        public bool overrideSorting;
        public string sortingLayerName = "Default";
        public Canvas rootCanvas { get { Canvas c = this; foreach (Canvas p in GetComponentsInParent<Canvas>(true)) c = p; return c; } }
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }

    /// <summary>
    /// GetColor is fixed at white and SetAlpha is ignored, unlike Unity.
    /// </summary>
    public class CanvasRenderer : Component { public Color GetColor() => Color.white; public void SetAlpha(float a) { } }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public class GUIStyle { public int fontSize; }
    public class GUISkin { public GUIStyle label = new GUIStyle(); }
    /// <summary>Immediate-mode GUI: OnGUI is not called by the stand-in, and nothing is drawn.</summary>
    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;
        public static GUISkin skin = new GUISkin();
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static void Label(Rect position, string text) { }
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank PNG of the screen's size at the path asked for.</summary>
        public static void CaptureScreenshot(string filename) => CaptureScreenshot(filename, 1);
        public static void CaptureScreenshot(string filename, int superSize)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(filename));
            Directory.CreateDirectory(dir);
            // The file is written at once and is blank, whereas Unity captures the rendered frame
            // at the end of the frame.
            File.WriteAllBytes(filename, ImageFiles.BlankPng(Screen.width * Math.Max(superSize, 1), Screen.height * Math.Max(superSize, 1)));
        }
    }

    internal static class ImageFiles
    {
        /// <summary>A valid PNG of the given size, all black.</summary>
        internal static byte[] BlankPng(int width, int height)
        {
            width = Math.Max(width, 1); height = Math.Max(height, 1);
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++) { raw.WriteByte(0); raw.Write(new byte[width * 3], 0, width * 3); }
            var z = new MemoryStream();
            using (var zl = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(zl);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            WriteBE(ihdr, 0, width); WriteBE(ihdr, 4, height); ihdr[8] = 8; ihdr[9] = 2;
            Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void WriteBE(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4]; WriteBE(len, 0, data.Length); s.Write(len);
            byte[] td = new byte[4 + data.Length];
            System.Text.Encoding.ASCII.GetBytes(type).CopyTo(td, 0); data.CopyTo(td, 4);
            s.Write(td);
            var crc = new byte[4]; WriteBE(crc, 0, (int)Crc(td)); s.Write(crc);
        }
        static uint Crc(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in data) { c ^= b; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; }
            return c ^ 0xFFFFFFFF;
        }
    }
}

namespace UnityEngine.Rendering
{
    public class RenderPipelineAsset : ScriptableObject { }
    public static class GraphicsSettings
    {
        public static RenderPipelineAsset defaultRenderPipeline;
        public static RenderPipelineAsset renderPipelineAsset { get => defaultRenderPipeline; set => defaultRenderPipeline = value; }
    }
    public class VolumeProfile : ScriptableObject { }
    public class Volume : Behaviour
    {
        public float weight = 1f;
        public bool isGlobal = true;
        public VolumeProfile profile, sharedProfile;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class UniversalRenderPipelineAsset : RenderPipelineAsset { }
    public class Light2D : Behaviour { public float intensity = 1f; public Color color = Color.white; }
}
