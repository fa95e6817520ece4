/*
 * Holds one skill's saved state (level, lock flag, part id and finished unlock tasks) joined with
 * its Skill and SkillEffect table rows. UpdateData loads the saved fields; InitTableData then
 * resolves the table rows and computes progress as level over max level. It clears the lock when
 * the table gives no unlock requirement or all unlock tasks are done; otherwise it hands the
 * unlock items to a task-logic tracker whose callbacks record progress and unlock the skill.
 * AddLevel raises the level, refreshes the effect row, fires type-specific events and saves
 * through SkillModel, and ClearData resets every field.
 */
using Framework.Runtime.Modules;
using GameMain.Runtime.Modules.Custom;
using GameMain.Runtime.Table;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameMain.Runtime
{
    // 技能数据
    [Serializable]
    public sealed class SkillData : DataBase<int>
    {
        /// <summary>
        /// Level over max level, from 0 to 1; set in InitTableData and AddLevel.
        /// </summary>
        private float m_Progress = 0;
        private int m_MaxLevel = 0;
        /// <summary>
        /// Items that must be collected to unlock; filled only when the table lists some and the
        /// skill is still locked.
        /// </summary>
        private List<ItemInfo> m_UnlockItems;

        /// <summary>
        /// Skill table row for this Id; when it is null, most getters return defaults.
        /// </summary>
        private Tab_Skill m_SkillTableData;
        /// <summary>
        /// Effect row for the current level, looked up by (Id, CurrentLevel).
        /// </summary>
        private Tab_SkillEffect m_SkillLevelTableData;

        public SkillData()
        {
            // Both lists are created here so ClearData can clear them in place; UpdateData
            // replaces FinishList with the parsed list.
            FinishList = new List<int>();
            m_UnlockItems = new List<ItemInfo>();
        }

        /// <summary>
        /// 是否锁定（部件解锁）
        /// </summary>
        public bool IsLock
        {
            get;
            private set;
        }

        /// <summary>
        /// 部件编号
        /// </summary>
        public int PartId
        {
            get;
            private set;
        }

        /// <summary>
        /// 当前等级
        /// </summary>
        public int CurrentLevel
        {
            get;
            private set;
        }

        /// <summary>
        /// 任务完成列表
        /// </summary>
        public List<int> FinishList
        {
            get;
            private set;
        }

        protected override void UpdateData(JObject jsonData)
        {
            base.UpdateData(jsonData);

            Id              =   jsonData.GetInt("Id");
            IsLock          =   jsonData.GetBoolean("IsLock");
            PartId          =   jsonData.GetInt("PartId");
            CurrentLevel    =   jsonData.GetInt("CurrentLevel");
            FinishList      =   jsonData.GetList<int>("FinishList");
        }
        // 加载表格数据
        protected override void InitTableData()
        {
            base.InitTableData();
            // The lookup needs Id, so UpdateData must have set it first.
            m_SkillTableData = GameEntry.Table.Skill[this.Id];
            // Without a table row nothing else is derived, so PartId, progress, max level and the
            // lock flag keep their loaded values.
            if (null == m_SkillTableData ) {
                return;
            }
            if(m_SkillTableData.Type == (int)ESkillType.PartSkillLevel) {
                // Only part-level skills get a part id, resolved from the role and the table's
                // SystemPart.
                this.PartId = GameEntry.Table.Culture.GetPartIdByRSP(this.GetRoleId(), m_SkillTableData.SystemPart);
            }
            this.m_MaxLevel         = m_SkillTableData.MaxLevel;
            // e.g. level 3 of max 10 gives 0.3.
            this.m_Progress         = (float)(this.CurrentLevel) / m_SkillTableData.MaxLevel;
            this.m_SkillLevelTableData = GameEntry.Table.SkillEffect.GetSkillEffect(this.Id, this.CurrentLevel);

            // 部件解锁
            if (string.IsNullOrEmpty(m_SkillTableData.PartUnlock) || m_SkillTableData.PartUnlock == "0") {
                // An empty or "0" PartUnlock means no unlock requirement, so the skill is unlocked
                // whatever the saved flag says.
                this.IsLock = false;
            }
            if(this.IsLock) {
                // => 需要解锁
                m_UnlockItems = m_SkillTableData.PartUnlock.ToPartItemList(GetRoleId());
                // Unlock is judged by count only: with 3 unlock items and 3 finished ids, the
                // skill unlocks.
                if(this.FinishList.Count >= m_UnlockItems.Count) {
                    // Finish
                    this.IsLock = false;
                }
            }

            // A tracker is requested only for skills still locked with unlock items;
            // OnPartUnlockProgress records each finished task, and OnPartUnlock unlocks the skill.
            if(this.m_UnlockItems.Count > 0 && this.IsLock) {
                TaskLogicData logicData = GameEntry.Model.GetModel<TaskLogicModel>().GetTask(ETaskConditionType.AnyTaskLogic);
                // The role id goes in the first argument, and the FinishList instance itself is
                // passed along with the unlock items.
                logicData.Init(this.GetRoleId(), this.m_UnlockItems, this.FinishList, OnPartUnlockProgress, OnPartUnlock);
            }
        }
        protected override void ClearData()
        {
            base.ClearData();

            this.Id = 0;
            this.IsLock = false;
            this.PartId = 0;
            this.CurrentLevel = 0;
            // Lists are cleared in place, keeping the instances made by the constructor.
            this.FinishList.Clear();
            this.m_Progress = 0f;

            this.m_UnlockItems.Clear();

            this.m_SkillTableData = null;
            this.m_MaxLevel = 0;
            this.m_SkillLevelTableData = null;
        }
        public void SetCurrentLevel(int level)
        {
            // Sets only the level; unlike AddLevel, progress, the effect row and events are left
            // alone.
            CurrentLevel = level;
        }
        /// <summary>
        /// 设置技能锁定
        /// </summary>
        public void SetIsLock(bool value)
        {
            // Only the flag changes, with no events or save.
            IsLock = value;
        }
        /// <summary>
        /// 获取角色编号
        /// </summary>
        public int GetRoleId()
        {
            if (m_SkillTableData == null)
            {
                // 0 is the no-row result, and GetProduce and GetUpgradeCost take a separate path
                // for role 0.
                return 0;
            }
            return m_SkillTableData.Role;
        }
        /// <summary>
        /// 获取进度
        /// </summary>
        public float GetProgress()
        {
            return m_Progress;
        }
        /// <summary>
        /// 获取技能图标
        /// </summary>
        public string GetSkillIcon()
        {
            if (m_SkillTableData == null)
            {
                return string.Empty;
            }
            return m_SkillTableData.SystemIcon;
        }
        /// <summary>
        /// 目前是否满级
        /// </summary>
        public bool IsFullLevel()
        {
            if (m_SkillTableData == null)
            {
                return false;
            }
            return CurrentLevel >= m_SkillTableData.MaxLevel;
        }
        /// <summary>
        /// 获取技能类型
        /// </summary>
        public ESkillType GetSkillType()
        {
            if (m_SkillTableData == null)
            {
                return ESkillType.None;
            }
            return (ESkillType)m_SkillTableData.Type;
        }
        /// <summary>
        /// 获取收益类型
        /// </summary>
        public EValueType GetProduceValueType()
        {
            if (m_SkillLevelTableData == null)
            {
                return EValueType.None;
            }
            return (EValueType)m_SkillLevelTableData.NumberType;
        }
        /// <summary>
        /// 获取升级后的收益
        /// </summary>
        public long GetProduce()
        {
            //UpData 升级后表格
            if (GetRoleId() == 0)
            {
                // For role 0 the current level's effect is returned, and the next level's row is
                // tried only when the current row is missing.
                if (m_SkillLevelTableData == null)
                {
                    Tab_SkillEffect effectData = GameEntry.Table.SkillEffect.GetSkillEffect(Id, CurrentLevel + 1);
                    if (effectData != null)
                    {
                        return effectData.Effect;
                    }
                }
                return m_SkillLevelTableData.Effect;
            }
            // Skills with a role report the next level's effect, e.g. level 4 reads the row for
            // level 5, then fall back to the current row, then 0.
            Tab_SkillEffect upData = GameEntry.Table.SkillEffect.GetSkillEffect(Id, CurrentLevel + 1);
            if (upData != null)
            {
                return upData.Effect;
            }
            if (m_SkillLevelTableData == null)
            {
                return 0;
            }
            return m_SkillLevelTableData.Effect;
        }
        /// <summary>
        /// 获取升级消耗
        /// </summary>
        public float GetUpgradeCost()
        {
            //获取技能升级的花费
            if (GetRoleId()==0)
            {
                // Same choice of row as GetProduce, applied to Consume.
                if (m_SkillLevelTableData == null)
                { 
                    Tab_SkillEffect effectData = GameEntry.Table.SkillEffect.GetSkillEffect(Id, CurrentLevel+1);
                    if (effectData != null)
                    {
                        return effectData.Consume;
                    }
                }
                return m_SkillLevelTableData.Consume;
            }
           // With a role, the next level's cost comes first, then the current row, then 0.
           Tab_SkillEffect upData = GameEntry.Table.SkillEffect.GetSkillEffect(Id, CurrentLevel + 1);
            if (upData != null)
            {
                return upData.Consume;
            }
            if (m_SkillLevelTableData == null)
            {
                return 0;
            }
            return m_SkillLevelTableData.Consume;
        }
        /// <summary>
        /// 获取最大等级
        /// </summary>
        public int GetMaxLevel()
        {
            if (m_SkillTableData == null)
            {
                return 0;
            }
            return m_SkillTableData.MaxLevel;
        }
        /// <summary>
        /// 升级
        /// </summary>
        public void AddLevel(int level)
        {
            // Adds and then clamps to the maximum, e.g. level 8 plus 5 with max 10 gives 10.
            CurrentLevel += level;
            if(CurrentLevel > m_SkillTableData.MaxLevel)
            {
                // m_MaxLevel was cached by InitTableData from the same table value it is compared
                // with.
                CurrentLevel = m_MaxLevel;
            }
            m_SkillLevelTableData = GameEntry.Table.SkillEffect.GetSkillEffect(Id, CurrentLevel);
            // Progress is recomputed only when max level is positive.
            if (m_MaxLevel > 0)
            {
                m_Progress = (float)CurrentLevel / m_MaxLevel;
            }

            // Each listed type fires its own event; part-level skills pass the role and part id
            // instead of the skill id.
            switch (GetSkillType())
            {
                case ESkillType.OffLineProduce:
                    GameEntry.Event.Fire(this, EventID.RefreshOffineProduce, this.Id);
                    break;
                case ESkillType.OffLineTime:
                    GameEntry.Event.Fire(this, EventID.RefreshOffineTime, this.Id);
                    break;
                case ESkillType.ClickCoinProduce:
                    GameEntry.Event.Fire(this, EventID.UpdateClickCoinProduce, this.Id);
                    break;
                case ESkillType.PartSkillLevel:
                    GameEntry.Event.Fire(this, EventID.RefreshPartSkillLevel, this.GetRoleId(), this.PartId);
                    break;
                default:
                    break;
            }

            // The refresh event carries the amount added, not the new level, and the save comes
            // after all type events.
            GameEntry.Event.Fire(this, UIEvent.RefreshSkillLevel, this.Id, level);
            GameEntry.Model.GetModel<SkillModel>().SaveData(this);

            // The full-level event and sound fire whenever progress is at least 1 after the call,
            // including repeated calls at max.
            if (this.m_Progress >= 1)
            {
                GameEntry.Event.Fire(this, EventID.SkillFullLevel, this.Id, level);
                GameEntry.Logger.Info("<color=green>PlaySouond : {0}</color>", SoundDefine.SkillLevelFull.ToString());
                GameEntry.Sound.PlaySound(SoundDefine.SkillLevelFull);
            }
        }
        /// <summary>
        /// 获取名称
        /// </summary>
        public int GetName()
        {
            // Without an effect row, the name comes from level 1's row, or 0 if there is none.
            if (m_SkillLevelTableData == null)
            {
                Tab_SkillEffect effectData = GameEntry.Table.SkillEffect.GetSkillEffect(Id, 1);
                if(effectData != null) {
                    return effectData.Name;
                }
                return 0;
            }
            return m_SkillLevelTableData.Name;
        }

        /// <summary>
        /// 获取名称（注册名）
        /// </summary>
        public int GetName2()
        {
            // Same fallback to level 1's row as GetName.
            if (m_SkillLevelTableData == null)
            {
                Tab_SkillEffect effectData = GameEntry.Table.SkillEffect.GetSkillEffect(Id, 1);
                if(effectData != null) {
                    return effectData.Name2;
                }
                return 0;
            }
            return m_SkillLevelTableData.Name2;
        }
        private void OnPartUnlockProgress(int taskId)
        {
            // Duplicate task ids are ignored, so the count checked in InitTableData counts
            // distinct tasks.
            if (FinishList.Contains(taskId)) {
                return;
            }
            FinishList.Add(taskId);
            GameEntry.Event.Fire(this, UIEvent.RefreshSkillUnlockProgress, GetRoleId(), Id);
            GameEntry.Model.GetModel<SkillModel>().SaveData(this);
        }
        private void OnPartUnlock(int taskId)
        {
            // Acts only once, since the skill is no longer locked after the first call.
            if (!this.IsLock) {
                return;
            }
            this.IsLock = false;
            // The effect row is reloaded for the current level on unlock.
            this.m_SkillLevelTableData = GameEntry.Table.SkillEffect.GetSkillEffect(Id, CurrentLevel);
            GameEntry.Event.Fire(this, UIEvent.RefreshSkillUnlock, GetRoleId(), Id);
            GameEntry.Model.GetModel<SkillModel>().SaveData(this);
        }
    }
}
