/*
 * Settings window that shows the stored music, sound-effect, vibration, language and auto-rotation
 * values when it opens, and writes the player's changes back through GameEntry.Setting. Button
 * clicks reach OnClick and toggle changes reach OnSelect; both match the sender against the
 * widgets bound in InitWidget and pass control to one handler. Audio, vibration and language
 * changes are saved and applied as soon as they happen. The rotation slider only broadcasts its
 * value while it moves, and SaveOnClose stores that value when the window closes through the close
 * or OK button. Share, rate, privacy, support and help buttons fire a UI event and then hand off
 * to an Android intent, a URL or a mail link.
 */
using Framework.Runtime;
using Framework.Runtime.Localization;
using GameMain.Runtime;
using System;
using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Utility;

namespace GameMain.Runtime.UI
{
    public class UISetWindow : UIWindow, IPointClick, IPointSelect
    {
        protected override void OnInit()
        {
            base.OnInit();
            // The listener is added once per window instance, so every slider move broadcasts the
            // new speed at once; the stored value is written only later, by SaveOnClose.
            m_RotateSpeedSlider.onValueChanged.AddListener(OnRotateSpeedChange);
            UnityAPI.SetActive(m_LanguageBtn, true);
        }
        protected override void OnOpen(object context)
        {
            base.OnOpen(context);
            // Volumes are stored as floats but shown as on/off. Any stored value above zero, such
            // as 0.4, turns the toggle on, and zero or a negative value turns it off.
            var music = GameEntry.Setting.GetFloat(EGameConfig.Music, DefaultConfig.MusicVolume);
            m_MusicToggle.isOn = music > 0;
            
            var sfx = GameEntry.Setting.GetFloat(EGameConfig.Sfx, DefaultConfig.SfxVolume);
            m_SfxToggle.isOn = sfx > 0;

            var vibra = GameEntry.Setting.GetBool(EGameConfig.Vibra, DefaultConfig.Vibra);
            m_VibraToggle.isOn = vibra;

            // Languages other than English and the two Chinese variants leave both toggles as they
            // were.
            switch (GameEntry.Localization.Language)
            {
                case LanguageType.English:
                    m_ChineseToggle.isOn = false;
                    m_EnglishToggle.isOn = true;
                    break;
                case LanguageType.ChineseSimplified:
                // Both Chinese variants light the same toggle.
                case LanguageType.ChineseTraditional:
                    m_EnglishToggle.isOn = false;
                    m_ChineseToggle.SetIsOnWithoutNotify(true);
                    break;
            }
            
            // The maximum is set before the value because a Unity Slider clamps its value into its
            // current range; a stored speed above an older maximum would otherwise be cut down.
            m_RotateSpeedSlider.maxValue = DefaultConfig.MaxRotateSpeed;
            var autoRotationSpeed = GameEntry.Setting.GetFloat(EGameConfig.AutoRotationSpeed, DefaultConfig.RotateSpeed);
            // Assigning a value that differs from the current one raises onValueChanged, so
            // opening the window can also fire RefreshRotationSpeed.
            m_RotateSpeedSlider.value = autoRotationSpeed;
        }

        /// <summary>
        /// Only the rotation speed is saved here, because the toggles already stored their own
        /// values when they changed. Both the close handler and the OK handler call this, so
        /// leaving through either one keeps the slider value.
        /// </summary>
        private void SaveOnClose()
        {
            //save
            var autoRotationSpeed = m_RotateSpeedSlider.value;
            GameEntry.Setting.SetFloat(EGameConfig.AutoRotationSpeed, autoRotationSpeed);
        }

        private void OnRotateSpeedChange(float value)
        {
            // The value is sent as event data so that listeners can follow the speed while the
            // window is still open.
            GameEntry.Event.Fire(this, UIEvent.RefreshRotationSpeed, value);
        }
        
        #region Click
        private void OnClickMaskBtn()
        {
        }
        private void OnClickCloseBtn()
        {
            SaveOnClose();
            GameEntry.UI.CloseWindowInstance(this);
        }
        private void OnClickShareBtn()
        {
            GameEntry.Event.Fire(this, UIEvent.ClickSettingShare);
            // Builds an Android ACTION_SEND intent with a plain-text subject and body taken from
            // the language table. The intent is wrapped in a system chooser whose title is a third
            // table entry and started from the current Unity activity. The using block disposes
            // only the UnityPlayer class wrapper.
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
            {
                var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>
                    ("currentActivity");
                var intentClass = new AndroidJavaClass("android.content.Intent");
                
                var intentObject = new AndroidJavaObject("android.content.Intent");
                intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
                var title = GameEntry.Table.Language.GetString(401023);
                var content = GameEntry.Table.Language.GetString(401024);
                intentObject.Call<AndroidJavaObject>("setType", "text/plain");
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), title);
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), content);
                var titleObj = GameEntry.Table.Language.GetString(401025);
                var tChooser = intentClass
                    .CallStatic<AndroidJavaObject>("createChooser", intentObject, titleObj);
                currentActivity.Call("startActivity", tChooser);
            }
        }
        private void OnClickScoreBtn()
        {
            GameEntry.Event.Fire(this, UIEvent.ClickSettingScore);
            var url = GameEntry.Table.Language.GetString(401018);
            Application.OpenURL(url);
        }
        private void OnClickPrivateBtn()
        {
            GameEntry.Event.Fire(this, UIEvent.ClickSettingPrivate);
            var url = GameEntry.Table.Language.GetString(401019);
            Application.OpenURL(url);
        }
        private void OnClickSupportBtn()
        {
            GameEntry.Event.Fire(this, UIEvent.ClickSettingSupport);
            var email = GameEntry.Table.Language.GetString(401020);
            var title = GameEntry.Table.Language.GetString(401021);
            // The address and subject come from the language table. AbsoluteUri returns the
            // escaped form of the mailto URI, so a subject that contains spaces can still be
            // passed to OpenURL.
            var uri = new Uri($"mailto:{email}?subject={title}");
            Application.OpenURL(uri.AbsoluteUri);
        }
        private void OnClickHelpBtn()
        {
            GameEntry.Event.Fire(this, UIEvent.ClickSettingReset);
            var url = GameEntry.Table.Language.GetString(401022);
            Application.OpenURL(url);
        }
        private void OnClickResetBtn()
        {
            GameEntry.Event.Fire(this, UIEvent.ClickSettingReset);
            // Nothing is cleared until the player confirms. On OK the window closes, the model is
            // backed up with the Reset backup type, and only then does the procedure change to
            // ClearGameData, so the backup call comes before the clearing procedure starts.
            GameEntry.UI.WarnWithOkAndCancel(403002, 403003,
                () =>
                {
                    GameEntry.UI.CloseWindowInstance(this);
                    GameEntry.Model.Backup(EBackupType.Reset);
                    GameEntry.Procedure.Change(ProcedureDefine.ClearGameData);
                });
        }
        private void OnClickOkBtn()
        {
            SaveOnClose();
            GameEntry.UI.CloseWindowInstance(this);
        }
        private void OnClickLanguageBtn()
        {
            GameEntry.UI.OpenWindow(UIInfo.UILanguageWindow);
        }
        private void OnMusicToggle(bool isSelected)
        {
            GameEntry.Event.Fire(this, UIEvent.ClickSettingMusic, isSelected);
            // The volume becomes exactly 1 or 0, so a partial volume stored earlier turns into
            // full volume when the toggle is switched back on. The same value is saved and applied
            // to the sound module in one step.
            var soundVolume = isSelected ? 1f : 0f;
            GameEntry.Setting.SetFloat(EGameConfig.Music, soundVolume);
            GameEntry.Sound.SetMusicVolume(soundVolume);
        }
        private void OnSfxToggle(bool isSelected)
        {
            GameEntry.Event.Fire(this, UIEvent.ClickSettingSfx, isSelected);
            var soundVolume = isSelected ? 1f : 0f;
            GameEntry.Setting.SetFloat(EGameConfig.Sfx, soundVolume);
            GameEntry.Sound.SetSoundVolume(soundVolume);
        }
        private void OnVibraToggle(bool isSelected)
        {
            GameEntry.Event.Fire(this, UIEvent.ClickSettingVibra, isSelected);
            GameEntry.Setting.SetBool(EGameConfig.Vibra, isSelected);
        }
        private void OnEnglishToggle(bool isSelected)
        {
            // Deselect notifications are ignored, so only the toggle being switched on triggers a
            // language change.
            if(!isSelected) return;
            ChangeLanguage(LanguageType.English);
        }
        private void OnChineseToggle(bool isSelected)
        {
            if(!isSelected) return;
            // This toggle always selects Simplified Chinese, even when Traditional was active when
            // the window opened.
            ChangeLanguage(LanguageType.ChineseSimplified);
        }

        /// <summary>
        /// Applies the language to the localization module first, then fires the click event and
        /// stores the enum as an int under EGameConfig.Language. BaseEvent.Language is raised last,
        /// so its listeners refresh after the new language is already in effect.
        /// </summary>
        private void ChangeLanguage(LanguageType languageType)
        {
            GameEntry.Localization.SetLanguageType(languageType);
            GameEntry.Event.Fire(this, UIEvent.ClickSettingChangeLanguage, languageType);
            GameEntry.Setting.SetInt(EGameConfig.Language, (int)languageType);
            GameEntry.Event.Fire(this, BaseEvent.Language);
        }
        #endregion

        #region Widget
        protected Button m_MaskBtn
        {
            get;
            private set;

        }
        protected Button m_CloseBtn
        {
            get;
            private set;

        }
        protected Button m_ShareBtn
        {
            get;
            private set;

        }
        protected Button m_ScoreBtn
        {
            get;
            private set;

        }
        protected Button m_PrivateBtn
        {
            get;
            private set;

        }
        protected Button m_SupportBtn
        {
            get;
            private set;

        }
        protected Button m_HelpBtn
        {
            get;
            private set;

        }
        protected Button m_ResetBtn
        {
            get;
            private set;

        }
        protected Button m_OkBtn
        {
            get;
            private set;

        }
        protected Button m_LanguageBtn
        {
            get;
            private set;

        }
        protected Toggle m_MusicToggle
        {
            get;
            private set;

        }
        protected Toggle m_SfxToggle
        {
            get;
            private set;

        }
        protected Toggle m_VibraToggle
        {
            get;
            private set;

        }
        protected Toggle m_EnglishToggle
        {
            get;
            private set;

        }
        protected Toggle m_ChineseToggle
        {
            get;
            private set;

        }
        protected Slider m_RotateSpeedSlider
        {
            get;
            private set;

        }
        #endregion

        /// <summary>
        /// The indices must match the order in which widgets are registered on the bridge. OnInit
        /// reads m_RotateSpeedSlider and m_LanguageBtn, so these properties must already be bound
        /// when it runs.
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();
            m_MaskBtn = baseBridge.Buttons[0];
            m_CloseBtn = baseBridge.Buttons[1];
            m_ShareBtn = baseBridge.Buttons[2];
            m_ScoreBtn = baseBridge.Buttons[3];
            m_PrivateBtn = baseBridge.Buttons[4];
            m_SupportBtn = baseBridge.Buttons[5];
            m_HelpBtn = baseBridge.Buttons[6];
            m_ResetBtn = baseBridge.Buttons[7];
            m_OkBtn = baseBridge.Buttons[8];
            m_LanguageBtn = baseBridge.Buttons[9];
            m_MusicToggle = baseBridge.Toggles[0];
            m_SfxToggle = baseBridge.Toggles[1];
            m_VibraToggle = baseBridge.Toggles[2];
            m_EnglishToggle = baseBridge.Toggles[3];
            m_ChineseToggle = baseBridge.Toggles[4];
            m_RotateSpeedSlider = baseBridge.Sliders[0];
        }
        protected override void DestroyWidget()
        {
            // Every widget reference is cleared after the base teardown, and OnClick and OnSelect
            // dereference these properties, so both depend on InitWidget having run.
            base.DestroyWidget();
            m_MaskBtn = null;
            m_CloseBtn = null;
            m_ShareBtn = null;
            m_ScoreBtn = null;
            m_PrivateBtn = null;
            m_SupportBtn = null;
            m_HelpBtn = null;
            m_ResetBtn = null;
            m_OkBtn = null;
            m_LanguageBtn = null;
            m_MusicToggle = null;
            m_SfxToggle = null;
            m_VibraToggle = null;
            m_EnglishToggle = null;
            m_ChineseToggle = null;
            m_RotateSpeedSlider = null;
        }

        /// <summary>
        /// Compares the clicked object with each button's GameObject in turn and calls the first
        /// match; an object that matches none of them is ignored.
        /// </summary>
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
            if (button == m_ShareBtn.gameObject)
            {
                OnClickShareBtn();
                return;
            }
            if (button == m_ScoreBtn.gameObject)
            {
                OnClickScoreBtn();
                return;
            }
            if (button == m_PrivateBtn.gameObject)
            {
                OnClickPrivateBtn();
                return;
            }
            if (button == m_SupportBtn.gameObject)
            {
                OnClickSupportBtn();
                return;
            }
            if (button == m_HelpBtn.gameObject)
            {
                OnClickHelpBtn();
                return;
            }
            if (button == m_ResetBtn.gameObject)
            {
                OnClickResetBtn();
                return;
            }
            if (button == m_OkBtn.gameObject)
            {
                OnClickOkBtn();
                return;
            }
            if (button == m_LanguageBtn.gameObject)
            {
                OnClickLanguageBtn();
                return;
            }
        }

        /// <summary>
        /// Uses the same dispatch for toggles and passes the new selection state through. Deselect
        /// events also reach the handlers, and only the language handlers filter them out.
        /// </summary>
        public void OnSelect(GameObject toggle, bool isSelected)
        {
            if (toggle == m_MusicToggle.gameObject)
            {
                OnMusicToggle(isSelected);
                return;
            }
            if (toggle == m_SfxToggle.gameObject)
            {
                OnSfxToggle(isSelected);
                return;
            }
            if (toggle == m_VibraToggle.gameObject)
            {
                OnVibraToggle(isSelected);
                return;
            }
            if (toggle == m_EnglishToggle.gameObject)
            {
                OnEnglishToggle(isSelected);
                return;
            }
            if (toggle == m_ChineseToggle.gameObject)
            {
                OnChineseToggle(isSelected);
                return;
            }
        }
    }
}
