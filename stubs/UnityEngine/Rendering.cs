// Stand-in for the Unity engine: rendering types (nothing is drawn; objects hold their values) and art assets.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Engine rendering types that only hold values. Textures, sprites, shaders and materials store
    /// what is set on them, and a mesh can be merged from others. Renderers copy their materials
    /// the first time material is read. Cameras register themselves while enabled so that
    /// Camera.main can pick one.
    /// </summary>
    public enum FogMode
    {
        Linear = 1,
        ExponentialSquared = 3
    }

    public enum LightmapsMode
    {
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
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        internal Texture2D() : this(0, 0)
        {
        }

        // The size is read from a PNG or JPEG header when there is one.
        public bool LoadImage(byte[] data)
        {
            return LoadImage(data, false);
        }

        /// <summary>
        /// Only the size is read, from the PNG IHDR fields at bytes 16 to 23. No pixels are decoded
        /// and markNonReadable is ignored. JPEG data takes the failing 8x8 branch, unlike Unity,
        /// which decodes JPEG as well as PNG.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length == 0)
            {
                return false;
            }
            if (data.Length > 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                m_Width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                m_Height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            // Not a PNG (the only kind read here): it shows the 8x8 "missing" texture.
            m_Width = 8;
            m_Height = 8;
            return false;
        }
    }

    public sealed class Sprite : Object
    {
        public Sprite()
        {
        }

        public Rect rect { get; internal set; } = new Rect(0f, 0f, 100f, 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        /// <summary>
        /// The pivot and pixelsPerUnit are ignored and the texture is not kept, unlike Unity, whose
        /// sprite reports them.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite s = new Sprite();
            s.rect = rect;
            s.name = texture != null ? texture.name : string.Empty;
            return s;
        }

        // A blank sprite of the given name (placeholder art).
        internal static Sprite Blank(string name)
        {
            Sprite s = new Sprite();
            s.name = name;
            return s;
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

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
            // Unity returns null for a name that matches no shader. This stub creates and caches a
            // shader for any non-empty name.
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

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetColor(string name, Color value) { m_Colors[name] = value; }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }

        public void SetVector(string name, Vector4 value) { m_Vectors[name] = value; }

        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }

        public Texture GetTexture(string name)
        {
            Texture t;
            return m_Textures.TryGetValue(name, out t) ? t : null;
        }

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

        public Vector2[] uv { get; set; } = Array.Empty<Vector2>();

        public int[] triangles { get; set; } = Array.Empty<int>();

        public int subMeshCount { get; set; } = 1;

        // Appends the vertices and uvs of every input mesh; one sub mesh when merged, one per input otherwise.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            // subMeshIndex is ignored. With mergeSubMeshes false, the triangles still end up in
            // one list and subMeshCount only reports the input count, unlike Unity, which keeps
            // one triangle list per input.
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

        public int lightmapIndex { get; set; } = -1;

        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                m_Materials = new[] { value };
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
    }

    public sealed class LightProbes : Object
    {
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }

        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);

        public static Color ambientSkyColor { get; set; } = new Color(0.212f, 0.227f, 0.259f, 1f);

        public static Color ambientEquatorColor { get; set; } = new Color(0.114f, 0.125f, 0.133f, 1f);

        public static Color ambientGroundColor { get; set; } = new Color(0.047f, 0.043f, 0.035f, 1f);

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
                // Unity returns null when no enabled camera is tagged MainCamera. This stub falls
                // back to the first enabled camera.
                return s_Enabled.Count > 0 ? s_Enabled[0] : null;
            }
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

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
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
    }

    public sealed class Font : Object
    {
        public Font()
        {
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
    }

    public class RuntimeAnimatorController : Object
    {
    }

}

namespace UnityEngine.Rendering
{
    public enum AmbientMode
    {
        Skybox = 0
    }

}
