using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GameMain.Runtime.UI
{
	public partial class UIGuideHandBehaviour
    {
        protected Text m_GuideText { get; private set; }
        protected GameObject m_HandObj { get; private set; }
        protected GameObject m_TextObj { get; private set; }

        protected override void InitWidget()
        {
            base.InitWidget();

            m_GuideText = baseBridge.Texts[0];
            m_HandObj = baseBridge.ChildObjects[0];
            m_TextObj = baseBridge.ChildObjects[1];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();

            m_GuideText = null;
            m_HandObj = null;
            m_TextObj = null;
        }
    }
}
