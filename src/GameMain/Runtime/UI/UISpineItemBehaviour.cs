/*
 * Drives one wheel slot: a reward count text, an icon, a selected marker and a tween. Show fills
 * it from a Turntable row, and SetSelected toggles the marker while the wheel moves past or stops.
 */
using DG.Tweening;
using Framework.Runtime.UI;
using GameMain.Runtime.Modules.Custom;
using GameMain.Runtime.Table;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace GameMain.Runtime.UI
{
    // 由工具生成的代码，请勿手动修改。
    public class UISpineItemBehaviour : UIBehaviour
    {
        protected Text m_NumText { get; private set; }
        protected Image m_IconImage { get; private set; }
        protected GameObject m_SelectedObj { get; private set; }
        protected DOTweenAnimation m_TweenTween { get; private set; }
        protected override void InitWidget()
        {
            base.InitWidget();
            m_NumText = baseBridge.Texts[0];
            m_IconImage = baseBridge.Images[0];
            m_SelectedObj = baseBridge.ChildObjects[0];
            m_TweenTween = baseBridge.DOTweenAnimations[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_NumText = null;
            m_IconImage = null;
            m_SelectedObj = null;
            m_TweenTween = null;
        }

        /// <summary>
        /// The reward is looked up by the row's Id, and its count is written through the Common
        /// language entry. The icon comes from the row's own Icon field rather than from the item
        /// table.
        /// </summary>
        internal void Show(Tab_Turntable item)
        {
            ItemInfo itemInfo = GameEntry.Table.Turntable.GetReward(item.Id);
            var tItem = GameEntry.Table.Item[itemInfo.ItemId];
            // 设置数量
            Utility.UGUIAPI.SetLanguage(m_NumText, ELanguage.Common, itemInfo.ItemCount);
            
            // 设置图片
            Utility.UGUIAPI.LoadImageInAtlas(m_IconImage, item.Icon, false);
           
        }

        /// <summary>
        /// Selecting only shows the marker. Deselecting hides it, then activates the tween object
        /// and restarts its animation, so the animation plays as the highlight leaves the slot.
        /// </summary>
        internal void SetSelected(bool state)
        {
            if(state)
            {
                Utility.UnityAPI.SetActive(m_SelectedObj, true);
            }
            else
            {
                Utility.UnityAPI.SetActive(m_SelectedObj, false);
                Utility.UnityAPI.SetActive(m_TweenTween, true);
                m_TweenTween.DORestart();
            }

        }
    }
}
