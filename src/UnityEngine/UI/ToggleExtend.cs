/*
 * Extends a Toggle so that its on state drives text colours, paired on/off objects and a selected
 * marker, plays a sound when switched on, and reports selection to a target implementing
 * IPointSelect. Start hooks onValueChanged and applies the initial state, and every later change
 * flows through OnValueChanged. Bind and GuideCallback let code attach a target or switch the
 * toggle on without user input.
 */
using GameMain.Runtime;
using UnityEngine;
using UnityEngine.EventSystems;

using UnityEngine.UI;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Toggle))]
    public class ToggleExtend : MonoBehaviour, IGuideActionFace
    {
        [SerializeField][HideInInspector]
        private MonoBehaviour m_Target;
        
        [SerializeField][HideInInspector]
        private RedDotDefine m_RedDot;//显示红点枚举值

        [SerializeField][HideInInspector]
        private GameObject m_RedDotObj;//红点显示物体
        
        //修改字体颜色颜色
        [System.Serializable]
        public class TextColor
        {
            /// <summary>
            /// Graphic recoloured with m_Selected while the toggle is on and with m_Normal while it
            /// is off.
            /// </summary>
            public Graphic m_Text;
            public Color m_Normal = Color.white;
            public Color m_Selected = Color.white;
        }
        
        [SerializeField]
        TextColor[] m_TextColor;
        
        //toggle选中后显示
        public GameObject m_SelectedObj;

        Toggle m_Toggle;
        IPointSelect m_EventHandler;

        [System.Serializable]
        public class KV_Gos
        {
            /// <summary>
            /// m_on is shown while the toggle is on and m_off while it is off.
            /// </summary>
            public GameObject m_on;
            public GameObject m_off;
        }

        [SerializeField]
        KV_Gos[] m_gos;

        [SerializeField]
        [HideInInspector]
        private SoundDefine m_ClickSound = SoundDefine.ButtonClick;


        void Awake()
        {
            // The selected marker starts hidden; Start then shows it if the toggle is already on.
            if (m_SelectedObj != null)
            {
                m_SelectedObj.SetActive(false);
            }

            if (m_RedDotObj != null) return;
            // Unlike ButtonExtend, the child looked up here is named "reddot" in lower case.
            Transform redDotNod = transform.Find("reddot");
            if (redDotNod != null)
                m_RedDotObj = redDotNod.gameObject;
        }

        private void Start()
        {
            m_Toggle = base.gameObject.GetComponent<Toggle>();
            if (m_Toggle != null)
            {
                m_Toggle.onValueChanged.AddListener(OnValueChanged);
            }

            if (m_Target != null)
            {
                m_EventHandler = m_Target as IPointSelect;
            }

            // Applies the state the toggle already has, since adding the listener does not fire
            // onValueChanged for the initial value.
            ResetColor(m_Toggle.isOn);
            ResetGos(m_Toggle.isOn);
            if(m_SelectedObj != null)
            {
                m_SelectedObj.SetActive(m_Toggle.isOn);
            }
        }

        private void OnEnable()
        {
            if (m_RedDot > RedDotDefine.None)
            {

            }
        }

        private void OnDisable()
        {
            if (m_RedDot > RedDotDefine.None)
            {
            }
        }

        void OnValueChanged(bool value)
        {
            ResetColor(value);
            ResetGos(value);
            if (m_SelectedObj != null)
            {
                m_SelectedObj.SetActive(value);
            }
            // Without a group, the target hears both on and off changes.
            if (m_Toggle.group == null)
            {
                if (m_EventHandler != null)
                {
                    m_EventHandler.OnSelect(this.gameObject, value);
                }
            }
            else
            {
                // In a group, the selected toggle is made non-interactable so it cannot be clicked
                // again, and the target hears only selections; the toggle being turned off becomes
                // interactable again.
                m_Toggle.interactable = !value;
                if (value && m_EventHandler != null)
                {
                    m_EventHandler.OnSelect(this.gameObject, value);
                }
            }
            // Only switching on plays the sound.
            if (value)
            {
                PlaySound();
            }
        }

        void ResetColor(bool value)
        {
            if (m_TextColor == null)
                return;
            foreach (TextColor tc in m_TextColor)
            {
                if (tc.m_Text != null)
                {
                    tc.m_Text.color = value ? tc.m_Selected : tc.m_Normal;
                }
            }
        }

        void ResetGos(bool value)
        {
            if (m_gos == null)
                return;
            for(int i = 0; i < m_gos.Length; i++)
            {
                var item = m_gos[i];
                Utility.UnityAPI.SetActive(item.m_on, value);
                Utility.UnityAPI.SetActive(item.m_off, !value);
            }
        }

        void PlaySound()
        {
            if (m_ClickSound == SoundDefine.None)
                return;
            SoundManagerExtend.PlaySound(GameEntry.Sound,m_ClickSound);
        }

        public void GuideCallback()
        {
            // Setting isOn to true raises onValueChanged only when the toggle was off, so calling
            // this on an already selected toggle does nothing.
            if(m_Toggle != null)
                m_Toggle.isOn = true;
        }

        public static void Bind(GameObject bindObj, MonoBehaviour behaviour)
        {
            if (bindObj == null)
                return;
            ToggleExtend toggleExtend = bindObj.GetComponent<ToggleExtend>();
            if (toggleExtend == null)
                toggleExtend = bindObj.AddComponent<ToggleExtend>();
            toggleExtend.Target = behaviour;
        }

        public MonoBehaviour Target
        {
            get
            {
                return m_Target;
            }
            set
            {
                m_Target = value;
                // Updating the cached handler together with the target lets Bind work after Start
                // has run.
                m_EventHandler = value as IPointSelect;
            }
        }

        public SoundDefine SoundDefine
        {
            get { return m_ClickSound; }
            set { m_ClickSound = value; }
        }

        public RedDotDefine RedDotDefine
        {
            get { return m_RedDot; }
            set { m_RedDot = value; }
        }

        public GameObject RedHotObj
        {
            get { return m_RedDotObj; }
            set { m_RedDotObj = value; }
        }

        public TextColor[] TextColors
        {
            get
            {
                return m_TextColor;
            }
            set
            {
                m_TextColor = value;
            }
        }
    }
}
