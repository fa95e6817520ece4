/*
 * Builds the daily-task list window. When opened, it reads all DayTaskData entries from
 * DayTaskModel, makes sure there is a row behaviour for each, sorts the entries and hands entry n
 * to row n. Rows are instantiated under the content layout from a prefab and kept in list_items
 * across opens, so only the shortfall is created each time.
 */
using Framework.Runtime.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace GameMain.Runtime.UI
{
    public class UIDayTaskWindow : UIWindow, IPointClick
    {
        private DayTaskModel dayTaskModel;
        /// <summary>
        /// Grows with the data across opens and never shrinks. Rows beyond the current data count
        /// are not passed to Show and keep their previous content.
        /// </summary>
        private List<UIDayTaskItemBehaviour> list_items;
        private List<DayTaskData> list_data;
        
        protected override void OnInit()
        {
            base.OnInit();

            dayTaskModel = GameEntry.Model.GetModel<DayTaskModel>();
            list_items = new List<UIDayTaskItemBehaviour>();
        }

        protected override void OnOpen(object context)
        {
            base.OnOpen(context);

            // Sorting happens after AddItems, which only needs the count, and before SetData, so
            // rows display in sorted order.
            list_data = dayTaskModel.GetAll();

            AddItems();
            list_data.Sort(Sort);
            SetData();
        }

        protected override void OnClose()
        {
            base.OnClose();
        }

        void OnClickBackBtn()
        {
        }

        void OnClickCloseBtn()
        {
            GameEntry.UI.CloseWindowInstance(this);
        }

        void AddItems()
        {
            // Later opens reuse the rows already built.
            if (list_items.Count >= list_data.Count)
            {
                return;
            }

            var n = list_items.Count;
            var t = list_data.Count;
            // Only indices from the current row count up to the data count are created; for
            // example, 3 rows and 5 entries add rows 3 and 4. An instance without the behaviour is
            // not added.
            for (int i = n; i < t; ++i)
            {
                var obj = Utility.UnityAPI.AddChild(m_ContentVLayout.transform, m_DayRewardItemObj);
                var comp = Utility.UnityAPI.GetBehaviour<UIDayTaskItemBehaviour>(obj);
                if (comp != null)
                {
                    list_items.Add(comp);
                }
            }
        }

        void SetData()
        {
            for (int n = 0; n < list_data.Count; ++n)
            {
                var data = list_data[n];
                list_items[n].Show(data);
            }
        }

        /// <summary>
        /// Orders by status, compared by the enum's underlying values, then by Id ascending.
        /// Entries of the same status therefore appear in Id order.
        /// </summary>
        int Sort(DayTaskData a, DayTaskData b)
        {
            int res = a.status.CompareTo(b.status);
            if (res == 0)
            {
                res = a.Id.CompareTo(b.Id);
            }
            return res;
        }

        #region 生成代码

        protected Button m_BackBtn { get; private set; }
        protected Button m_CloseBtn { get; private set; }
        protected ScrollRect m_SvScrollRect { get; private set; }
        protected VerticalLayoutGroup m_ContentVLayout { get; private set; }
        protected GameObject m_DayRewardItemObj { get; private set; }
        protected SpriteAtlas m_MainAtlas { get; private set; }
        protected SpriteAtlas m_CommonAtlas { get; private set; }

        /// <summary>
        /// Bridge indices fix which widget each property holds, so they must follow the prefab's
        /// bridge order.
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();
            m_BackBtn = baseBridge.Buttons[0];
            m_CloseBtn = baseBridge.Buttons[1];
            m_SvScrollRect = baseBridge.ScrollRects[0];
            m_ContentVLayout = baseBridge.VerticalLayoutGroups[0];
            m_DayRewardItemObj = baseBridge.Prefabs[0];
            m_MainAtlas = baseBridge.SpriteAtlas[0];
            m_CommonAtlas = baseBridge.SpriteAtlas[1];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_BackBtn = null;
            m_CloseBtn = null;
            m_SvScrollRect = null;
            m_ContentVLayout = null;
            m_DayRewardItemObj = null;
            m_MainAtlas = null;
            m_CommonAtlas = null;
        }

        public void OnClick(GameObject button)
        {
            if (button == m_BackBtn.gameObject)
            {
                OnClickBackBtn();
                return;
            }

            if (button == m_CloseBtn.gameObject)
            {
                OnClickCloseBtn();
                return;
            }
        }

        #endregion
    }
}
