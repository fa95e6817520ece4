/*
 * Drives a guide hand with a caption, which is hidden on init. SetGuideData must run first. It
 * stores the step, and it shows the widget at once only when FinishEvent() returns 2 and the
 * caption already has text. ShowUI reveals the widget and types the localized caption, and HideUI
 * hides it and drops the step.
 */
using DG.Tweening;
using Framework.Runtime;
using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace GameMain.Runtime.UI
{
	public partial class UIGuideHandBehaviour: UIBehaviour
    {
        private GuideData m_GuideData;

        protected override void OnInit()
        {
            base.OnInit();

            UnityAPI.SetActive(baseWindow, false);            
        }

        public void SetGuideData(GuideData guideData)
        {
            if (guideData == null)           
            {
                 return;
            }

            m_GuideData = guideData;

            if (m_GuideData != null && m_GuideData.FinishEvent() == 2) //固定引导
            {
                if (string.IsNullOrEmpty(m_GuideText.text))
                {
                    UnityAPI.SetActive(baseWindow, false);
                }
                else
                {
                    UnityAPI.SetActive(baseWindow, true);
                }
            }
            else
            {
                UnityAPI.SetActive(baseWindow, false);
            }
        }

        public void ShowUI()
        {
            if (m_GuideData == null)
            {
                return;
            }
            UnityAPI.SetActive(baseWindow, true);

            // The caption is reloaded unless FinishEvent() is 2 and text already exists. In that
            // case the caption from an earlier show is kept and is not typed again.
            if (string.IsNullOrEmpty(m_GuideText.text) || m_GuideData.FinishEvent() != 2)
            {
                int id = m_GuideData.GetGuideText();

                UGUIAPI.SetLanguage(m_GuideText, id);
                string text = m_GuideText.text;
                // The label is emptied after the localized string is read, so DOText types it from
                // blank over 1 second with rich text enabled.
                UGUIAPI.SetText(m_GuideText, string.Empty);
                m_GuideText.DOText(text, 1, true);
            }
        }

        public void HideUI()
        {
            UnityAPI.SetActive(baseWindow, false);

            if(m_GuideData != null && m_GuideData.FinishEvent() != 2) //非固定引导清空文本
            {
                UGUIAPI.SetText(m_GuideText, string.Empty);
            }

            m_GuideData = null;
        }

        public void SetLocalPosition(Vector3 localPosition)
        {
            if (baseWindow == null)
            {
                return;
            }
            baseWindow.transform.localPosition = localPosition;
        }
    }
}
