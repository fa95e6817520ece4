// Stand-in for the Unity engine: rendering types (nothing is drawn; objects hold their values) and art assets.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum FogMode
    {
        Linear = 1,
        Exponential = 2,
        ExponentialSquared = 3
    }

    public enum LightmapsMode
    {
        NonDirectional = 0,
        CombinedDirectional = 1
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        DXT1 = 10,
        DXT5 = 12,
        ETC_RGB4 = 34,
        ETC2_RGBA8 = 47,
        ASTC_4x4 = 48
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
        Mirror = 2,
        MirrorOnce = 3
    }

    public enum SpriteMeshType
    {
        FullRect = 0,
        Tight = 1
    }

    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public virtual int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public virtual int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        public TextureWrapMode wrapMode { get; set; }

        public int anisoLevel { get; set; } = 1;
    }

    public sealed class Texture2D : Texture
    {
        byte[] m_Data = Array.Empty<byte>();

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            format = TextureFormat.RGBA32;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            format = textureFormat;
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
            : this(width, height, textureFormat, mipChain)
        {
        }

        internal Texture2D() : this(0, 0)
        {
        }

        public TextureFormat format { get; private set; }

        public int mipmapCount
        {
            get { return 1; }
        }

        public bool isReadable
        {
            get { return true; }
        }

        public static Texture2D whiteTexture
        {
            get { return new Texture2D(4, 4) { name = "UnityWhite" }; }
        }

        public static Texture2D blackTexture
        {
            get { return new Texture2D(4, 4) { name = "UnityBlack" }; }
        }

        public void LoadRawTextureData(byte[] data)
        {
            m_Data = data ?? Array.Empty<byte>();
        }

        public void LoadRawTextureData(IntPtr data, int size)
        {
        }

        public byte[] GetRawTextureData()
        {
            return m_Data;
        }

        // Keeps the bytes; the size is read from a PNG or JPEG header when there is one.
        public bool LoadImage(byte[] data)
        {
            return LoadImage(data, false);
        }

        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length == 0)
            {
                return false;
            }
            m_Data = data;
            if (data.Length > 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                m_Width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                m_Height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 9 < data.Length;)
                {
                    if (data[i] != 0xFF)
                    {
                        break;
                    }
                    byte marker = data[i + 1];
                    int len = (data[i + 2] << 8) | data[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC3)
                    {
                        m_Height = (data[i + 5] << 8) | data[i + 6];
                        m_Width = (data[i + 7] << 8) | data[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
                return true;
            }
            // Not an image Unity reads: it shows the 8x8 "missing" texture.
            m_Width = 8;
            m_Height = 8;
            return false;
        }

        public byte[] EncodeToPNG()
        {
            return m_Data;
        }

        public byte[] EncodeToJPG()
        {
            return m_Data;
        }

        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
        }

        public bool Resize(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            return true;
        }

        public Color GetPixel(int x, int y)
        {
            return Color.white;
        }

        public void SetPixel(int x, int y, Color color)
        {
        }

        public Color[] GetPixels()
        {
            Color[] c = new Color[Math.Max(0, m_Width * m_Height)];
            for (int i = 0; i < c.Length; i++)
            {
                c[i] = Color.white;
            }
            return c;
        }

        public void SetPixels(Color[] colors)
        {
        }

        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
        {
            // Side by side in one row, each a fraction of the width.
            int n = textures != null ? textures.Length : 0;
            Rect[] rects = new Rect[n];
            int w = 0;
            int h = 0;
            foreach (Texture2D t in textures ?? Array.Empty<Texture2D>())
            {
                w += t != null ? t.width : 0;
                h = Math.Max(h, t != null ? t.height : 0);
            }
            float x = 0f;
            for (int i = 0; i < n; i++)
            {
                float tw = textures[i] != null ? textures[i].width : 0f;
                rects[i] = new Rect(w > 0 ? x / w : 0f, 0f, w > 0 ? tw / w : 0f, 1f);
                x += tw;
            }
            m_Width = Math.Min(w, maximumAtlasSize);
            m_Height = Math.Min(h, maximumAtlasSize);
            return rects;
        }

        public Rect[] PackTextures(Texture2D[] textures, int padding)
        {
            return PackTextures(textures, padding, 2048);
        }
    }

    public sealed class Sprite : Object
    {
        public Sprite()
        {
        }

        public Texture2D texture { get; internal set; }

        public Rect rect { get; internal set; } = new Rect(0f, 0f, 100f, 100f);

        public Rect textureRect
        {
            get { return rect; }
        }

        public Vector2 pivot { get; internal set; } = new Vector2(50f, 50f);

        public Vector4 border { get; internal set; }

        public float pixelsPerUnit { get; internal set; } = 100f;

        public Bounds bounds
        {
            get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            s.pixelsPerUnit = pixelsPerUnit;
            s.name = texture != null ? texture.name : string.Empty;
            return s;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
        {
            return Create(texture, rect, pivot, pixelsPerUnit);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            Sprite s = Create(texture, rect, pivot, pixelsPerUnit);
            s.border = border;
            return s;
        }

        // A blank sprite of the given name (placeholder art).
        internal static Sprite Blank(string name)
        {
            Sprite s = new Sprite();
            s.name = name;
            s.texture = new Texture2D(100, 100) { name = name };
            return s;
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();

        internal Shader()
        {
        }

        // Any name finds a shader object of that name (no shader code here).
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            lock (s_Shaders)
            {
                Shader s;
                if (!s_Shaders.TryGetValue(name, out s))
                {
                    s = new Shader();
                    s.name = name;
                    s_Shaders[name] = s;
                }
                return s;
            }
        }

        public static int PropertyToID(string name)
        {
            lock (s_Ids)
            {
                int id;
                if (!s_Ids.TryGetValue(name, out id))
                {
                    id = s_Ids.Count + 1;
                    s_Ids[name] = id;
                }
                return id;
            }
        }

        internal static string NameOf(int id)
        {
            lock (s_Ids)
            {
                foreach (var kv in s_Ids)
                {
                    if (kv.Value == id)
                    {
                        return kv.Key;
                    }
                }
            }
            return "#" + id;
        }

        public bool isSupported
        {
            get { return true; }
        }

        public int renderQueue { get; set; } = 2000;

        public static void SetGlobalFloat(string name, float value)
        {
        }

        public static void SetGlobalColor(string name, Color value)
        {
        }

        public static void SetGlobalVector(string name, Vector4 value)
        {
        }

        public static void SetGlobalTexture(string name, Texture value)
        {
        }

        public static void EnableKeyword(string keyword)
        {
        }

        public static void DisableKeyword(string keyword)
        {
        }
    }

    public class Material : Object
    {
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        HashSet<string> m_Keywords = new HashSet<string>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : string.Empty;
        }

        public Material(Material source)
        {
            CopyPropertiesFromMaterial(source);
            shader = source.shader;
            name = source.name;
        }

        internal Material()
        {
        }

        internal override void OnCloned(Object source)
        {
            // Instantiate(material): the copy has its own property tables.
            m_Colors = new Dictionary<string, Color>(m_Colors);
            m_Floats = new Dictionary<string, float>(m_Floats);
            m_Vectors = new Dictionary<string, Vector4>(m_Vectors);
            m_Textures = new Dictionary<string, Texture>(m_Textures);
            m_Keywords = new HashSet<string>(m_Keywords);
        }

        public Shader shader { get; set; }

        public int renderQueue { get; set; } = 2000;

        public string[] shaderKeywords
        {
            get { return new List<string>(m_Keywords).ToArray(); }
            set { m_Keywords = new HashSet<string>(value ?? Array.Empty<string>()); }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }

        public bool HasProperty(string name)
        {
            return m_Colors.ContainsKey(name) || m_Floats.ContainsKey(name) || m_Vectors.ContainsKey(name) || m_Textures.ContainsKey(name);
        }

        public bool HasProperty(int id)
        {
            return HasProperty(Shader.NameOf(id));
        }

        public void SetColor(string name, Color value) { m_Colors[name] = value; }
        public void SetColor(int id, Color value) { SetColor(Shader.NameOf(id), value); }

        public Color GetColor(string name)
        {
            Color c;
            return m_Colors.TryGetValue(name, out c) ? c : Color.white;
        }

        public Color GetColor(int id) { return GetColor(Shader.NameOf(id)); }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public void SetFloat(int id, float value) { SetFloat(Shader.NameOf(id), value); }

        public float GetFloat(string name)
        {
            float f;
            return m_Floats.TryGetValue(name, out f) ? f : 0f;
        }

        public float GetFloat(int id) { return GetFloat(Shader.NameOf(id)); }

        public void SetInt(string name, int value) { m_Floats[name] = value; }
        public int GetInt(string name) { return (int)GetFloat(name); }

        public void SetVector(string name, Vector4 value) { m_Vectors[name] = value; }
        public void SetVector(int id, Vector4 value) { SetVector(Shader.NameOf(id), value); }

        public Vector4 GetVector(string name)
        {
            Vector4 v;
            return m_Vectors.TryGetValue(name, out v) ? v : Vector4.zero;
        }

        public Vector4 GetVector(int id) { return GetVector(Shader.NameOf(id)); }

        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
        public void SetTexture(int id, Texture value) { SetTexture(Shader.NameOf(id), value); }

        public Texture GetTexture(string name)
        {
            Texture t;
            return m_Textures.TryGetValue(name, out t) ? t : null;
        }

        public Texture GetTexture(int id) { return GetTexture(Shader.NameOf(id)); }

        public void SetTextureOffset(string name, Vector2 value) { m_Vectors[name + "_ST_Offset"] = value; }
        public Vector2 GetTextureOffset(string name) { return GetVector(name + "_ST_Offset"); }

        public void SetTextureScale(string name, Vector2 value) { m_Vectors[name + "_ST_Scale"] = value; }

        public Vector2 GetTextureScale(string name)
        {
            Vector4 v;
            return m_Vectors.TryGetValue(name + "_ST_Scale", out v) ? (Vector2)v : Vector2.one;
        }

        public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            m_Colors = new Dictionary<string, Color>(mat.m_Colors);
            m_Floats = new Dictionary<string, float>(mat.m_Floats);
            m_Vectors = new Dictionary<string, Vector4>(mat.m_Vectors);
            m_Textures = new Dictionary<string, Texture>(mat.m_Textures);
            m_Keywords = new HashSet<string>(mat.m_Keywords);
        }
    }

    public sealed class Mesh : Object
    {
        public Mesh()
        {
        }

        public Vector3[] vertices { get; set; } = Array.Empty<Vector3>();

        public Vector3[] normals { get; set; } = Array.Empty<Vector3>();

        public Vector4[] tangents { get; set; } = Array.Empty<Vector4>();

        public Vector2[] uv { get; set; } = Array.Empty<Vector2>();

        public Vector2[] uv2 { get; set; } = Array.Empty<Vector2>();

        public Color[] colors { get; set; } = Array.Empty<Color>();

        public int[] triangles { get; set; } = Array.Empty<int>();

        public Matrix4x4[] bindposes { get; set; } = Array.Empty<Matrix4x4>();

        public int subMeshCount { get; set; } = 1;

        public int vertexCount
        {
            get { return vertices.Length; }
        }

        public Bounds bounds { get; set; }

        public void Clear()
        {
            vertices = Array.Empty<Vector3>();
            normals = Array.Empty<Vector3>();
            uv = Array.Empty<Vector2>();
            triangles = Array.Empty<int>();
            subMeshCount = 1;
        }

        public void RecalculateNormals()
        {
        }

        public void RecalculateBounds()
        {
        }

        public void CombineMeshes(CombineInstance[] combine)
        {
            CombineMeshes(combine, true, true);
        }

        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes)
        {
            CombineMeshes(combine, mergeSubMeshes, true);
        }

        // Appends the vertices and uvs of every input mesh; one sub mesh when merged, one per input otherwise.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            var verts = new List<Vector3>();
            var uvs = new List<Vector2>();
            var tris = new List<int>();
            foreach (CombineInstance ci in combine ?? Array.Empty<CombineInstance>())
            {
                if (ci.mesh == null)
                {
                    continue;
                }
                int offset = verts.Count;
                foreach (Vector3 v in ci.mesh.vertices)
                {
                    verts.Add(useMatrices ? ci.transform.MultiplyPoint(v) : v);
                }
                uvs.AddRange(ci.mesh.uv);
                foreach (int t in ci.mesh.triangles)
                {
                    tris.Add(t + offset);
                }
            }
            vertices = verts.ToArray();
            uv = uvs.ToArray();
            triangles = tris.ToArray();
            subMeshCount = mergeSubMeshes ? 1 : Math.Max(1, combine != null ? combine.Length : 1);
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }

        public int subMeshIndex { get; set; }

        public Matrix4x4 transform { get; set; }
    }

    public class Renderer : Component
    {
        [SerializeField]
        Material[] m_Materials = Array.Empty<Material>();
        bool m_MaterialsInstanced;

        public bool enabled { get; set; } = true;

        public bool isVisible
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }

        public int lightmapIndex { get; set; } = -1;

        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);

        public int sortingOrder { get; set; }

        public int sortingLayerID { get; set; }

        public string sortingLayerName { get; set; } = "Default";

        public bool receiveShadows { get; set; } = true;

        public Bounds bounds { get; set; }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                m_Materials = new[] { value };
                m_MaterialsInstanced = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = value != null ? (Material[])value.Clone() : Array.Empty<Material>();
                m_MaterialsInstanced = false;
            }
        }

        // Like Unity: reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                InstanceMaterials();
                return m_Materials.Length > 0 ? m_Materials[0] : null;
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                InstanceMaterials();
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        void InstanceMaterials()
        {
            if (m_MaterialsInstanced)
            {
                return;
            }
            m_MaterialsInstanced = true;
            for (int i = 0; i < m_Materials.Length; i++)
            {
                if (m_Materials[i] != null)
                {
                    Material copy = new Material(m_Materials[i]);
                    copy.name = m_Materials[i].name + " (Instance)";
                    m_Materials[i] = copy;
                }
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }

        public Transform[] bones { get; set; } = Array.Empty<Transform>();

        public Transform rootBone { get; set; }

        public bool updateWhenOffscreen { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        public Mesh mesh
        {
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public sealed class LightmapData
    {
        public Texture2D lightmapColor { get; set; }

        public Texture2D lightmapDir { get; set; }

        public Texture2D shadowMask { get; set; }
    }

    public static class LightmapSettings
    {
        static LightmapData[] s_Lightmaps = Array.Empty<LightmapData>();

        public static LightmapData[] lightmaps
        {
            get { return s_Lightmaps; }
            set { s_Lightmaps = value ?? Array.Empty<LightmapData>(); }
        }

        public static LightmapsMode lightmapsMode { get; set; } = LightmapsMode.CombinedDirectional;

        public static LightProbes lightProbes { get; set; }
    }

    public sealed class LightProbes : Object
    {
        public int count
        {
            get { return 0; }
        }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }

        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);

        public static Color ambientSkyColor { get; set; } = new Color(0.212f, 0.227f, 0.259f, 1f);

        public static Color ambientEquatorColor { get; set; } = new Color(0.114f, 0.125f, 0.133f, 1f);

        public static Color ambientGroundColor { get; set; } = new Color(0.047f, 0.043f, 0.035f, 1f);

        public static float ambientIntensity { get; set; } = 1f;

        public static Rendering.AmbientMode ambientMode { get; set; } = Rendering.AmbientMode.Skybox;

        public static bool fog { get; set; }

        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);

        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;

        public static float fogDensity { get; set; } = 0.01f;

        public static float fogStartDistance { get; set; }

        public static float fogEndDistance { get; set; } = 300f;
    }

    public sealed class Terrain : Behaviour
    {
        public int lightmapIndex { get; set; } = -1;

        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);

        public static Terrain activeTerrain
        {
            get { return Object.FindObjectOfType<Terrain>(); }
        }
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> s_Enabled = new List<Camera>();

        internal static void ResetState()
        {
            s_Enabled.Clear();
        }

        // The first enabled camera tagged MainCamera, else the first enabled camera, else null.
        public static Camera main
        {
            get
            {
                foreach (Camera c in s_Enabled)
                {
                    if (c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return s_Enabled.Count > 0 ? s_Enabled[0] : null;
            }
        }

        public static Camera current
        {
            get { return main; }
        }

        public static Camera[] allCameras
        {
            get { return s_Enabled.ToArray(); }
        }

        public static int allCamerasCount
        {
            get { return s_Enabled.Count; }
        }

        internal override void EngineOnEnable()
        {
            if (!s_Enabled.Contains(this))
            {
                s_Enabled.Add(this);
            }
        }

        internal override void EngineOnDisable()
        {
            s_Enabled.Remove(this);
        }

        internal override void EngineOnDestroy()
        {
            s_Enabled.Remove(this);
        }

        public float fieldOfView { get; set; } = 60f;

        public float orthographicSize { get; set; } = 5f;

        public bool orthographic { get; set; }

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public float depth { get; set; }

        public int cullingMask { get; set; } = -1;

        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        // A perspective (or orthographic) ray from the camera through the screen point.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Transform t = transform;
            float nx = pos.x / Screen.width * 2f - 1f;
            float ny = pos.y / Screen.height * 2f - 1f;
            if (orthographic)
            {
                Vector3 origin = t.position + t.right * (nx * orthographicSize * aspect) + t.up * (ny * orthographicSize);
                return new Ray(origin, t.forward);
            }
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 dir = t.forward + t.right * (nx * tan * aspect) + t.up * (ny * tan);
            return new Ray(t.position, dir);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            if (orthographic)
            {
                return new Vector3((local.x / (orthographicSize * aspect) + 1f) * 0.5f * Screen.width,
                                   (local.y / orthographicSize + 1f) * 0.5f * Screen.height, local.z);
            }
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = local.z != 0f ? local.z : 1e-5f;
            return new Vector3((local.x / (z * tan * aspect) + 1f) * 0.5f * Screen.width,
                               (local.y / (z * tan) + 1f) * 0.5f * Screen.height, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Ray r = ScreenPointToRay(position);
            return r.GetPoint(position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
        }

        public void Render()
        {
        }
    }

    public sealed class Font : Object
    {
        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }

        public int fontSize
        {
            get { return 14; }
        }

        public bool dynamic
        {
            get { return true; }
        }

        public static Font CreateDynamicFontFromOSFont(string fontname, int size)
        {
            return new Font(fontname);
        }

        public static string[] GetOSInstalledFontNames()
        {
            return Array.Empty<string>();
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        string m_Text;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            m_Text = text ?? string.Empty;
            m_Bytes = Encoding.UTF8.GetBytes(m_Text);
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes ?? Array.Empty<byte>();
        }

        public string text
        {
            get
            {
                if (m_Text == null)
                {
                    int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                    m_Text = Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
                }
                return m_Text;
            }
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        public long dataSize
        {
            get { return m_Bytes.Length; }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class Motion : Object
    {
    }

    public sealed class AnimationClip : Motion
    {
        public float length { get; set; } = 1f;

        public float frameRate { get; set; } = 60f;

        public WrapMode wrapMode { get; set; }

        public bool legacy { get; set; }
    }

    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; internal set; } = Array.Empty<AnimationClip>();
    }

}

namespace UnityEngine.Rendering
{
    public enum AmbientMode
    {
        Skybox = 0,
        Trilight = 1,
        Flat = 3,
        Custom = 4
    }

}
