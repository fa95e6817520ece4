using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace GameMain.Runtime.UI
{
	public partial class UILaunchWindow
    {
        protected Text m_DescText { get; private set; }
        protected Slider m_SliderSlider { get; private set; }

        protected override void InitWidget()
        {
            base.InitWidget();

            m_DescText = baseBridge.Texts[0];
            m_SliderSlider = baseBridge.Sliders[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();

            m_DescText = null;
            m_SliderSlider = null;
        }
    }
}
