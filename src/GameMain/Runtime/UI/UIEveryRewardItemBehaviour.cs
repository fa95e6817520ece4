/*
 * Renders one cell of a scrolling daily-reward list. The scroll view hands each cell an IReference
 * through UpdateContent, which is cast to DataForShow and passed to ShowUI. ShowUI fills the day
 * label, item icon and count from the item table, and shows the marker object only for the cell
 * whose day equals the current day. InitWidget binds the widgets from the bridge before use, and
 * DestroyWidget drops those references again.
 */
using Framework.Runtime;
using Framework.Runtime.UI;

using GameMain.Runtime.Modules.Custom;
using GameMain.Runtime.Table;
using GameMain.Runtime.UI.Custom;

using UnityEngine;
using UnityEngine.UI;

namespace GameMain.Runtime.UI
{
    public class UIEveryRewardItemBehaviour : UIBehaviour, ICustomScrollRectCell
    {
        #region data


        /// <summary>
        /// Pooled payload for one cell; Clear resets both day fields to -1, so a reused instance
        /// holds no valid day until it is refilled.
        /// </summary>
        public class DataForShow : IReference
        {
            public ItemInfo item;
            public int day;
            public int today;

            public void Clear()
            {
                item = null;
                day = -1;
                today = -1;
            }
        }
        private int day;
        private decimal itemCount;
        private int itemName;
        private int itemId;

        #endregion
        #region 属性

        /// <summary>
        /// 描述
        /// </summary>
        protected Text m_DayText
        {
            get;
            private set;
        }
        /// <summary>
        /// 道具数量
        /// </summary>
        protected Text m_RewardText
        {
            get;
            private set;
        }
        /// <summary>
        /// 图标
        /// </summary>
        protected Image m_IconImage
        {
            get;
            private set;
        }
        /// <summary>
        /// 达成标记
        /// </summary>
        protected GameObject m_CanrewardObj
        {
            get;
            private set;
        }

        #endregion

        #region 方法
        #region override
        protected override void OnInit()
        {
            base.OnInit();
        }

        #endregion

        /// <summary>
        /// Does nothing on null data, which is also what UpdateContent passes when the payload is
        /// not a DataForShow. The icon and day label are set only when the item id is found in the
        /// table, while the count and the marker are set regardless.
        /// </summary>
        public void ShowUI(DataForShow data)
        {
            if (data != null)
            {
                day = data.day;
                itemId = data.item.ItemId;
                Tab_Item itemConfig = GameEntry.Table.Item[data.item.ItemId];
                itemCount = data.item.ItemCount;

                if (itemConfig != null)
                {
                    Utility.UGUIAPI.LoadImageInAtlas(m_IconImage, itemConfig.Icon);
                    // The day label text comes from a language key offset by the day, e.g. day 3
                    // uses key 401003.
                    Utility.UGUIAPI.SetLanguage(m_DayText, 401000 + day);
                    itemName = itemConfig.Name;
                }
                // Earlier days keep Before, the matching day becomes Today and later days become
                // After; e.g. with today 2, day 1 is Before, day 2 is Today and day 5 is After.
                Status canRewardStatus = Status.Before;
                if (day == data.today)
                {
                    canRewardStatus = Status.Today;
                }
                else if (day > data.today)
                {
                    canRewardStatus = Status.After;
                }
                // Only the Today state shows the marker; Before and After both hide it.
                Utility.UnityAPI.SetActive(m_CanrewardObj, canRewardStatus == Status.Today);
                Utility.UGUIAPI.SetLanguage(m_RewardText, ELanguage.Common, itemCount);
            }
        }

        /// <summary>
        /// The as cast yields null for any other payload type, and ShowUI ignores null.
        /// </summary>
        void ICustomScrollRectCell.UpdateContent(IReference itemData)
        {
            ShowUI(itemData as DataForShow);
        }

        void ICustomScrollRectCell.UpdatePosition(Transform transform, float normalizedPosition, float localPosition)
        {

        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();
            // Bridge slots are positional, so the prefab's text, image and child order must match
            // these indices.
            m_DayText = baseBridge.Texts[0];
            m_RewardText = baseBridge.Texts[1];
            m_IconImage = baseBridge.Images[0];
            m_CanrewardObj = baseBridge.ChildObjects[0];

        }
        /// <summary>
        /// 销毁
        /// </summary>
        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_DayText = null;
            m_RewardText = null;
            m_IconImage = null;
            m_CanrewardObj = null;
        }
        private enum Status
        {
            Before,
            Today,
            After,
        }
        #endregion
    }
}
