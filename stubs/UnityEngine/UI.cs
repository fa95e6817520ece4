// Stand-in for the Unity engine: UnityEngine.UI (nothing is drawn; the components hold their values).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Imitates UnityEngine.UI as plain value holders: no mesh is filled, no layout or raycast runs
    /// and nothing is drawn, so most setters only store what they are given. A few behaviours are
    /// kept, such as toggle groups, slider and dropdown clamping, and input field limits.
    /// HorizontalWrapMode here has only Wrap, while Unity also defines Overflow.
    /// </summary>
    public enum HorizontalWrapMode
    {
        Wrap = 0
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}

namespace UnityEngine.UI
{
    // A list-backed mesh builder, changed by mesh effects (nothing is drawn, so nothing fills it).
    public class VertexHelper
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();

        public int currentVertCount
        {
            get { return m_Verts.Count; }
        }

        public void Clear()
        {
            m_Verts.Clear();
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = m_Verts[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            m_Verts[i] = vertex;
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
    }

    // ---- graphics ----

    public abstract class Graphic : UIBehaviourStandIn
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer cr = GetComponent<CanvasRenderer>();
                return cr != null ? cr : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        protected bool useLegacyMeshGeneration { get; set; } = true;

        public virtual void SetNativeSize()
        {
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] Font m_Font;
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] int m_FontSize = 14;
        [SerializeField] bool m_BestFit;
        [SerializeField] bool m_RichText = true;
        [SerializeField] HorizontalWrapMode m_HorizontalOverflow;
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

        public bool resizeTextForBestFit
        {
            get { return m_BestFit; }
            set { m_BestFit = value; }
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

        /// <summary>
        /// Unity measures text with the font's glyphs, but this stub estimates it from character
        /// counts. Example: with a width of 100, a size of 20 and "abcdefghijkl", each character is
        /// 10 wide. The eleventh would make 110 &gt; 100, so lines becomes 2 and the height is 2 *
        /// 20 * 1.15 * 1 = 46. With a width of zero or less, each line split on '\n' counts once.
        /// </summary>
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

        /// <summary>
        /// Gives the text itself here, unlike Unity, where a component's ToString gives its object
        /// name and type.
        /// </summary>
        public override string ToString()
        {
            return m_Text;
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [NonSerialized] Sprite m_OverrideSprite;
        [SerializeField] [Range(0, 1)] float m_FillAmount = 1f;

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

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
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

    public abstract class BaseMeshEffect : UIBehaviourStandIn
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    // ---- selectables ----

    public class Selectable : UIBehaviourStandIn
    {
        static readonly List<Selectable> s_All = new List<Selectable>();

        [SerializeField] ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;

        internal static void ResetState()
        {
            s_All.Clear();
        }

        public ColorBlock colors
        {
            get { return m_Colors; }
            set { m_Colors = value; }
        }

        public Image image
        {
            get { return m_TargetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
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

        /// <summary>
        /// A press or release changes no state in this stub. In Unity, these methods set the
        /// pressed state, and a left-button press also selects the object.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable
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
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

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
                // Here the alpha is set at once, while Unity cross-fades it over 0.1 seconds
                // unless the toggle's transition is None.
                graphic.canvasRenderer.SetAlpha(m_IsOn ? 1f : 0f);
            }
            // When the group forces the last toggle back on, no callback is sent here. Unity still
            // invokes onValueChanged(true) in that case. Example: if the only toggle that is on is
            // set to false, m_IsOn becomes true again, differs from value, and the Invoke is
            // skipped.
            if (sendCallback && m_IsOn == value)
            {
                onValueChanged.Invoke(m_IsOn);
            }
        }

        /// <summary>
        /// Other toggles in the group are switched off here without their callbacks. Unity's
        /// OnEnable goes through the group setter, which notifies the group with callbacks, and
        /// Unity also reapplies the graphic's alpha.
        /// </summary>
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
            // A toggle that was never registered is not rejected here, unlike Unity, which throws
            // an ArgumentException. The loop runs over a copy because turning a toggle off can
            // re-enter the group.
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

        /// <summary>
        /// If no toggle is on, none is switched on here. Unity's EnsureValidState turns the first
        /// registered toggle on when switch-off is not allowed.
        /// </summary>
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

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                Set(m_Value, true);
            }
        }

        public virtual float value
        {
            get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value, true); }
        }

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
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

        /// <summary>
        /// Pointer input never moves the value in this stub, while Unity's Slider starts a drag and
        /// sets the value from the pointer position.
        /// </summary>
        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
        }
    }

    public class Scrollbar : Selectable
    {
    }

    public class ScrollRect : UIBehaviourStandIn
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;
            [SerializeField] Sprite m_Image;

            public OptionData()
            {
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

        [SerializeField] Text m_CaptionText;
        [SerializeField] Image m_CaptionImage;
        [SerializeField] int m_Value;
        [SerializeField] OptionDataList m_Options = new OptionDataList();
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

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
    }

    public class InputField : Selectable
    {
        public enum ContentType
        {
            Password = 7
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] ContentType m_ContentType;
        [SerializeField] int m_CharacterLimit;
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] protected string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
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
    }

    // ---- layout (no layout pass runs) ----

    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviourStandIn
    {
    }

    public class HorizontalLayoutGroup : LayoutGroup
    {
    }

    public class VerticalLayoutGroup : LayoutGroup
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviourStandIn
    {
        // No screen here, so a ray over the canvas hits nothing.
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
        }
    }
}
