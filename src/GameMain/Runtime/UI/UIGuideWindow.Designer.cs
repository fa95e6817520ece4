using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace GameMain.Runtime.UI
{
	public partial class UIGuideWindow
    {
        protected Button m_GuideBtn { get; private set; }
        protected GameObject m_BgObj { get; private set; }
        protected GameObject m_MaskObj { get; private set; }
        protected GameObject m_RootObj { get; private set; }
        protected GameObject m_GuideLeftObj { get; private set; }
        protected GameObject m_GuideRightObj { get; private set; }
        protected GameObject m_GuideBottomObj { get; private set; }
        protected GameObject m_GuideBottomRightObj { get; private set; }
        protected GameObject m_GuideBottomLeftObj { get; private set; }
        protected GameObject m_GuideLeftHalfObj { get; private set; }
        protected GameObject m_GuideRightHalfObj { get; private set; }
        protected GameObject m_GuideBottomHalfObj { get; private set; }

        protected override void InitWidget()
        {
            base.InitWidget();

            m_GuideBtn = baseBridge.Buttons[0];
            m_BgObj = baseBridge.ChildObjects[0];
            m_MaskObj = baseBridge.ChildObjects[1];
            m_RootObj = baseBridge.ChildObjects[2];
            m_GuideLeftObj = baseBridge.ChildObjects[3];
            m_GuideRightObj = baseBridge.ChildObjects[4];
            m_GuideBottomObj = baseBridge.ChildObjects[5];
            m_GuideBottomRightObj = baseBridge.ChildObjects[6];
            m_GuideBottomLeftObj = baseBridge.ChildObjects[7];
            m_GuideLeftHalfObj = baseBridge.ChildObjects[8];
            m_GuideRightHalfObj = baseBridge.ChildObjects[9];
            m_GuideBottomHalfObj = baseBridge.ChildObjects[10];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();

            m_GuideBtn = null;
            m_BgObj = null;
            m_MaskObj = null;
            m_RootObj = null;
            m_GuideLeftObj = null;
            m_GuideRightObj = null;
            m_GuideBottomObj = null;
            m_GuideBottomRightObj = null;
            m_GuideBottomLeftObj = null;
            m_GuideLeftHalfObj = null;
            m_GuideRightHalfObj = null;
            m_GuideBottomHalfObj = null;
        }
    }
}
