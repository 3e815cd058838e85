// Stand-in for the Unity engine: textures, materials, meshes, renderers, lights (plain value holders)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, BGRA32 = 14 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public class Texture : Object
    {
        internal int m_Width, m_Height;
        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        byte[] m_Data;
        Color[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// The linear flag is ignored, while in Unity it selects linear rather than sRGB color
        /// space.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear) : this(width, height, format, mipChain) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            this.format = format;
        }

        public TextureFormat format { get; private set; }

        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            int w, h;
            if (!ImageSize(data, out w, out h))
            {
                m_Width = m_Height = 8;
                m_Data = null;
                return false;
            }
            // The bytes are kept but never decoded, so later pixel reads give default colors
            // rather than the image's, as Unity would.
            m_Data = data;
            m_Width = w;
            m_Height = h;
            m_Pixels = null;
            return true;
        }

        // width and height from a PNG or JPEG header
        internal static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF)
                    {
                        i++;
                        continue;
                    }
                    byte marker = d[i + 1];
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }

        /// <summary>
        /// This returns the bytes last given to LoadImage unchanged (empty if none), whatever
        /// format is asked for and whatever SetPixel calls came after. Unity encodes the current
        /// pixels.
        /// </summary>
        public byte[] EncodeToPNG() { return m_Data ?? new byte[0]; }
        public byte[] EncodeToJPG() { return m_Data ?? new byte[0]; }
        public byte[] EncodeToJPG(int quality) { return EncodeToJPG(); }
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        Color[] Pixels
        {
            get
            {
                if (m_Pixels == null || m_Pixels.Length != m_Width * m_Height) m_Pixels = new Color[Math.Max(0, m_Width * m_Height)];
                return m_Pixels;
            }
        }
        public Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0) return Color.clear;
            // Out-of-range coordinates are always clamped, while Unity wraps them when wrapMode is
            // Repeat.
            return Pixels[Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1)];
        }
        public void SetPixel(int x, int y, Color c)
        {
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) Pixels[y * m_Width + x] = c;
        }
        public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
        public void SetPixels(Color[] colors) { SetPixels(0, 0, m_Width, m_Height, colors); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
            return r;
        }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null) return;
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth && j * blockWidth + i < colors.Length; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
            }
        }
        /// <summary>
        /// This samples one pixel with no interpolation, unlike Unity's bilinear filtering.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) { return GetPixel((int)(u * m_Width), (int)(v * m_Height)); }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public bool Resize(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = null;
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
        }
        public static RenderTexture active { get; set; }
        public bool Create() { return true; }
        public void Release() { }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader, while Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (KeyValuePair<string, object> p in source.m_Values) m_Values[p.Key] = p.Value;
        }
        internal override Object Copy() { return new Material(this); }

        public Shader shader { get; set; }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        /// <summary>
        /// This is stored apart from SetTextureOffset, while in Unity it is the "_MainTex" offset.
        /// </summary>
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public int renderQueue { get; set; } = 2000;

        T Get<T>(string key, T def)
        {
            object v;
            return m_Values.TryGetValue(key, out v) && v is T ? (T)v : def;
        }
        /// <summary>
        /// Only properties set on this material count, while Unity answers from the shader's
        /// properties.
        /// </summary>
        public bool HasProperty(string name) { return m_Values.ContainsKey(name); }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTexture(string name, Texture value) { m_Values[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetColor(string name, Color value) { m_Values[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetTextureOffset(string name, Vector2 value) { m_Values[name + "_ST_Offset"] = value; }
        public Vector2 GetTextureOffset(string name) { return Get(name + "_ST_Offset", Vector2.zero); }
        public void CopyPropertiesFromMaterial(Material mat)
        {
            foreach (KeyValuePair<string, object> p in mat.m_Values) m_Values[p.Key] = p.Value;
        }
        public void SetFloat(string name, float value) { m_Values[name] = value; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public void Optimize() { }
        public int[] triangles { get; set; } = new int[0];
        public Color[] colors { get; set; } = new Color[0];
        public Bounds bounds { get; set; }
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
        /// <summary>
        /// Normals survive Clear here, while Unity's Clear drops all vertex data.
        /// </summary>
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; colors = new Color[0]; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
    }

    public class MeshFilter : Component
    {
        /// <summary>
        /// The same mesh is returned as sharedMesh, while Unity's mesh getter gives the object its
        /// own copy of a shared mesh.
        /// </summary>
        public Mesh mesh { get; set; } = new Mesh();
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = { new Material((Shader)null) };

        public bool enabled { get; set; } = true;
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public Material material
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }
        /// <summary>
        /// sharedMaterial and material are one object here, while Unity's material getter makes a
        /// per-renderer copy.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return m_Materials; } set { m_Materials = value ?? new Material[0]; } }
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> m_BlendShapes = new Dictionary<int, float>();
        public Mesh sharedMesh { get; set; }
        public void SetBlendShapeWeight(int index, float value) { m_BlendShapes[index] = value; }
        public float GetBlendShapeWeight(int index) { float v; return m_BlendShapes.TryGetValue(index, out v) ? v : 0f; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2 }

    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Directional;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float spotAngle { get; set; } = 30f;
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }

    public sealed class Skybox : Behaviour
    {
        public Material material { get; set; }
    }

    public struct LayerMask
    {
        static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public static int NameToLayer(string layerName)
        {
            int i = s_Names.IndexOf(layerName);
            if (i >= 0) return i;
            if (string.IsNullOrEmpty(layerName) || s_Names.Count >= 32) return -1;
            // An unknown name is added as a new layer, while Unity returns -1 for it.
            s_Names.Add(layerName);
            return s_Names.Count - 1;
        }
        public static string LayerToName(int layer) { return layer >= 0 && layer < s_Names.Count ? s_Names[layer] : ""; }
    }
}
