/*
 * A selectable tab that fires ShowSkillSystem when it turns on, and that exposes its toggle as the
 * guide's target. Selection comes from code through SetToggle or from the user through OnSelect,
 * and both raise the same event.
 */
using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GameMain.Runtime.UI
{
    public class UISkillSystemBehaviour : UIBehaviour, IGuideActionFace, IPointSelect
    {
        protected Text m_SystemText { get; private set; }
        protected Image m_SystemImage { get; private set; }
        protected Toggle m_SelectToggle { get; private set; }

        protected override void OnInit()
        {
            base.OnInit();
            // Every tab starts unselected; only SetToggle or a user selection turns it on.
            Utility.UGUIAPI.SetToggle(m_SelectToggle, false);
        }

        public override GameObject GetGuideButton()
        {
            return m_SelectToggle.gameObject;
        }

        public void GuideCallback()
        {
            if (null == m_SelectToggle)
            {
                return;
            }

            // The guide callback is passed on only when a ToggleExtend component sits on the
            // toggle; otherwise nothing happens.
            var toggleExtend = m_SelectToggle.GetComponent<ToggleExtend>();
            if (null != toggleExtend)
            {
                toggleExtend.GuideCallback();
            }
        }

        /// <summary>
        /// 显示界面
        /// </summary>
        public void ShowUI()
        {
            Utility.UnityAPI.SetActive(baseWindow, true);
        }

        /// <summary>
        /// 隐藏界面
        /// </summary>
        public void HideUI()
        {
            Utility.UnityAPI.SetActive(baseWindow, false);
        }

        public void SetToggle(bool value)
        {
            if (value)
            {
                // The event fires even when the toggle is already on, so passing true always shows
                // the skill system again. Passing false just turns the toggle off and fires
                // nothing.
                if (!m_SelectToggle.isOn)
                {
                    Utility.UGUIAPI.SetToggle(m_SelectToggle, true);
                }

                GameEntry.Event.Fire(this, UIEvent.ShowSkillSystem);
            }
            else
            {
                Utility.UGUIAPI.SetToggle(m_SelectToggle, false);
            }
        }

        public void SetToggleGroup(ToggleGroup toggleGroup)
        {
            // Sharing a ToggleGroup lets the group switch the other tabs off when this one turns
            // on.
            m_SelectToggle.group = toggleGroup;
        }

        private void OnSelectToggle(bool isSelected)
        {
            if (isSelected)
            {
                GameEntry.Event.Fire(this, UIEvent.ShowSkillSystem);
            }
        }

        #region Widget Region

        protected override void InitWidget()
        {
            base.InitWidget();
            m_SystemText = baseBridge.Texts[0];
            m_SystemImage = baseBridge.Images[0];
            m_SelectToggle = baseBridge.Toggles[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_SystemText = null;
            m_SystemImage = null;
            m_SelectToggle = null;
        }

        #endregion

        public void OnSelect(GameObject toggle, bool isSelected)
        {
            // Reacts only to this tab's own toggle, and only turning it on fires the event.
            if (toggle == m_SelectToggle.gameObject)
            {
                OnSelectToggle(isSelected);
            }
        }
    }
}
