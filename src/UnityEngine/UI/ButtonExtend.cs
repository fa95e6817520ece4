/*
 * Adds click handling to a Button. After Start hooks onClick, each click plays a table-defined
 * sound, forwards the click to a target implementing IPointClick, and vibrates if allowed. A
 * coroutine blocks repeat clicks for ten fixed-update steps, and Bind or GuideCallback let code
 * attach a target or fire a click without user input.
 */
using System.Collections;
using Framework.Runtime;
using GameMain.Runtime;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Button))]
    public class ButtonExtend : MonoBehaviour, IGuideActionFace
    {
        [SerializeField][HideInInspector]
        private MonoBehaviour m_Target;

        [SerializeField]
        [HideInInspector]
        private SoundDefine m_ClickSound = SoundDefine.ButtonClick;

        [SerializeField][HideInInspector]
        private bool bVibrate = true;//是否震动

        [SerializeField][HideInInspector]
        private GameObject m_RedDotObj;//红点显示物体
        
        [SerializeField][HideInInspector]
        private RedDotDefine m_RedDot;//显示红点枚举值

        Button m_Button;
        IPointClick m_EventHandler;
        private bool m_NoClick = false;
        private int m_DelayTime = 0;
        /// <summary>
        /// One shared yield instruction reused by every instance and every wait.
        /// </summary>
        private static WaitForFixedUpdate fixedUpdate = new WaitForFixedUpdate();

        private void Awake()
        {
            // A red dot assigned in the Inspector wins; otherwise a direct child named "RedDot" is
            // used if present.
            if (m_RedDotObj != null) return;
            Transform redDotNod = transform.Find("RedDot");
            if (redDotNod != null)
                m_RedDotObj = redDotNod.gameObject;
        }

        void Start()
        {
            m_Button = GetComponent<Button>();
            if (m_Button != null)
            { 
                m_Button.onClick.AddListener(OnClick);
            }

            if (m_Target != null)
            {
                // A target that is not an IPointClick leaves the handler null, so clicks then only
                // play the sound and vibrate.
                m_EventHandler = m_Target as IPointClick;
            }
        }

        private void OnEnable()
        {
            // Unity stops a behaviour's coroutines when its GameObject is deactivated, so the
            // unlock at the end of WaitFrame may never run; clearing the flag here keeps the
            // button from staying blocked.
            m_NoClick = false;  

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

        void OnClick()
        {
            if (m_NoClick)
                return;
            // The flag is set before the handler runs, so a nested click raised from inside the
            // handler or by a guide callback is ignored.
            m_NoClick = true;
            StartCoroutine(WaitFrame());
            PlaySound();
            if (m_EventHandler != null)
            {
                m_EventHandler.OnClick(this.gameObject);
            }
            Vibrate();
        }

        void Vibrate()
        {
            if (bVibrate)
            {
                // The vibration setting counts as on when it has never been saved.
                if (GameEntry.Setting.GetBool(EGameConfig.Vibra, true))
                {
                    PlatformManager.GetInstance().VibrateOnce(100, 255);
                }
            }
        }

        void PlaySound()
        {
            if (m_ClickSound == SoundDefine.None)
                return;
            // The enum value indexes the sound table; a missing row plays nothing.
            GameMain.Runtime.Table.Tab_Sound sound = GameEntry.Table.Sound[(int)m_ClickSound];
            if (sound == null)
                return;

            string assetPath = sound.AssetPath;

            GameEntry.Sound.PlaySound(assetPath, "UISound");
        }

        IEnumerator WaitFrame()
        {
            m_DelayTime = 0;
            // Ten fixed updates, which at a 0.02 s fixed step is about 0.2 s.
            while (m_DelayTime < 10)
            {
                yield return ButtonExtend.fixedUpdate;
                m_DelayTime++;
            }
            m_NoClick = false;
        }

        public static void Bind(GameObject bindObj, MonoBehaviour behaviour)
        {
            if (bindObj == null)
                return;
            ButtonExtend buttonExtend = bindObj.GetComponent<ButtonExtend>();
            if(buttonExtend == null)
                buttonExtend = bindObj.AddComponent<ButtonExtend>();
            // Assigning through the property also updates the cached handler, so a bound target
            // works even after Start has run.
            buttonExtend.Target = behaviour;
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
                m_EventHandler = value as IPointClick;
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

        public void GuideCallback()
        {
            OnClick();
        }
    }
}
