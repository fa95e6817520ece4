/*
 * Sizes the background raw image when the window initialises, enlarging it proportionally on
 * screens whose height is more than twice their width.
 */
using DG.Tweening;
using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace GameMain.Runtime.UI
{
    public class UIBGWindow : UIWindow
    {
        private int m_RealWidth;
        private int m_RealHeight;
        private int m_TextureWidth;
        private int m_TextureHeight;

        protected override void OnInit()
        {
            base.OnInit();
            m_RealWidth = 1125;
            m_RealHeight = (int)((float)Screen.height / (float)Screen.width * m_RealWidth);
            m_TextureWidth = 1125;
            m_TextureHeight = 2250;
            // Height divided by width, so a 1000 by 2500 screen gives 2.5.
            float ratio = (float)Screen.height / (float)Screen.width;

            // At or below 2 the texture stays 1125 by 2250. Above 2, both sides scale by ratio /
            // 2, which keeps the 1:2 aspect. For a ratio of 2.5 the factor is 1.25, giving 1406 by
            // 2812 after truncation, so the height comes out as 1125 × ratio, the same value as
            // m_RealHeight.
            if (ratio > 2f)
            {
                float realRatio = ratio / 2f;
                m_TextureWidth = (int)(m_TextureWidth * realRatio);
                m_TextureHeight = (int)(m_TextureHeight * realRatio);
            }

            // m_BgRawImage must already be set by InitWidget at this point, or this line throws.
            m_BgRawImage.rectTransform.sizeDelta = new Vector2(m_TextureWidth, m_TextureHeight);
        }
        
        protected override void OnOpen(object context)
        {
            base.OnOpen(context);
        }

        //-------------------------------------------------
        protected UnityEngine.UI.RawImage m_BgRawImage { get; private set; }

        protected override void InitWidget()
        {
            base.InitWidget();

            m_BgRawImage = this.baseBridge.RawImages[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();

            m_BgRawImage = null;
        }
        //-------------------------------------------------
    }
}
