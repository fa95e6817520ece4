/*
 * Lets the player pick the game language from a fixed list of toggles. OnInit clones a template
 * once per language into a toggle group and maps each language to its toggle. OnOpen turns on the
 * toggle of the current language. Turning a toggle on calls ChangeLanTo, which applies, saves and
 * announces the language, but only while the window is open.
 */
using System.Collections.Generic;
using Framework.Runtime;
using UnityEngine;
using UnityEngine.UI;
using Framework.Runtime.Localization;

namespace GameMain.Runtime.UI
{
    public class UILanguageWindow : Framework.Runtime.UI.UIWindow, IPointClick
    {
        /// <summary>
        /// Set only after the current toggle is switched on in OnOpen, so that switch does not
        /// re-apply the language.
        /// </summary>
        private bool bOpened = false;
        /// <summary>
        /// The order here sets the order of the toggles; a language missing from this array gets no
        /// toggle.
        /// </summary>
        private Framework.Runtime.Localization.LanguageType[] languageTypes = { LanguageType.ChineseSimplified,
                LanguageType.ChineseTraditional, LanguageType.English,LanguageType.Japanese,
                LanguageType.Korean, LanguageType.German,LanguageType.Russian, LanguageType.Spanish };
        private Dictionary<LanguageType,Toggle> dic_toggles = new Dictionary<LanguageType,Toggle>();

        protected override void OnInit()
        {
            base.OnInit();
            dic_toggles.Clear();
            foreach(var item in languageTypes)
            {
                var item_language00 = Utility.UnityAPI.AddChild(m_ContentToggleGroup.transform, m_Lan00Obj);
                var toggle =  item_language00.GetComponent<Toggle>();
                var text = item_language00.GetComponentInChildren<Text>();
                if (toggle == null || text == null)
                    continue;
                toggle.isOn = false;
                toggle.group = m_ContentToggleGroup;
                // Each foreach iteration has its own item variable, so every listener captures its
                // own language. Only the switch to on acts; the toggle the group turns off is
                // ignored.
                toggle.onValueChanged.AddListener((bool b) => {
                    if(b)
                        ChangeLanTo(item);
                });
                // The label key is 404100 plus the enum's integer value; a value of 3 gives
                // 404103.
                Utility.UGUIAPI.SetLanguage(text, 404100 + (int)item);
                dic_toggles.Add(item, toggle);
            }
            // The template is hidden after cloning, so only the clones show.
            Utility.UnityAPI.SetActive(m_Lan00Obj, false);
        }

        protected override void OnOpen(object context)
        {
            base.OnOpen(context);
            var currentLan = GameEntry.Localization.Language;
            // Throws if the current language is not in languageTypes, or if its clone was skipped
            // for lacking a Toggle or Text.
            dic_toggles[currentLan].isOn = true;
            bOpened = true;
        }

        protected override void OnClose()
        {
            base.OnClose();
            bOpened = false;
        }

        void OnClickCloseBtn()
        {
            GameEntry.UI.CloseWindowInstance(this);
        }

        void OnClickMaskBtn()
        {
        }

        void ChangeLanTo(LanguageType languageType)
        {
            if (!bOpened)
                return;
            // The choice is applied, reported, stored in settings as its integer value, then
            // broadcast as the language event.
            GameEntry.Localization.SetLanguageType(languageType);
            GameEntry.Event.Fire(this, UIEvent.ClickSettingChangeLanguage, languageType);
            GameEntry.Setting.SetInt(EGameConfig.Language, (int)languageType);
            GameEntry.Event.Fire(this, BaseEvent.Language);
        }

        protected Button m_MaskBtn { get; private set; }
        protected Button m_CloseBtn { get; private set; }
        protected ScrollRect m_SvScrollRect { get; private set; }
        protected GameObject m_Lan00Obj { get; private set; }
        protected ToggleGroup m_ContentToggleGroup { get; private set; }
        protected GridLayoutGroup m_ContentGrid { get; private set; }

        protected override void InitWidget()
        {
            base.InitWidget();
            m_MaskBtn = baseBridge.Buttons[0];
            m_CloseBtn = baseBridge.Buttons[1];
            m_SvScrollRect = baseBridge.ScrollRects[0];
            m_Lan00Obj = baseBridge.ChildObjects[0];
            m_ContentToggleGroup = baseBridge.ToggleGroups[0];
            m_ContentGrid = baseBridge.GridLayoutGroups[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_MaskBtn = null;
            m_CloseBtn = null;
            m_SvScrollRect = null;
            m_Lan00Obj = null;
            m_ContentToggleGroup = null;
            m_ContentGrid = null;
        }

        public void OnClick(GameObject button)
        {
            if (button == m_MaskBtn.gameObject)
            {
                OnClickMaskBtn();
                return;
            }
            if (button == m_CloseBtn.gameObject)
            {
                OnClickCloseBtn();
                return;
            }
        }
    }
}
