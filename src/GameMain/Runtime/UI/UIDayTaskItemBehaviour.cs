/*
 * Renders one daily-task row from a DayTaskData entry and turns its button clicks into game
 * events. Show looks the task up in the task table, fills the name, reward, progress bar and
 * progress text, picks which of the three action buttons is visible, and loads the reward icon.
 * The stored entry is reused by the click handlers and by OnRefresh, which re-runs Show while the
 * row is enabled. Widgets are bound by index in InitWidget, and OnClick routes a clicked object to
 * its handler.
 */
using Framework.Runtime;
using Framework.Runtime.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace GameMain.Runtime.UI
{
    public class UIDayTaskItemBehaviour : UIBehaviour, IPointClick
    {
        private DayTaskData data;

        /// <summary>
        /// Each early return skips all the updates after it. On a reused row, a missing task or
        /// reward entry leaves the widgets showing what the previous Show set.
        /// </summary>
        public void Show(DayTaskData data)
        {
            // Stored before any lookup so the click handlers and OnRefresh still have the entry
            // even when the table lookups below fail.
            this.data = data;

            var t = GameEntry.Table.Task[data.Id];
            if (t == null)
            {
                return;
            }

            Utility.UGUIAPI.SetLanguage(m_NameText, t.Name);

            var ItemInfo = GameEntry.Table.Task.GetReward(data.Id);
            if (ItemInfo == null)
            {
                return;
            }
            Utility.UGUIAPI.SetLanguage(m_RewardText, ELanguage.Common, ItemInfo.ItemCount);

            // Float division gives the fill ratio. For example, progress 3 of Count 5 puts 0.6 on
            // the slider and "3/5" in the text.
            var p = (float)data.progress / (float)t.Count;
            Utility.UGUIAPI.SetSlider(m_ProgressSlider, p);

            Utility.UGUIAPI.SetText(m_ProgressText, string.Format("{0}/{1}", data.progress, t.Count));

            // Exactly one button shows for Complete or UnComplete. For UnComplete, task Type 1
            // picks the goto button and every other type picks the uncompleted one; any other
            // status hides all three.
            Utility.UnityAPI.SetActive(m_GetBtn, data.status == DayTaskData.Status.Complete);
            var mark = false;
            if (t.Type == 1)
            {
                mark = true;
            }
            Utility.UnityAPI.SetActive(m_UnComplicatedBtn, data.status == DayTaskData.Status.UnComplete && !mark);
            Utility.UnityAPI.SetActive(m_GotoBtn, data.status == DayTaskData.Status.UnComplete && mark);

            // The reward icon comes from the item table. A missing item is logged and leaves the
            // previous icon in place.
            var itemInfo = GameEntry.Table.Item[ItemInfo.ItemId];
            if (itemInfo == null)
            {
                GameEntry.Logger.Error("未在物品表中找到 ：" + ItemInfo.ItemId);
                return;
            }
            Utility.UGUIAPI.LoadImageInAtlas(m_RewardImage, itemInfo.Icon);
        }

        void OnClickGetBtn()
        {
            if (data == null)
            {
                return;
            }

            GameEntry.Event.Fire(this, UIEvent.ClickGetDayTaskReward, data);
        }

        void OnClickUnComplicatedBtn()
        {
            if (data == null)
            {
                return;
            }
        }

        void OnClickGotoBtn()
        {
            if (data == null)
            {
                return;
            }

            var t = GameEntry.Table.Task[data.Id];
            if (t == null)
            {
                return;
            }

            // Only Type 1 tasks, the same ones that show the goto button, fire PlayAdvertStart,
            // with -3 as the event argument.
            if (t.Type == 1)
            {
                // EventID.PlayAdvertStart
                GameEntry.Event.Fire(this, EventID.PlayAdvertStart, -3);
            }
        }

        public override void OnEnable()
        {
            base.OnEnable();

            // UIEvent.RefreshDayTask
            GameEntry.Event.Subscribe(UIEvent.RefreshDayTask, OnRefresh);
        }

        public override void OnDisable()
        {
            base.OnDisable();

            // UIEvent.RefreshDayTask
            GameEntry.Event.Unsubscribe(UIEvent.RefreshDayTask, OnRefresh);
        }

        /// <summary>
        /// An event without an EventData&lt;object&gt; payload redraws every enabled row. One with
        /// a payload redraws only the row passed as its Data.
        /// </summary>
        void OnRefresh(object sender, GameEventArgs e)
        {
            var arg = e as EventData<object>;
            if (arg == null)
            {
                Show(data);
                return;
            }

            if (arg.Data != this)
            {
                return;
            }

            Show(data);
        }

        #region 生成代码

        protected Text m_NameText { get; private set; }
        protected Text m_RewardText { get; private set; }
        protected Text m_ProgressText { get; private set; }
        protected Image m_RewardImage { get; private set; }
        protected Button m_GetBtn { get; private set; }
        protected Button m_UnComplicatedBtn { get; private set; }
        protected Button m_GotoBtn { get; private set; }
        protected Slider m_ProgressSlider { get; private set; }

        /// <summary>
        /// Widgets are taken by position from the bridge lists, so these indices must follow the
        /// order in which the prefab's bridge lists them.
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();
            m_NameText = baseBridge.Texts[0];
            m_RewardText = baseBridge.Texts[1];
            m_ProgressText = baseBridge.Texts[2];
            m_RewardImage = baseBridge.Images[0];
            m_GetBtn = baseBridge.Buttons[0];
            m_UnComplicatedBtn = baseBridge.Buttons[1];
            m_GotoBtn = baseBridge.Buttons[2];
            m_ProgressSlider = baseBridge.Sliders[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_NameText = null;
            m_RewardText = null;
            m_ProgressText = null;
            m_RewardImage = null;
            m_GetBtn = null;
            m_UnComplicatedBtn = null;
            m_GotoBtn = null;
            m_ProgressSlider = null;
        }

        /// <summary>
        /// Compares the clicked object with each button in turn and calls the first match. Clicks
        /// on anything else are ignored.
        /// </summary>
        public void OnClick(GameObject button)
        {
            if (button == m_GetBtn.gameObject)
            {
                OnClickGetBtn();
                return;
            }

            if (button == m_UnComplicatedBtn.gameObject)
            {
                OnClickUnComplicatedBtn();
                return;
            }

            if (button == m_GotoBtn.gameObject)
            {
                OnClickGotoBtn();
                return;
            }
        }

        #endregion
    }
}
