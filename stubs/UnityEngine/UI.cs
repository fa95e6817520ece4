// Stand-in for the Unity engine: UnityEngine.UI (nothing is drawn; the components hold their values).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    public enum HorizontalWrapMode
    {
        Wrap = 0,
        Overflow = 1
    }

    public enum VerticalWrapMode
    {
        Truncate = 0,
        Overflow = 1
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector4 uv0;
        public Vector4 uv1;
        public Vector4 uv2;
        public Vector4 uv3;

        public static UIVertex simpleVert
        {
            get
            {
                UIVertex v = new UIVertex();
                v.normal = Vector3.back;
                v.tangent = new Vector4(1f, 0f, 0f, -1f);
                v.color = new Color32(255, 255, 255, 255);
                return v;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public interface ICanvasElement
    {
        Transform transform { get; }

        void Rebuild(CanvasUpdate executing);

        void LayoutComplete();

        void GraphicUpdateComplete();

        bool IsDestroyed();
    }

    public enum CanvasUpdate
    {
        Prelayout = 0,
        Layout = 1,
        PostLayout = 2,
        PreRender = 3,
        LatePreRender = 4,
        MaxUpdateValue = 5
    }

    public interface IMeshModifier
    {
        void ModifyMesh(VertexHelper verts);
    }

    public interface ILayoutElement
    {
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }

        void CalculateLayoutInputHorizontal();

        void CalculateLayoutInputVertical();
    }

    // A list-backed mesh builder, filled by Graphic.OnPopulateMesh and changed by mesh effects.
    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();

        public VertexHelper()
        {
        }

        public VertexHelper(Mesh m)
        {
            foreach (Vector3 v in m.vertices)
            {
                UIVertex u = UIVertex.simpleVert;
                u.position = v;
                m_Verts.Add(u);
            }
            m_Indices.AddRange(m.triangles);
        }

        public int currentVertCount
        {
            get { return m_Verts.Count; }
        }

        public int currentIndexCount
        {
            get { return m_Indices.Count; }
        }

        public void Clear()
        {
            m_Verts.Clear();
            m_Indices.Clear();
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = m_Verts[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            m_Verts[i] = vertex;
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            UIVertex v = UIVertex.simpleVert;
            v.position = position;
            v.color = color;
            v.uv0 = uv0;
            m_Verts.Add(v);
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0, Vector2 uv1, Vector3 normal, Vector4 tangent)
        {
            UIVertex v = new UIVertex();
            v.position = position;
            v.color = color;
            v.uv0 = uv0;
            v.uv1 = uv1;
            v.normal = normal;
            v.tangent = tangent;
            m_Verts.Add(v);
        }

        public void AddVert(UIVertex v)
        {
            m_Verts.Add(v);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }

        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int start = m_Verts.Count;
            for (int i = 0; i < 4; i++)
            {
                m_Verts.Add(verts[i]);
            }
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start + 2, start + 3, start);
        }

        public void AddUIVertexStream(List<UIVertex> verts, List<int> indices)
        {
            int start = m_Verts.Count;
            m_Verts.AddRange(verts);
            foreach (int i in indices)
            {
                m_Indices.Add(i + start);
            }
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            int start = m_Verts.Count;
            m_Verts.AddRange(verts);
            for (int i = 0; i < verts.Count; i++)
            {
                m_Indices.Add(start + i);
            }
        }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in m_Indices)
            {
                stream.Add(m_Verts[i]);
            }
        }

        public void FillMesh(Mesh mesh)
        {
            Vector3[] v = new Vector3[m_Verts.Count];
            for (int i = 0; i < v.Length; i++)
            {
                v[i] = m_Verts[i].position;
            }
            mesh.vertices = v;
            mesh.triangles = m_Indices.ToArray();
        }

        public void Dispose()
        {
            Clear();
        }
    }

    [Serializable]
    public struct ColorBlock : IEquatable<ColorBlock>
    {
        [SerializeField] Color m_NormalColor;
        [SerializeField] Color m_HighlightedColor;
        [SerializeField] Color m_PressedColor;
        [SerializeField] Color m_SelectedColor;
        [SerializeField] Color m_DisabledColor;
        [SerializeField] float m_ColorMultiplier;
        [SerializeField] float m_FadeDuration;

        public Color normalColor { get { return m_NormalColor; } set { m_NormalColor = value; } }
        public Color highlightedColor { get { return m_HighlightedColor; } set { m_HighlightedColor = value; } }
        public Color pressedColor { get { return m_PressedColor; } set { m_PressedColor = value; } }
        public Color selectedColor { get { return m_SelectedColor; } set { m_SelectedColor = value; } }
        public Color disabledColor { get { return m_DisabledColor; } set { m_DisabledColor = value; } }
        public float colorMultiplier { get { return m_ColorMultiplier; } set { m_ColorMultiplier = value; } }
        public float fadeDuration { get { return m_FadeDuration; } set { m_FadeDuration = value; } }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock c = new ColorBlock();
                c.m_NormalColor = new Color32(255, 255, 255, 255);
                c.m_HighlightedColor = new Color32(245, 245, 245, 255);
                c.m_PressedColor = new Color32(200, 200, 200, 255);
                c.m_SelectedColor = new Color32(245, 245, 245, 255);
                c.m_DisabledColor = new Color32(200, 200, 200, 128);
                c.m_ColorMultiplier = 1f;
                c.m_FadeDuration = 0.1f;
                return c;
            }
        }

        public bool Equals(ColorBlock other)
        {
            return normalColor == other.normalColor && highlightedColor == other.highlightedColor && pressedColor == other.pressedColor &&
                   selectedColor == other.selectedColor && disabledColor == other.disabledColor &&
                   colorMultiplier == other.colorMultiplier && fadeDuration == other.fadeDuration;
        }

        public override bool Equals(object obj)
        {
            return obj is ColorBlock && Equals((ColorBlock)obj);
        }

        public override int GetHashCode()
        {
            return normalColor.GetHashCode();
        }

        public static bool operator ==(ColorBlock a, ColorBlock b) { return a.Equals(b); }
        public static bool operator !=(ColorBlock a, ColorBlock b) { return !a.Equals(b); }
    }

    [Serializable]
    public struct SpriteState
    {
        [SerializeField] Sprite m_HighlightedSprite;
        [SerializeField] Sprite m_PressedSprite;
        [SerializeField] Sprite m_SelectedSprite;
        [SerializeField] Sprite m_DisabledSprite;

        public Sprite highlightedSprite { get { return m_HighlightedSprite; } set { m_HighlightedSprite = value; } }
        public Sprite pressedSprite { get { return m_PressedSprite; } set { m_PressedSprite = value; } }
        public Sprite selectedSprite { get { return m_SelectedSprite; } set { m_SelectedSprite = value; } }
        public Sprite disabledSprite { get { return m_DisabledSprite; } set { m_DisabledSprite = value; } }
    }

    [Serializable]
    public struct Navigation
    {
        public enum Mode
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            Automatic = 3,
            Explicit = 4
        }

        [SerializeField] Mode m_Mode;

        public Mode mode { get { return m_Mode; } set { m_Mode = value; } }

        public static Navigation defaultNavigation
        {
            get { return new Navigation { m_Mode = Mode.Automatic }; }
        }
    }

    [Serializable]
    public class AnimationTriggers
    {
        public string normalTrigger = "Normal";
        public string highlightedTrigger = "Highlighted";
        public string pressedTrigger = "Pressed";
        public string selectedTrigger = "Selected";
        public string disabledTrigger = "Disabled";
    }

    // ---- graphics ----

    public abstract class Graphic : UIBehaviourStandIn, ICanvasElement
    {
        [SerializeField] Material m_Material;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        public static Material defaultGraphicMaterial
        {
            get { return s_DefaultMaterial ?? (s_DefaultMaterial = new Material(Shader.Find("UI/Default"))); }
        }

        static Material s_DefaultMaterial;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set { m_Material = value; }
        }

        public virtual Material defaultMaterial
        {
            get { return defaultGraphicMaterial; }
        }

        public virtual Material materialForRendering
        {
            get { return material; }
        }

        public virtual Texture mainTexture
        {
            get { return null; }
        }

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        public Canvas canvas
        {
            get { return GetComponentInParent<Canvas>(); }
        }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer cr = GetComponent<CanvasRenderer>();
                return cr != null ? cr : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        public int depth
        {
            get { return transform.GetSiblingIndex(); }
        }

        protected bool useLegacyMeshGeneration { get; set; } = true;

        public virtual void SetNativeSize()
        {
        }

        public virtual void SetAllDirty()
        {
        }

        public virtual void SetLayoutDirty()
        {
        }

        public virtual void SetVerticesDirty()
        {
        }

        public virtual void SetMaterialDirty()
        {
        }

        public virtual void Rebuild(CanvasUpdate update)
        {
        }

        public virtual void LayoutComplete()
        {
        }

        public virtual void GraphicUpdateComplete()
        {
        }

        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            return isActiveAndEnabled && raycastTarget;
        }

        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform.rect;
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        // Host-side: builds the mesh the way a canvas rebuild would (OnPopulateMesh, then every active
        // mesh effect on the object), for a host or test that wants the vertices.
        public VertexHelper BuildMesh()
        {
            VertexHelper vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (IMeshModifier m in GetComponents<IMeshModifier>())
            {
                Behaviour b = m as Behaviour;
                if (b == null || b.isActiveAndEnabled)
                {
                    m.ModifyMesh(vh);
                }
            }
            return vh;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
        [SerializeField] bool m_Maskable = true;

        public bool maskable
        {
            get { return m_Maskable; }
            set { m_Maskable = value; }
        }

        public MaskableGraphic.CullStateChangedEvent onCullStateChanged = new CullStateChangedEvent();

        [Serializable]
        public class CullStateChangedEvent : UnityEvent<bool>
        {
        }

        public virtual void RecalculateClipping()
        {
        }

        public virtual void RecalculateMasking()
        {
        }
    }

    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField] Font m_Font;
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] int m_FontSize = 14;
        [SerializeField] FontStyle m_FontStyle;
        [SerializeField] bool m_BestFit;
        [SerializeField] int m_MinSize = 10;
        [SerializeField] int m_MaxSize = 40;
        [SerializeField] TextAnchor m_Alignment;
        [SerializeField] bool m_AlignByGeometry;
        [SerializeField] bool m_RichText = true;
        [SerializeField] HorizontalWrapMode m_HorizontalOverflow;
        [SerializeField] VerticalWrapMode m_VerticalOverflow;
        [SerializeField] float m_LineSpacing = 1f;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public FontStyle fontStyle
        {
            get { return m_FontStyle; }
            set { m_FontStyle = value; }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }

        public bool alignByGeometry
        {
            get { return m_AlignByGeometry; }
            set { m_AlignByGeometry = value; }
        }

        public bool resizeTextForBestFit
        {
            get { return m_BestFit; }
            set { m_BestFit = value; }
        }

        public int resizeTextMinSize
        {
            get { return m_MinSize; }
            set { m_MinSize = value; }
        }

        public int resizeTextMaxSize
        {
            get { return m_MaxSize; }
            set { m_MaxSize = value; }
        }

        public bool supportRichText
        {
            get { return m_RichText; }
            set { m_RichText = value; }
        }

        public HorizontalWrapMode horizontalOverflow
        {
            get { return m_HorizontalOverflow; }
            set { m_HorizontalOverflow = value; }
        }

        public VerticalWrapMode verticalOverflow
        {
            get { return m_VerticalOverflow; }
            set { m_VerticalOverflow = value; }
        }

        public float lineSpacing
        {
            get { return m_LineSpacing; }
            set { m_LineSpacing = value; }
        }

        public override Texture mainTexture
        {
            get { return null; }
        }

        public float pixelsPerUnit
        {
            get { return 1f; }
        }

        // Text laid out plainly: a CJK character is one em wide, any other character half an em; rich-text
        // tags take no room; lines wrap at the rect width (unless overflow) and are 1.15 em high.
        internal static float CharWidth(char c, int size)
        {
            return c >= 0x2E80 ? size : size * 0.5f;
        }

        string VisibleText()
        {
            string t = m_Text ?? string.Empty;
            if (!m_RichText || t.IndexOf('<') < 0)
            {
                return t;
            }
            var sb = new System.Text.StringBuilder(t.Length);
            for (int i = 0; i < t.Length; i++)
            {
                if (t[i] == '<')
                {
                    int end = t.IndexOf('>', i);
                    if (end > i)
                    {
                        string tag = t.Substring(i + 1, end - i - 1).TrimStart('/');
                        if (tag.StartsWith("color", StringComparison.Ordinal) || tag.StartsWith("size", StringComparison.Ordinal) ||
                            tag == "b" || tag == "i" || tag.StartsWith("material", StringComparison.Ordinal) || tag.StartsWith("quad", StringComparison.Ordinal))
                        {
                            i = end;
                            continue;
                        }
                    }
                }
                sb.Append(t[i]);
            }
            return sb.ToString();
        }

        public virtual float preferredWidth
        {
            get
            {
                float max = 0f;
                foreach (string line in VisibleText().Split('\n'))
                {
                    float w = 0f;
                    foreach (char c in line)
                    {
                        w += CharWidth(c, m_FontSize);
                    }
                    max = Math.Max(max, w);
                }
                return max;
            }
        }

        public virtual float preferredHeight
        {
            get
            {
                float width = rectTransform.rect.width;
                bool wrap = m_HorizontalOverflow == HorizontalWrapMode.Wrap && width > 0f;
                int lines = 0;
                foreach (string line in VisibleText().Split('\n'))
                {
                    lines++;
                    if (!wrap)
                    {
                        continue;
                    }
                    float w = 0f;
                    foreach (char c in line)
                    {
                        float cw = CharWidth(c, m_FontSize);
                        if (w + cw > width && w > 0f)
                        {
                            lines++;
                            w = 0f;
                        }
                        w += cw;
                    }
                }
                return lines * m_FontSize * 1.15f * m_LineSpacing;
            }
        }

        public virtual float minWidth
        {
            get { return 0f; }
        }

        public virtual float flexibleWidth
        {
            get { return -1f; }
        }

        public virtual float minHeight
        {
            get { return 0f; }
        }

        public virtual float flexibleHeight
        {
            get { return -1f; }
        }

        public virtual int layoutPriority
        {
            get { return 0; }
        }

        public virtual void CalculateLayoutInputHorizontal()
        {
        }

        public virtual void CalculateLayoutInputVertical()
        {
        }

        public override void SetNativeSize()
        {
            rectTransform.sizeDelta = new Vector2(preferredWidth, preferredHeight);
        }

        public void FontTextureChanged()
        {
        }

        public override string ToString()
        {
            return m_Text;
        }
    }

    public class Image : MaskableGraphic, ILayoutElement
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        public enum FillMethod
        {
            Horizontal = 0,
            Vertical = 1,
            Radial90 = 2,
            Radial180 = 3,
            Radial360 = 4
        }

        public enum OriginHorizontal
        {
            Left = 0,
            Right = 1
        }

        public enum OriginVertical
        {
            Bottom = 0,
            Top = 1
        }

        public enum Origin360
        {
            Bottom = 0,
            Right = 1,
            Top = 2,
            Left = 3
        }

        [SerializeField] Sprite m_Sprite;
        [NonSerialized] Sprite m_OverrideSprite;
        [SerializeField] Type m_Type;
        [SerializeField] bool m_PreserveAspect;
        [SerializeField] bool m_FillCenter = true;
        [SerializeField] FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] [Range(0, 1)] float m_FillAmount = 1f;
        [SerializeField] bool m_FillClockwise = true;
        [SerializeField] int m_FillOrigin;
        [SerializeField] float m_AlphaHitTestMinimumThreshold;
        [SerializeField] bool m_UseSpriteMesh;
        [SerializeField] float m_PixelsPerUnitMultiplier = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; }
            set { m_OverrideSprite = value; }
        }

        public Type type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public bool preserveAspect
        {
            get { return m_PreserveAspect; }
            set { m_PreserveAspect = value; }
        }

        public bool fillCenter
        {
            get { return m_FillCenter; }
            set { m_FillCenter = value; }
        }

        public FillMethod fillMethod
        {
            get { return m_FillMethod; }
            set { m_FillMethod = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public bool fillClockwise
        {
            get { return m_FillClockwise; }
            set { m_FillClockwise = value; }
        }

        public int fillOrigin
        {
            get { return m_FillOrigin; }
            set { m_FillOrigin = value; }
        }

        public float alphaHitTestMinimumThreshold
        {
            get { return m_AlphaHitTestMinimumThreshold; }
            set { m_AlphaHitTestMinimumThreshold = value; }
        }

        public bool useSpriteMesh
        {
            get { return m_UseSpriteMesh; }
            set { m_UseSpriteMesh = value; }
        }

        public float pixelsPerUnitMultiplier
        {
            get { return m_PixelsPerUnitMultiplier; }
            set { m_PixelsPerUnitMultiplier = value; }
        }

        public bool hasBorder
        {
            get { return overrideSprite != null && overrideSprite.border.sqrMagnitude > 0f; }
        }

        public override Texture mainTexture
        {
            get { return overrideSprite != null ? overrideSprite.texture : null; }
        }

        public float preferredWidth
        {
            get { return overrideSprite != null ? overrideSprite.rect.width : 0f; }
        }

        public float preferredHeight
        {
            get { return overrideSprite != null ? overrideSprite.rect.height : 0f; }
        }

        public float minWidth
        {
            get { return 0f; }
        }

        public float flexibleWidth
        {
            get { return -1f; }
        }

        public float minHeight
        {
            get { return 0f; }
        }

        public float flexibleHeight
        {
            get { return -1f; }
        }

        public int layoutPriority
        {
            get { return 0; }
        }

        public void CalculateLayoutInputHorizontal()
        {
        }

        public void CalculateLayoutInputVertical()
        {
        }

        // The sprite's pixel size.
        public override void SetNativeSize()
        {
            Sprite s = overrideSprite;
            if (s == null)
            {
                return;
            }
            RectTransform rt = rectTransform;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(s.rect.width, s.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        [SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }

        public Rect uvRect
        {
            get { return m_UVRect; }
            set { m_UVRect = value; }
        }

        public override Texture mainTexture
        {
            get { return m_Texture; }
        }

        public override void SetNativeSize()
        {
            if (m_Texture == null)
            {
                return;
            }
            RectTransform rt = rectTransform;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(m_Texture.width * m_UVRect.width, m_Texture.height * m_UVRect.height);
        }
    }

    public abstract class BaseMeshEffect : UIBehaviourStandIn, IMeshModifier
    {
        public Graphic graphic
        {
            get { return GetComponent<Graphic>(); }
        }

        public abstract void ModifyMesh(VertexHelper vh);

        public virtual void ModifyMesh(Mesh mesh)
        {
            using (VertexHelper vh = new VertexHelper(mesh))
            {
                ModifyMesh(vh);
                vh.FillMesh(mesh);
            }
        }
    }

    // ---- selectables ----

    public class Selectable : UIBehaviourStandIn, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler,
                              ISelectHandler, IDeselectHandler, IMoveHandler
    {
        public enum Transition
        {
            None = 0,
            ColorTint = 1,
            SpriteSwap = 2,
            Animation = 3
        }

        static readonly List<Selectable> s_All = new List<Selectable>();

        [SerializeField] Navigation m_Navigation = Navigation.defaultNavigation;
        [SerializeField] Transition m_Transition = Transition.ColorTint;
        [SerializeField] ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField] SpriteState m_SpriteState;
        [SerializeField] AnimationTriggers m_AnimationTriggers = new AnimationTriggers();
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;

        internal static void ResetState()
        {
            s_All.Clear();
        }

        public static Selectable[] allSelectablesArray
        {
            get { return s_All.ToArray(); }
        }

        public static int allSelectableCount
        {
            get { return s_All.Count; }
        }

        public Navigation navigation
        {
            get { return m_Navigation; }
            set { m_Navigation = value; }
        }

        public Transition transition
        {
            get { return m_Transition; }
            set { m_Transition = value; }
        }

        public ColorBlock colors
        {
            get { return m_Colors; }
            set { m_Colors = value; }
        }

        public SpriteState spriteState
        {
            get { return m_SpriteState; }
            set { m_SpriteState = value; }
        }

        public AnimationTriggers animationTriggers
        {
            get { return m_AnimationTriggers; }
            set { m_AnimationTriggers = value; }
        }

        public Graphic targetGraphic
        {
            get { return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }

        public Image image
        {
            get { return m_TargetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        public Animator animator
        {
            get { return GetComponent<Animator>(); }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // Interactable, and no CanvasGroup above turns interaction off.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
            {
                return false;
            }
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && !g.interactable)
                    {
                        return false;
                    }
                    if (g.enabled && g.ignoreParentGroups)
                    {
                        return true;
                    }
                }
            }
            return true;
        }

        internal override void EngineAwake()
        {
            if (m_TargetGraphic == null)
            {
                m_TargetGraphic = GetComponent<Graphic>();
            }
        }

        internal override void EngineOnEnable()
        {
            s_All.Add(this);
        }

        internal override void EngineOnDisable()
        {
            s_All.Remove(this);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
        }

        public virtual void OnMove(AxisEventData eventData)
        {
        }

        public virtual void Select()
        {
            EventSystem es = EventSystem.current;
            if (es != null)
            {
                es.SetSelectedGameObject(gameObject);
            }
        }

        public Selectable FindSelectableOnLeft()
        {
            return null;
        }

        public Selectable FindSelectableOnRight()
        {
            return null;
        }

        public Selectable FindSelectableOnUp()
        {
            return null;
        }

        public Selectable FindSelectableOnDown()
        {
            return null;
        }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        // Host-side: a tap on the button. Fires onClick when the button is active and interactable;
        // returns whether it fired.
        public bool Press()
        {
            if (!IsActive() || !IsInteractable())
            {
                return false;
            }
            m_OnClick.Invoke();
            return true;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData == null || eventData.button == PointerEventData.InputButton.Left)
            {
                Press();
            }
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler, ICanvasElement
    {
        public enum ToggleTransition
        {
            None = 0,
            Fade = 1
        }

        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleTransition toggleTransition = ToggleTransition.Fade;
        public Graphic graphic;
        [SerializeField] ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null)
                {
                    m_Group.UnregisterToggle(this);
                }
                m_Group = value;
                if (m_Group != null && IsActive())
                {
                    m_Group.RegisterToggle(this);
                    if (m_IsOn)
                    {
                        m_Group.NotifyToggleOn(this);
                    }
                }
            }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value, true); }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            Set(value, false);
        }

        // In a group that does not allow all off, the last toggle on stays on.
        void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value)
            {
                return;
            }
            m_IsOn = value;
            if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
            {
                if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                {
                    m_IsOn = true;
                    m_Group.NotifyToggleOn(this, sendCallback);
                }
            }
            if (graphic != null)
            {
                graphic.canvasRenderer.SetAlpha(m_IsOn ? 1f : 0f);
            }
            if (sendCallback && m_IsOn == value)
            {
                onValueChanged.Invoke(m_IsOn);
            }
        }

        // Host-side: a tap on the toggle (flips it when active and interactable); returns whether it acted.
        public bool Press()
        {
            if (!IsActive() || !IsInteractable())
            {
                return false;
            }
            isOn = !isOn;
            return true;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData == null || eventData.button == PointerEventData.InputButton.Left)
            {
                Press();
            }
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();
        }

        internal override void EngineOnEnable()
        {
            base.EngineOnEnable();
            if (m_Group != null)
            {
                m_Group.RegisterToggle(this);
                if (m_IsOn && m_Group.isActiveAndEnabled)
                {
                    m_Group.NotifyToggleOn(this, false);
                }
            }
        }

        internal override void EngineOnDisable()
        {
            base.EngineOnDisable();
            if (m_Group != null)
            {
                m_Group.UnregisterToggle(this);
            }
        }

        public virtual void Rebuild(CanvasUpdate executing)
        {
        }

        public virtual void LayoutComplete()
        {
        }

        public virtual void GraphicUpdateComplete()
        {
        }
    }

    [DisallowMultipleComponent]
    public class ToggleGroup : UIBehaviourStandIn
    {
        [SerializeField] bool m_AllowSwitchOff;
        readonly List<Toggle> m_Toggles = new List<Toggle>();

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle))
            {
                m_Toggles.Add(toggle);
            }
        }

        public void UnregisterToggle(Toggle toggle)
        {
            m_Toggles.Remove(toggle);
        }

        public void NotifyToggleOn(Toggle toggle)
        {
            NotifyToggleOn(toggle, true);
        }

        public void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            foreach (Toggle t in m_Toggles.ToArray())
            {
                if (t == toggle)
                {
                    continue;
                }
                if (sendCallback)
                {
                    t.isOn = false;
                }
                else
                {
                    t.SetIsOnWithoutNotify(false);
                }
            }
        }

        public bool AnyTogglesOn()
        {
            foreach (Toggle t in m_Toggles)
            {
                if (t.isOn)
                {
                    return true;
                }
            }
            return false;
        }

        public IEnumerable<Toggle> ActiveToggles()
        {
            List<Toggle> on = new List<Toggle>();
            foreach (Toggle t in m_Toggles)
            {
                if (t.isOn)
                {
                    on.Add(t);
                }
            }
            return on;
        }

        public Toggle GetFirstActiveToggle()
        {
            foreach (Toggle t in m_Toggles)
            {
                if (t.isOn)
                {
                    return t;
                }
            }
            return null;
        }

        public void SetAllTogglesOff()
        {
            SetAllTogglesOff(true);
        }

        public void SetAllTogglesOff(bool sendCallback)
        {
            bool old = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            foreach (Toggle t in m_Toggles.ToArray())
            {
                if (sendCallback)
                {
                    t.isOn = false;
                }
                else
                {
                    t.SetIsOnWithoutNotify(false);
                }
            }
            m_AllowSwitchOff = old;
        }

        internal override void EngineOnEnable()
        {
            // Several toggles on at start: the first one keeps it.
            if (!m_AllowSwitchOff)
            {
                Toggle first = GetFirstActiveToggle();
                if (first != null)
                {
                    NotifyToggleOn(first, false);
                }
            }
        }
    }

    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler, ICanvasElement
    {
        public enum Direction
        {
            LeftToRight = 0,
            RightToLeft = 1,
            BottomToTop = 2,
            TopToBottom = 3
        }

        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] RectTransform m_FillRect;
        [SerializeField] RectTransform m_HandleRect;
        [SerializeField] Direction m_Direction;
        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public RectTransform fillRect
        {
            get { return m_FillRect; }
            set { m_FillRect = value; }
        }

        public RectTransform handleRect
        {
            get { return m_HandleRect; }
            set { m_HandleRect = value; }
        }

        public Direction direction
        {
            get { return m_Direction; }
            set { m_Direction = value; }
        }

        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                m_MinValue = value;
                Set(m_Value, true);
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                Set(m_Value, true);
            }
        }

        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set
            {
                m_WholeNumbers = value;
                Set(m_Value, true);
            }
        }

        public virtual float value
        {
            get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value, true); }
        }

        public float normalizedValue
        {
            get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); }
            set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
        }

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public virtual void SetValueWithoutNotify(float input)
        {
            Set(input, false);
        }

        float Clamp(float input)
        {
            float lo = Math.Min(m_MinValue, m_MaxValue);
            float hi = Math.Max(m_MinValue, m_MaxValue);
            float v = Mathf.Clamp(input, lo, hi);
            return m_WholeNumbers ? Mathf.Round(v) : v;
        }

        protected virtual void Set(float input, bool sendCallback)
        {
            float v = Clamp(input);
            if (m_Value == v)
            {
                return;
            }
            m_Value = v;
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(v);
            }
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
        }

        public virtual void Rebuild(CanvasUpdate executing)
        {
        }

        public virtual void LayoutComplete()
        {
        }

        public virtual void GraphicUpdateComplete()
        {
        }
    }

    public class Scrollbar : Selectable, IBeginDragHandler, IDragHandler, IInitializePotentialDragHandler, ICanvasElement
    {
        public enum Direction
        {
            LeftToRight = 0,
            RightToLeft = 1,
            BottomToTop = 2,
            TopToBottom = 3
        }

        [Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        [SerializeField] RectTransform m_HandleRect;
        [SerializeField] Direction m_Direction;
        [SerializeField] [Range(0f, 1f)] float m_Value;
        [SerializeField] [Range(0f, 1f)] float m_Size = 0.2f;
        [SerializeField] [Range(0, 11)] int m_NumberOfSteps;
        [SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();

        public RectTransform handleRect
        {
            get { return m_HandleRect; }
            set { m_HandleRect = value; }
        }

        public Direction direction
        {
            get { return m_Direction; }
            set { m_Direction = value; }
        }

        public float value
        {
            get
            {
                float v = m_Value;
                if (m_NumberOfSteps > 1)
                {
                    v = Mathf.Round(v * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
                }
                return v;
            }
            set { Set(value, true); }
        }

        public float size
        {
            get { return m_Size; }
            set { m_Size = Mathf.Clamp01(value); }
        }

        public int numberOfSteps
        {
            get { return m_NumberOfSteps; }
            set { m_NumberOfSteps = value; }
        }

        public ScrollEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public virtual void SetValueWithoutNotify(float input)
        {
            Set(input, false);
        }

        void Set(float input, bool sendCallback)
        {
            float old = m_Value;
            m_Value = Mathf.Clamp01(input);
            if (old != m_Value && sendCallback)
            {
                m_OnValueChanged.Invoke(value);
            }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
        }

        public virtual void Rebuild(CanvasUpdate executing)
        {
        }

        public virtual void LayoutComplete()
        {
        }

        public virtual void GraphicUpdateComplete()
        {
        }
    }

    public class ScrollRect : UIBehaviourStandIn, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler,
                              IScrollHandler, ICanvasElement
    {
        public enum MovementType
        {
            Unrestricted = 0,
            Elastic = 1,
            Clamped = 2
        }

        public enum ScrollbarVisibility
        {
            Permanent = 0,
            AutoHide = 1,
            AutoHideAndExpandViewport = 2
        }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] RectTransform m_Content;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] float m_Elasticity = 0.1f;
        [SerializeField] bool m_Inertia = true;
        [SerializeField] float m_DecelerationRate = 0.135f;
        [SerializeField] float m_ScrollSensitivity = 1f;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] Scrollbar m_HorizontalScrollbar;
        [SerializeField] Scrollbar m_VerticalScrollbar;
        [SerializeField] ScrollbarVisibility m_HorizontalScrollbarVisibility;
        [SerializeField] ScrollbarVisibility m_VerticalScrollbarVisibility;
        [SerializeField] float m_HorizontalScrollbarSpacing;
        [SerializeField] float m_VerticalScrollbarSpacing;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public MovementType movementType
        {
            get { return m_MovementType; }
            set { m_MovementType = value; }
        }

        public float elasticity
        {
            get { return m_Elasticity; }
            set { m_Elasticity = value; }
        }

        public bool inertia
        {
            get { return m_Inertia; }
            set { m_Inertia = value; }
        }

        public float decelerationRate
        {
            get { return m_DecelerationRate; }
            set { m_DecelerationRate = value; }
        }

        public float scrollSensitivity
        {
            get { return m_ScrollSensitivity; }
            set { m_ScrollSensitivity = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public Scrollbar horizontalScrollbar
        {
            get { return m_HorizontalScrollbar; }
            set { m_HorizontalScrollbar = value; }
        }

        public Scrollbar verticalScrollbar
        {
            get { return m_VerticalScrollbar; }
            set { m_VerticalScrollbar = value; }
        }

        public ScrollbarVisibility horizontalScrollbarVisibility
        {
            get { return m_HorizontalScrollbarVisibility; }
            set { m_HorizontalScrollbarVisibility = value; }
        }

        public ScrollbarVisibility verticalScrollbarVisibility
        {
            get { return m_VerticalScrollbarVisibility; }
            set { m_VerticalScrollbarVisibility = value; }
        }

        public float horizontalScrollbarSpacing
        {
            get { return m_HorizontalScrollbarSpacing; }
            set { m_HorizontalScrollbarSpacing = value; }
        }

        public float verticalScrollbarSpacing
        {
            get { return m_VerticalScrollbarSpacing; }
            set { m_VerticalScrollbarSpacing = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public Vector2 velocity { get; set; }

        RectTransform ViewRect
        {
            get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; }
        }

        // How far the content can move past the view on each axis (never negative).
        Vector2 Overflow()
        {
            if (m_Content == null)
            {
                return Vector2.zero;
            }
            Rect c = m_Content.rect;
            Rect v = ViewRect.rect;
            return new Vector2(Math.Max(0f, c.width - v.width), Math.Max(0f, c.height - v.height));
        }

        // 0 = left/bottom edge shown, 1 = right/top edge shown (content anchored top-left as usual).
        public float horizontalNormalizedPosition
        {
            get
            {
                Vector2 o = Overflow();
                return o.x <= 0f || m_Content == null ? 0f : Mathf.Clamp01(-m_Content.anchoredPosition.x / o.x);
            }
            set { SetNormalized(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get
            {
                Vector2 o = Overflow();
                return o.y <= 0f || m_Content == null ? 0f : Mathf.Clamp01(1f - m_Content.anchoredPosition.y / o.y);
            }
            set { SetNormalized(value, 1); }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalized(value.x, 0);
                SetNormalized(value.y, 1);
            }
        }

        void SetNormalized(float value, int axis)
        {
            if (m_Content == null)
            {
                return;
            }
            Vector2 o = Overflow();
            Vector2 p = m_Content.anchoredPosition;
            Vector2 old = p;
            if (axis == 0)
            {
                p.x = -value * o.x;
            }
            else
            {
                p.y = (1f - value) * o.y;
            }
            m_Content.anchoredPosition = p;
            if (p != old)
            {
                if (m_HorizontalScrollbar != null && axis == 0)
                {
                    m_HorizontalScrollbar.SetValueWithoutNotify(value);
                }
                if (m_VerticalScrollbar != null && axis == 1)
                {
                    m_VerticalScrollbar.SetValueWithoutNotify(value);
                }
                m_OnValueChanged.Invoke(normalizedPosition);
            }
        }

        public virtual void StopMovement()
        {
            velocity = Vector2.zero;
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
        }

        public virtual void OnScroll(PointerEventData data)
        {
        }

        public virtual void Rebuild(CanvasUpdate executing)
        {
        }

        public virtual void LayoutComplete()
        {
        }

        public virtual void GraphicUpdateComplete()
        {
        }
    }

    public class Dropdown : Selectable, IPointerClickHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;
            [SerializeField] Sprite m_Image;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                m_Text = text;
            }

            public OptionData(Sprite image)
            {
                m_Image = image;
            }

            public OptionData(string text, Sprite image)
            {
                m_Text = text;
                m_Image = image;
            }

            public string text
            {
                get { return m_Text; }
                set { m_Text = value; }
            }

            public Sprite image
            {
                get { return m_Image; }
                set { m_Image = value; }
            }
        }

        [Serializable]
        public class OptionDataList
        {
            [SerializeField] List<OptionData> m_Options = new List<OptionData>();

            public List<OptionData> options
            {
                get { return m_Options; }
                set { m_Options = value; }
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField] RectTransform m_Template;
        [SerializeField] Text m_CaptionText;
        [SerializeField] Image m_CaptionImage;
        [SerializeField] Text m_ItemText;
        [SerializeField] Image m_ItemImage;
        [SerializeField] int m_Value;
        [SerializeField] OptionDataList m_Options = new OptionDataList();
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

        public RectTransform template
        {
            get { return m_Template; }
            set { m_Template = value; }
        }

        public Text captionText
        {
            get { return m_CaptionText; }
            set { m_CaptionText = value; }
        }

        public Image captionImage
        {
            get { return m_CaptionImage; }
            set { m_CaptionImage = value; }
        }

        public Text itemText
        {
            get { return m_ItemText; }
            set { m_ItemText = value; }
        }

        public Image itemImage
        {
            get { return m_ItemImage; }
            set { m_ItemImage = value; }
        }

        public List<OptionData> options
        {
            get { return m_Options.options; }
            set
            {
                m_Options.options = value;
                RefreshShownValue();
            }
        }

        public DropdownEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public int value
        {
            get { return m_Value; }
            set { Set(value, true); }
        }

        public void SetValueWithoutNotify(int input)
        {
            Set(input, false);
        }

        void Set(int input, bool sendCallback)
        {
            int v = Mathf.Clamp(input, 0, Math.Max(0, options.Count - 1));
            if (m_Value == v)
            {
                return;
            }
            m_Value = v;
            RefreshShownValue();
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public void RefreshShownValue()
        {
            OptionData data = m_Value >= 0 && m_Value < options.Count ? options[m_Value] : null;
            if (m_CaptionText != null)
            {
                m_CaptionText.text = data != null && data.text != null ? data.text : string.Empty;
            }
            if (m_CaptionImage != null)
            {
                m_CaptionImage.sprite = data != null ? data.image : null;
                m_CaptionImage.enabled = m_CaptionImage.sprite != null;
            }
        }

        public void AddOptions(List<OptionData> options)
        {
            this.options.AddRange(options);
            RefreshShownValue();
        }

        public void AddOptions(List<string> options)
        {
            foreach (string s in options)
            {
                this.options.Add(new OptionData(s));
            }
            RefreshShownValue();
        }

        public void AddOptions(List<Sprite> options)
        {
            foreach (Sprite s in options)
            {
                this.options.Add(new OptionData(s));
            }
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        public void Show()
        {
        }

        public void Hide()
        {
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
        }

        public virtual void OnCancel(BaseEventData eventData)
        {
        }
    }

    public class InputField : Selectable, IPointerClickHandler, ISubmitHandler, ICanvasElement
    {
        public enum ContentType
        {
            Standard = 0,
            Autocorrected = 1,
            IntegerNumber = 2,
            DecimalNumber = 3,
            Alphanumeric = 4,
            Name = 5,
            EmailAddress = 6,
            Password = 7,
            Pin = 8,
            Custom = 9
        }

        public enum LineType
        {
            SingleLine = 0,
            MultiLineSubmit = 1,
            MultiLineNewline = 2
        }

        public enum InputType
        {
            Standard = 0,
            AutoCorrect = 1,
            Password = 2
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] ContentType m_ContentType;
        [SerializeField] LineType m_LineType;
        [SerializeField] int m_CharacterLimit;
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] bool m_ReadOnly;
        [SerializeField] protected string m_Text = string.Empty;

        public Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; }
        }

        public Graphic placeholder
        {
            get { return m_Placeholder; }
            set { m_Placeholder = value; }
        }

        public ContentType contentType
        {
            get { return m_ContentType; }
            set { m_ContentType = value; }
        }

        public LineType lineType
        {
            get { return m_LineType; }
            set { m_LineType = value; }
        }

        public InputType inputType { get; set; }

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set { m_CharacterLimit = value; }
        }

        public bool readOnly
        {
            get { return m_ReadOnly; }
            set { m_ReadOnly = value; }
        }

        public bool isFocused
        {
            get { return false; }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        public void SetTextWithoutNotify(string input)
        {
            SetText(input, false);
        }

        void SetText(string value, bool sendCallback)
        {
            string v = value ?? string.Empty;
            if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit)
            {
                v = v.Substring(0, m_CharacterLimit);
            }
            if (m_Text == v)
            {
                return;
            }
            m_Text = v;
            if (m_TextComponent != null)
            {
                m_TextComponent.text = m_ContentType == ContentType.Password ? new string('*', v.Length) : v;
            }
            if (m_Placeholder != null)
            {
                m_Placeholder.enabled = v.Length == 0;
            }
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(v);
            }
        }

        // Host-side: types text into the field and ends the edit (onValueChanged, then onEndEdit).
        public void Submit(string value)
        {
            text = value;
            m_OnEndEdit.Invoke(m_Text);
        }

        public void ActivateInputField()
        {
        }

        public void DeactivateInputField()
        {
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            m_OnEndEdit.Invoke(m_Text);
        }

        public virtual void Rebuild(CanvasUpdate update)
        {
        }

        public virtual void LayoutComplete()
        {
        }

        public virtual void GraphicUpdateComplete()
        {
        }
    }

    // ---- layout (values only; no layout pass runs) ----

    [Serializable]
    public class RectOffset
    {
        [SerializeField] int m_Left;
        [SerializeField] int m_Right;
        [SerializeField] int m_Top;
        [SerializeField] int m_Bottom;

        public RectOffset()
        {
        }

        public RectOffset(int left, int right, int top, int bottom)
        {
            m_Left = left;
            m_Right = right;
            m_Top = top;
            m_Bottom = bottom;
        }

        public int left { get { return m_Left; } set { m_Left = value; } }
        public int right { get { return m_Right; } set { m_Right = value; } }
        public int top { get { return m_Top; } set { m_Top = value; } }
        public int bottom { get { return m_Bottom; } set { m_Bottom = value; } }
        public int horizontal { get { return m_Left + m_Right; } }
        public int vertical { get { return m_Top + m_Bottom; } }
    }

    public interface ILayoutController
    {
        void SetLayoutHorizontal();

        void SetLayoutVertical();
    }

    public interface ILayoutGroup : ILayoutController
    {
    }

    public interface ILayoutSelfController : ILayoutController
    {
    }

    public interface ILayoutIgnorer
    {
        bool ignoreLayout { get; }
    }

    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviourStandIn, ILayoutElement, ILayoutGroup
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        public RectOffset padding
        {
            get { return m_Padding; }
            set { m_Padding = value; }
        }

        public TextAnchor childAlignment
        {
            get { return m_ChildAlignment; }
            set { m_ChildAlignment = value; }
        }

        protected RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        protected List<RectTransform> rectChildren
        {
            get
            {
                List<RectTransform> list = new List<RectTransform>();
                foreach (Transform t in transform)
                {
                    if (t.gameObject.activeInHierarchy)
                    {
                        list.Add((RectTransform)t);
                    }
                }
                return list;
            }
        }

        public virtual float minWidth { get { return 0f; } }
        public virtual float preferredWidth { get { return 0f; } }
        public virtual float flexibleWidth { get { return 0f; } }
        public virtual float minHeight { get { return 0f; } }
        public virtual float preferredHeight { get { return 0f; } }
        public virtual float flexibleHeight { get { return 0f; } }
        public virtual int layoutPriority { get { return 0; } }

        public virtual void CalculateLayoutInputHorizontal()
        {
        }

        public virtual void CalculateLayoutInputVertical()
        {
        }

        public virtual void SetLayoutHorizontal()
        {
        }

        public virtual void SetLayoutVertical()
        {
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;
        [SerializeField] protected bool m_ChildForceExpandWidth = true;
        [SerializeField] protected bool m_ChildForceExpandHeight = true;
        [SerializeField] protected bool m_ChildControlWidth = true;
        [SerializeField] protected bool m_ChildControlHeight = true;
        [SerializeField] protected bool m_ChildScaleWidth;
        [SerializeField] protected bool m_ChildScaleHeight;
        [SerializeField] protected bool m_ReverseArrangement;

        public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
        public bool childForceExpandWidth { get { return m_ChildForceExpandWidth; } set { m_ChildForceExpandWidth = value; } }
        public bool childForceExpandHeight { get { return m_ChildForceExpandHeight; } set { m_ChildForceExpandHeight = value; } }
        public bool childControlWidth { get { return m_ChildControlWidth; } set { m_ChildControlWidth = value; } }
        public bool childControlHeight { get { return m_ChildControlHeight; } set { m_ChildControlHeight = value; } }
        public bool childScaleWidth { get { return m_ChildScaleWidth; } set { m_ChildScaleWidth = value; } }
        public bool childScaleHeight { get { return m_ChildScaleHeight; } set { m_ChildScaleHeight = value; } }
        public bool reverseArrangement { get { return m_ReverseArrangement; } set { m_ReverseArrangement = value; } }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner
        {
            UpperLeft = 0,
            UpperRight = 1,
            LowerLeft = 2,
            LowerRight = 3
        }

        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        public enum Constraint
        {
            Flexible = 0,
            FixedColumnCount = 1,
            FixedRowCount = 2
        }

        [SerializeField] protected Corner m_StartCorner;
        [SerializeField] protected Axis m_StartAxis;
        [SerializeField] protected Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;
        [SerializeField] protected Constraint m_Constraint;
        [SerializeField] protected int m_ConstraintCount = 2;

        public Corner startCorner { get { return m_StartCorner; } set { m_StartCorner = value; } }
        public Axis startAxis { get { return m_StartAxis; } set { m_StartAxis = value; } }
        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
        public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; } }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Math.Max(1, value); } }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviourStandIn, ILayoutSelfController
    {
        public enum FitMode
        {
            Unconstrained = 0,
            MinSize = 1,
            PreferredSize = 2
        }

        [SerializeField] protected FitMode m_HorizontalFit;
        [SerializeField] protected FitMode m_VerticalFit;

        public FitMode horizontalFit { get { return m_HorizontalFit; } set { m_HorizontalFit = value; } }
        public FitMode verticalFit { get { return m_VerticalFit; } set { m_VerticalFit = value; } }

        public virtual void SetLayoutHorizontal()
        {
        }

        public virtual void SetLayoutVertical()
        {
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviourStandIn, ILayoutElement, ILayoutIgnorer
    {
        [SerializeField] bool m_IgnoreLayout;
        [SerializeField] float m_MinWidth = -1f;
        [SerializeField] float m_MinHeight = -1f;
        [SerializeField] float m_PreferredWidth = -1f;
        [SerializeField] float m_PreferredHeight = -1f;
        [SerializeField] float m_FlexibleWidth = -1f;
        [SerializeField] float m_FlexibleHeight = -1f;
        [SerializeField] int m_LayoutPriority = 1;

        public virtual bool ignoreLayout { get { return m_IgnoreLayout; } set { m_IgnoreLayout = value; } }
        public virtual float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; } }
        public virtual float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
        public virtual float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; } }
        public virtual float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
        public virtual float flexibleWidth { get { return m_FlexibleWidth; } set { m_FlexibleWidth = value; } }
        public virtual float flexibleHeight { get { return m_FlexibleHeight; } set { m_FlexibleHeight = value; } }
        public virtual int layoutPriority { get { return m_LayoutPriority; } set { m_LayoutPriority = value; } }

        public virtual void CalculateLayoutInputHorizontal()
        {
        }

        public virtual void CalculateLayoutInputVertical()
        {
        }
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }

        public static void MarkLayoutForRebuild(RectTransform rect)
        {
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviourStandIn
    {
        [SerializeField] bool m_ShowMaskGraphic = true;

        public bool showMaskGraphic { get { return m_ShowMaskGraphic; } set { m_ShowMaskGraphic = value; } }

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        public Graphic graphic
        {
            get { return GetComponent<Graphic>(); }
        }

        public virtual bool MaskEnabled()
        {
            return IsActive() && graphic != null;
        }
    }

    [RequireComponent(typeof(Canvas))]
    [DisallowMultipleComponent]
    public class CanvasScaler : UIBehaviourStandIn
    {
        public enum ScaleMode
        {
            ConstantPixelSize = 0,
            ScaleWithScreenSize = 1,
            ConstantPhysicalSize = 2
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight = 0,
            Expand = 1,
            Shrink = 2
        }

        [SerializeField] ScaleMode m_UiScaleMode;
        [SerializeField] float m_ScaleFactor = 1f;
        [SerializeField] Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        [SerializeField] ScreenMatchMode m_ScreenMatchMode;
        [SerializeField] [Range(0f, 1f)] float m_MatchWidthOrHeight;
        [SerializeField] float m_ReferencePixelsPerUnit = 100f;

        public ScaleMode uiScaleMode { get { return m_UiScaleMode; } set { m_UiScaleMode = value; } }
        public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = Math.Max(0.01f, value); } }
        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
        public ScreenMatchMode screenMatchMode { get { return m_ScreenMatchMode; } set { m_ScreenMatchMode = value; } }
        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }
        public float referencePixelsPerUnit { get { return m_ReferencePixelsPerUnit; } set { m_ReferencePixelsPerUnit = value; } }

        // The canvas scale the settings give for the current screen; the canvas is resized to match.
        internal override void EngineOnEnable()
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null)
            {
                return;
            }
            float f = m_ScaleFactor;
            if (m_UiScaleMode == ScaleMode.ScaleWithScreenSize && m_ReferenceResolution.x > 0f && m_ReferenceResolution.y > 0f)
            {
                float lw = (float)Math.Log(Screen.width / m_ReferenceResolution.x, 2);
                float lh = (float)Math.Log(Screen.height / m_ReferenceResolution.y, 2);
                switch (m_ScreenMatchMode)
                {
                    case ScreenMatchMode.Expand:
                        f = Math.Min(Screen.width / m_ReferenceResolution.x, Screen.height / m_ReferenceResolution.y);
                        break;
                    case ScreenMatchMode.Shrink:
                        f = Math.Max(Screen.width / m_ReferenceResolution.x, Screen.height / m_ReferenceResolution.y);
                        break;
                    default:
                        f = (float)Math.Pow(2, lw + (lh - lw) * m_MatchWidthOrHeight);
                        break;
                }
            }
            canvas.scaleFactor = f;
            if (canvas.isActiveAndEnabled)
            {
                canvas.EngineOnEnable();
            }
        }
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects
        {
            None = 0,
            TwoD = 1,
            ThreeD = 2,
            All = 3
        }

        public bool ignoreReversedGraphics { get; set; } = true;

        public BlockingObjects blockingObjects { get; set; }

        public override Camera eventCamera
        {
            get { return null; }
        }

        // No screen here, so a ray over the canvas hits nothing.
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
        }
    }
}
