/*
 * Lists the daily rewards and lets the player claim today's. OnOpen reads the reward map and
 * today's day from the model, grows the set of item views to fit, then fills one view per entry in
 * map order. The ok button closes the window, fires the claim event with today's day and opens the
 * get-item window with a copy of today's reward.
 */
using System;
using System.Collections.Generic;
using Framework.Runtime;
using UnityEngine;
using UnityEngine.UI;
using GameMain.Runtime.Modules.Custom;

namespace GameMain.Runtime.UI
{
    public class UIEveryDayWindow : Framework.Runtime.UI.UIWindow, IPointClick
    {
        private EveryDayRewardModel everyDayRewardModel;
        Dictionary<int, ItemInfo> dic_rewardItems;
        int today;
        /// <summary>
        /// Item views created so far; the list only grows, so after a smaller map the extra views
        /// keep their last content.
        /// </summary>
        List<UIEveryRewardItemBehaviour> list_items;

        protected override void OnInit()
        {
            base.OnInit();
            everyDayRewardModel = GameEntry.Model.GetModel<EveryDayRewardModel>();
            list_items = new List<UIEveryRewardItemBehaviour>();
        }

        protected override void OnOpen(object context)
        {
            base.OnOpen(context);
            dic_rewardItems = everyDayRewardModel.GetAllRewardItems();
            today = everyDayRewardModel.GetToday();
            AddItems();
            int idx = 0;
            int idxForfather = 0;
            foreach (var dic in dic_rewardItems)
            {
                // The data object goes back to the pool right after ShowUI, so the item view must
                // not keep a reference to it.
                var data = ReferencePool.Acquire<UIEveryRewardItemBehaviour.DataForShow>();
                data.day = dic.Key;
                data.item = dic.Value;
                data.today = today;
                if (today == data.day)
                {
                    idxForfather = idx;
                }
                // Views are matched to map entries by position: the n-th entry in enumeration
                // order fills the n-th view.
                list_items[idx].ShowUI(data);
                ReferencePool.Release(data);
                idx++;
            }
        }

        protected override void OnClose()
        {
            base.OnClose();
        }

        void OnClickMaskBtn()
        {
        }

        void OnClickOkBtn()
        {
            GameEntry.UI.CloseWindow(UIInfo.UIEveryDayWindow);
            GameEntry.Event.Fire(this, UIEvent.ClickRewardEveryDayReward, today);
            // today must be a key of the map; otherwise the indexer throws after the window has
            // already closed.
            ItemInfo itemInfo = dic_rewardItems[today];
            UIGetItemWindow.ShowParam param = UIGetItemWindow.GetParam();
            // A new ItemInfo is built from the id and count, so the get-item window does not share
            // the model's instance.
            param.info = new ItemInfo();
            param.info.Init(itemInfo.ItemId, itemInfo.ItemCount);
            param.Ok_action = () =>
            {
            };

            GameEntry.UI.OpenWindow(UIInfo.UIGetItemWindow, param);
        }

        void AddItems()
        {
            if (dic_rewardItems.Count <= list_items.Count)
                return;
            // Adds only the missing views; with 7 rewards and 5 views, j runs from 5 to 6 and two
            // copies of the template are created under the grid.
            for (int i = dic_rewardItems.Count, j = list_items.Count; i > j; j++)
            {
                var item_go = Utility.UnityAPI.AddChild(m_ContentGrid.transform, m_EveryRewardItemObj);
                var item_behaviour = Utility.UnityAPI.GetBehaviour<UIEveryRewardItemBehaviour>(item_go);
                list_items.Add(item_behaviour);
            }
        }

        protected Button m_MaskBtn { get; private set; }
        protected Button m_OkBtn { get; private set; }
        protected GameObject m_SrObj { get; private set; }
        protected GridLayoutGroup m_ContentGrid { get; private set; }
        protected GameObject m_EveryRewardItemObj { get; private set; }

        protected override void InitWidget()
        {
            base.InitWidget();
            m_MaskBtn = baseBridge.Buttons[0];
            m_OkBtn = baseBridge.Buttons[1];
            m_SrObj = baseBridge.ChildObjects[0];
            m_ContentGrid = baseBridge.GridLayoutGroups[0];
            m_EveryRewardItemObj = baseBridge.Prefabs[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_MaskBtn = null;
            m_OkBtn = null;
            m_SrObj = null;
            m_ContentGrid = null;
            m_EveryRewardItemObj = null;
        }

        public void OnClick(GameObject button)
        {
            if (button == m_MaskBtn.gameObject)
            {
                OnClickMaskBtn();
                return;
            }
            if (button == m_OkBtn.gameObject)
            {
                OnClickOkBtn();
                return;
            }
        }
    }
}
