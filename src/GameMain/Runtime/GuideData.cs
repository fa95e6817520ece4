/*
 * Holds one tutorial guide step: its saved open and finished flags plus the Tab_Guide row it
 * points to, and decides when the guide opens. After save data is loaded, InitTableData resolves
 * the row, derives the base UI name, registers an unlock task through TaskLogicModel and syncs the
 * target object's visibility. The task callbacks FinishTask and FinishRoleUnlock open or close the
 * guide and fire UI events. FinishGuide either finishes the guide for good or closes it and
 * re-arms it. FinishGuide and both callbacks persist through GuideModel.SaveData.
 */
using System;
using System.Collections.Generic;
using Framework.Runtime;
using GameMain.Runtime.Modules.Custom;
using GameMain.Runtime.Table;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameMain.Runtime
{
    [Serializable]
    public sealed class GuideData : Framework.Runtime.Modules.DataBase<int>
    {
        /// <summary>
        /// 是否完成引导
        /// </summary>
        public bool IsFinish { get; private set; }

        /// <summary>
        /// 是否开启引导
        /// </summary>
        public bool IsOpen { get; private set; }

        /// <summary>
        /// Row from the guide table, set either by InitTable or by a lookup on Id in InitTableData;
        /// most getters fall back to a default value while it is null.
        /// </summary>
        private Tab_Guide m_GuideTable;
        /// <summary>
        /// Single callback slot run by FinishGuide; RegisterCallback overwrites any earlier one.
        /// </summary>
        private Action Callback;
        /// <summary>
        /// Scene object whose active state follows IsOpen, unless the display style is at or below
        /// ClearWithColor.
        /// </summary>
        private GameObject m_GuideTarget;
        /// <summary>
        /// Text of Target before its first underscore, derived in InitTableData.
        /// </summary>
        private string m_BaseUIName;


        /// <summary>
        /// Restores the saved Id and flags; table-derived state is built afterwards in
        /// InitTableData.
        /// </summary>
        protected override void UpdateData(JObject jsonData)
        {
            base.UpdateData(jsonData);
            Id = jsonData.GetInt("Id");
            IsFinish = jsonData.GetBoolean("IsFinish");
            IsOpen = jsonData.GetBoolean("IsOpen");
        }

        protected override void InitTableData()
        {
            base.InitTableData();

            // A row already supplied through InitTable is kept; otherwise it is looked up by Id.
            if (m_GuideTable == null)
            {
                m_GuideTable = GameEntry.Table.Guide[Id];
            }

            if (!string.IsNullOrEmpty(m_GuideTable.Target))
            {
                // For example a Target of "MainUI_StartBtn" yields "MainUI"; a Target without
                // underscores is used whole.
                string[] temp = m_GuideTable.Target.Split('_');
                if (temp.Length > 0)
                {
                    m_BaseUIName = temp[0];
                }
            }

            //注册任务，检查是否开启
            RegisterTask();

            // Runs after RegisterTask because RegisterTask sets IsOpen to true when the guide has
            // no unlock condition.
            RefreshGuideObjectActive(IsOpen);
        }

        protected override void ClearData()
        {
            base.ClearData();
            IsFinish = false;
            IsOpen = false;
            m_GuideTable = null;
            Callback = null;
            m_GuideTarget = null;
        }

        public int GetSort()
        {
            if (m_GuideTable == null)
            {
                return 0;
            }

            return m_GuideTable.Sort;
        }

        /// <summary>
        /// 获取基础依赖的UI界面名称
        /// </summary>
        public string GetUIName()
        {
            return m_BaseUIName;
        }

        /// <summary>
        /// 获取引导目标名称
        /// </summary>
        public string GetGuideKey()
        {
            if (m_GuideTable == null)
            {
                return string.Empty;
            }

            return m_GuideTable.Target;
        }

        /// <summary>
        /// 获取引导类型
        /// </summary>
        public EGuideType GetGuideType()
        {
            if (m_GuideTable == null)
            {
                return EGuideType.None;
            }

            return (EGuideType) m_GuideTable.GuideType;
        }

        /// <summary>
        /// 获取指引界面类型
        /// </summary>
        public EGuideUINormal GetUINormal()
        {
            if (m_GuideTable == null)
            {
                return EGuideUINormal.None;
            }

            return (EGuideUINormal) m_GuideTable.UINormal;
        }
        
        /// <summary>
        /// 获取引导展示样式(只有普通类型才能使用该样式，前置条件引导不能使用)
        /// </summary>
        public EGuideStyle GetGuideStyle()
        {
            if (m_GuideTable == null)
            {
                return EGuideStyle.None;
            }

            return (EGuideStyle) m_GuideTable.ShowStyle;
        }

        /// <summary>
        /// 获取手指位置
        /// </summary>
        public EGuideHandPosition GetGuideHandPosition()
        {
            // Falls back to Right rather than to a None value when no row is loaded.
            if (m_GuideTable == null)
            {
                return EGuideHandPosition.Right;
            }

            return (EGuideHandPosition) m_GuideTable.HandPosition;
        }

        /// <summary>
        /// 获取手指偏移坐标
        /// </summary>
        public int GetOffsetX()
        {
            if (m_GuideTable == null)
            {
                return 0;
            }

            return m_GuideTable.Offset;
        }

        /// <summary>
        /// 获取完成后触发
        /// </summary>
        public int FinishEvent()
        {
            if (m_GuideTable == null)
            {
                return 0;
            }

            return m_GuideTable.FinishEvent;
        }

        /// <summary>
        /// 是否自动下一步
        /// </summary>
        public bool GetNextStep()
        {
            if (m_GuideTable == null)
            {
                return false;
            }

            return m_GuideTable.NextStep;
        }

        /// <summary>
        /// 是否单次引导
        /// </summary>
        public bool SingleTrigger()
        {
            if (m_GuideTable == null)
            {
                return false;
            }

            return m_GuideTable.SingleTrigger;
        }

        /// <summary>
        /// 完成引导
        /// </summary>
        public void FinishGuide()
        {
            if (m_GuideTable == null)
            {
                return;
            }

            // Single-trigger guides are marked finished and never re-arm, since RegisterTask
            // returns early once IsFinish is set. Repeatable guides are closed, reported to
            // RoleModel and re-armed so their unlock condition can open them again.
            if (m_GuideTable.SingleTrigger)
            {
                IsFinish = true;
            }
            else
            {
                IsOpen = false;
                GameEntry.Model.GetModel<RoleModel>().FinishGuide();
                // Must come after IsOpen = false, because RegisterTask returns immediately while
                // the guide is open.
                RegisterTask();
            }

            // The callback runs before the finish event and the save, and stays registered for
            // later calls.
            if (Callback != null)
            {
                Callback();
            }

            // Only the value 1 has an effect here, telling AccountModel the guide is done; any
            // other value does nothing.
            switch (m_GuideTable.FinishEvent)
            {
                case 1:
                    GameEntry.Model.GetModel<AccountModel>().UpdateGuide(true);
                    break;
            }

            GameEntry.Model.GetModel<GuideModel>().SaveData(this);
        }


        /// <summary>
        /// 注册回调
        /// </summary>
        /// <param name="callback">回调</param>
        public void RegisterCallback(Action callback)
        {
            // Replaces any earlier callback; passing null clears it.
            Callback = callback;
        }

        /// <summary>
        /// 注册引导目标
        /// </summary>
        /// <param name="target">引导目标</param>
        public void RegisterGuideObject(GameObject target)
        {
            // Setting the target re-applies the current IsOpen visibility, so an object registered
            // before the guide opens starts hidden when the style allows toggling.
            m_GuideTarget = target;
            RefreshGuideObjectActive(IsOpen);
        }

        public GameObject GetGuideTarget()
        {
            return m_GuideTarget;
        }

        public void InitTable(Tab_Guide table)
        {
            m_GuideTable = table;
            Id = table.Id;
        }

        /// <summary>
        /// Same effect as RegisterGuideObject.
        /// </summary>
        public void Reset(GameObject target)
        {
            m_GuideTarget = target;
            RefreshGuideObjectActive(IsOpen);
        }

        /// <summary>
        /// Only assigns the flags; it neither refreshes the target object nor saves.
        /// </summary>
        public void SetIsOpen(bool isOpen, bool isFinish)
        {
            IsOpen = isOpen;
            IsFinish = isFinish;
        }

        /// <summary>
        /// 引导文本
        /// </summary>
        public int GetGuideText()
        {
            if (m_GuideTable == null)
            {
                return 1; //默认为1
            }

            return m_GuideTable.TextGuide;
        }

        /// <summary>
        /// 完成开启引导
        /// </summary>
        private void FinishTask(int taskId)
        {
            // Callback of the AnyTaskLogic task: opens the guide, shows the target, fires
            // GuideStart at once through FireNow unless a popup is showing, then saves.
            IsOpen = true;
            RefreshGuideObjectActive(IsOpen);
            if (!GameEntry.UI.IsShowPop())
            {
                GameEntry.Event.FireNow(this, UIEvent.GuideStart);
            }

            GameEntry.Model.GetModel<GuideModel>().SaveData(this);
        }

        private void FinishRoleUnlock(int count)
        {
            // Callback of the role-unlock task, where count is the value the task reports. Zero or
            // less closes the guide and asks the UI to close; a positive count opens it as
            // FinishTask does, but queues GuideStart with Fire rather than FireNow.
            if (count <= 0)
            {
                IsOpen = false;
                GameEntry.Event.Fire(this, UIEvent.GuideCloseUI);
            }
            else
            {
                IsOpen = true;
                RefreshGuideObjectActive(IsOpen);
                if (!GameEntry.UI.IsShowPop())
                {
                    GameEntry.Event.Fire(this, UIEvent.GuideStart);
                }
            }

            GameEntry.Model.GetModel<GuideModel>().SaveData(this);
        }


        /// <summary>
        /// 刷新引导显示
        /// </summary>
        private void RefreshGuideObjectActive(bool value)
        {
            // Styles at or below ClearWithColor in enum order leave the target's active state
            // untouched.
            if (GetGuideStyle() <= EGuideStyle.ClearWithColor)
            {
                return;
            }

            if (m_GuideTarget != null)
            {
                m_GuideTarget.SetActive(value);
            }
        }

        /// <summary>
        /// 注册任务
        /// </summary>
        private void RegisterTask()
        {
            // Nothing to register for a guide that is finished or already open.
            if (IsFinish || IsOpen)
            {
                return;
            }

            // No unlock condition, written as empty or "0", opens the guide at once without any
            // task.
            if (string.IsNullOrEmpty(m_GuideTable.UnlockItem) || m_GuideTable.UnlockItem == "0")
            {
                IsOpen = true;
                return;
            }

            List<ItemInfo> unlocks = m_GuideTable.UnlockItem.ToItemList();
            if (unlocks.Count <= 0)
            {
                IsOpen = true;
                return;
            }

            TaskLogicData task = null;
            TaskLogicModel taskLogic = GameEntry.Model.GetModel<TaskLogicModel>();
            // A single condition whose item id equals ETaskConditionType.RoleUnlock goes to the
            // role-unlock task with its count; any other set of conditions goes whole to the
            // AnyTaskLogic task.
            if (unlocks.Count == 1 && unlocks[0].ItemId == (int)ETaskConditionType.RoleUnlock) //解锁角色
            {
                task = taskLogic.GetTask(ETaskConditionType.RoleUnlock);
                task.Init(0, unlocks[0].ItemId, unlocks[0].ItemCount, FinishRoleUnlock);
                
            }
            else
            {
                task = taskLogic.GetTask(ETaskConditionType.AnyTaskLogic);
                task.Init(0, unlocks, null, null, FinishTask);
            }

            // The parsed entries go back to the reference pool only after the task's Init call has
            // received them.
            foreach (var info in unlocks)
            {
                ReferencePool.Release(info);
            }

            unlocks.Clear();
        }
    }
}
