/*
 * Tracks one role: its saved training level and cap, lock state, quality, required systems,
 * finished unlock conditions and whether its tutorial played, joined with its Tab_Role row.
 * InitTableData derives progress and calls AddUnlockTask. AddUnlockTask sets the lock state from
 * the row and, when the role has unlock conditions, registers an UnlockRoleLogic task whose
 * callbacks record progress and change the lock state. Level and quality changes recompute
 * progress, fire UI events and persist through RoleModel.SaveData. A role created from the table
 * through InitTable has Int32.MaxValue as its cap until UpdateQualityLevel sets a real MaxLevel.
 */
using System;
using System.Collections.Generic;
using Framework.Runtime;
using GameMain.Runtime.Modules.Custom;
using GameMain.Runtime.Table;
using Newtonsoft.Json.Linq;

namespace GameMain.Runtime
{
    [Serializable]
    public sealed class RoleData : Framework.Runtime.Modules.DataBase<int>
    {
        /// <summary>
        /// 当前培育等级
        /// </summary>
        public int CurrentLevel { get; private set; }

        /// <summary>
        /// 第一个培育系统的最大等级
        /// </summary>
        public int MaxLevel { get; private set; }

        /// <summary>
        /// 是否已解锁
        /// </summary>
        public ELockType LockType { get; private set; }

        /// <summary>
        /// 角色品质
        /// </summary>
        public EQualityLevel QualityLevel { get; private set; }

        /// <summary>
        /// 角色所需系统列表
        /// </summary>
        public List<int> SystemList { get; private set; }

        /// <summary>
        /// 角色解锁已完成的子任务列表
        /// </summary>
        public List<int> FinishList { get; private set; }

        /// <summary>
        /// 是否播放过新手引导
        /// </summary>
        public bool IsGuide { get; private set; }

        private float m_Progress; //进度（当前等级/最大等级）
        /// <summary>
        /// Parsed unlock conditions; AddUnlockTask replaces the list, and ClearData returns its
        /// entries to the reference pool.
        /// </summary>
        private List<ItemInfo> m_UnlockItemList; //解锁物品
        private Tab_Role m_RoleTableData;

        public RoleData()
        {
            Id = 0;
            m_Progress = 0f;
            CurrentLevel = 0;
            LockType = ELockType.None;
            SystemList = new List<int>();
            FinishList = new List<int>();
            m_UnlockItemList = new List<ItemInfo>();
        }

        /// <summary>
        /// 反序列化拷贝基础数据
        /// </summary>
        /// <param name="jsonData">存档数据</param>
        protected override void UpdateData(JObject jsonData)
        {
            base.UpdateData(jsonData);
            Id = jsonData.GetInt("Id");
            CurrentLevel = jsonData.GetInt("CurrentLevel");
            MaxLevel = jsonData.GetInt("MaxLevel");
            LockType = jsonData.GetEnum<ELockType>("LockType");
            QualityLevel = jsonData.GetEnum<EQualityLevel>("QualityLevel");
            SystemList = jsonData.GetList<int>("SystemList");
            FinishList = jsonData.GetList<int>("FinishList");
            IsGuide = jsonData.GetBoolean("IsGuide");
        }

        /// <summary>
        /// 表初始化，表类型不同重写此方法
        /// </summary>
        protected override void InitTableData()
        {
            base.InitTableData();

            // Keeps a row already supplied by InitTable; otherwise it is looked up by Id.
            if (m_RoleTableData == null)
            {
                m_RoleTableData = GameEntry.Table.Role[Id];
            }

            // Example: level 4 with a cap of 8 gives 0.5; a cap of 0 or less counts as complete.
            if (MaxLevel > 0)
            {
                m_Progress = CurrentLevel / (float) MaxLevel;
            }
            else
            {
                m_Progress = 1f;
            }

            AddUnlockTask(); //角色是否已解锁
        }

        /// <summary>
        /// 清理数据
        /// </summary>
        protected override void ClearData()
        {
            base.ClearData();
            Id = 0;
            m_Progress = 0f;
            CurrentLevel = 0;
            MaxLevel = 0;
            LockType = ELockType.None;
            QualityLevel = EQualityLevel.None;
            SystemList.Clear();
            FinishList.Clear();
            IsGuide = false;
            foreach (ItemInfo item in m_UnlockItemList)
            {
                ReferencePool.Release(item);
            }

            m_UnlockItemList.Clear();
            m_RoleTableData = null;
        }

        public void SetCurrentLevel(int curLevel)
        {
            CurrentLevel = curLevel;
        }

        public void SetMaxLevel(int maxLevel)
        {
            MaxLevel = maxLevel;
        }

        public void SetLockType(ELockType lockType)
        {
            LockType = lockType;
        }

        public void SetQualityLevel(EQualityLevel qualityLevel)
        {
            QualityLevel = qualityLevel;
        }

        /// <summary>
        /// Keeps the caller's list instance rather than a copy, so ClearData later empties that
        /// same list.
        /// </summary>
        public void SetSystemList(List<int> list)
        {
            SystemList = list;
        }

        public float GetProgress()
        {
            return m_Progress;
        }

        /// <summary>
        /// 角色头像地址
        /// </summary>
        public string GetHeadImage()
        {
            if (m_RoleTableData == null)
            {
                return string.Empty;
            }

            return m_RoleTableData.ImagePath;
        }

        /// <summary>
        /// 角色名称
        /// </summary>
        public int GetRoleName()
        {
            if (m_RoleTableData == null)
            {
                return 0;
            }

            return m_RoleTableData.Name;
        }

        /// <summary>
        /// 角色中文名
        /// </summary>
        public int GetRoleName2()
        {
            if (m_RoleTableData == null)
            {
                return 0;
            }

            return m_RoleTableData.Name2;
        }

        /// <summary>
        /// 角色模型资源名
        /// </summary>
        public string GetRoleModelName()
        {
            if (m_RoleTableData == null)
            {
                return string.Empty;
            }

            return m_RoleTableData.ModelPath;
        }

        /// <summary>
        /// 获取角色解锁任务
        /// </summary>
        public List<ItemInfo> GetUnlockItems()
        {
            return m_UnlockItemList;
        }

        /// <summary>
        /// 是否可以直接解锁
        /// </summary>
        public bool IsCanUnlock()
        {
            bool result = false;
            // A row with Open set to 0 can never be unlocked directly; when no row is loaded this
            // check is skipped.
            if (m_RoleTableData != null && m_RoleTableData.Open == 0)
            {
                return result;
            }

            AccountModel accountModel = GameEntry.Model.GetModel<AccountModel>();
            // One affordable condition is enough: item id 1 is compared with the coin balance and
            // id 2 with the diamond balance, and other ids are ignored. Example: a condition with
            // id 1 and count 500, with 600 coins held, returns true.
            foreach (ItemInfo info in m_UnlockItemList)
            {
                if (info.ItemId == 1)
                {
                    if (accountModel.GetCurrentCoin() >= info.ItemCount)
                    {
                        result = true;
                        break;
                    }
                }
                else if (info.ItemId == 2)
                {
                    if (accountModel.GetCurrentDiamond() >= info.ItemCount)
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 培育等级增加
        /// </summary>
        /// <param name="count">增加的等级</param>
        public void AddLevel(int count)
        {
            // Example: cap 10, level 9, AddLevel(3) gives 12, which is clamped to 10, so progress
            // is 1.0. With a cap of 0 or less, the level is clamped to that cap and progress is 1.
            CurrentLevel += count;
            if (CurrentLevel > MaxLevel)
            {
                CurrentLevel = MaxLevel;
            }

            if (MaxLevel <= 0)
            {
                m_Progress = 1f;
            }
            else
            {
                m_Progress = CurrentLevel / (float) MaxLevel;
            }

            GameEntry.Event.Fire(this, UIEvent.RefreshRoleLevel, Id);
            GameEntry.Model.GetModel<RoleModel>().SaveData(this);
        }

        /// <summary>
        /// 更新角色品质
        /// </summary>
        /// <param name="qualityLevel">品质</param>
        /// <param name="maxLevel">最大等级</param>
        public void UpdateQualityLevel(EQualityLevel qualityLevel, int maxLevel)
        {
            // A new quality brings a new cap and restarts training at level 0; progress is 0, or 1
            // when the cap is 0 or less.
            QualityLevel = qualityLevel;
            MaxLevel = maxLevel;
            CurrentLevel = 0;
            m_Progress = MaxLevel > 0 ? 0f : 1f;
            GameEntry.Event.Fire(this, UIEvent.RefreshRoleQualityLevel, Id);
            GameEntry.Event.Fire(this, UIEvent.RefreshRoleLevel, Id);
            GameEntry.Model.GetModel<RoleModel>().SaveData(this);
        }

        /// <summary>
        /// 初始化本地固有数据
        /// </summary>
        /// <param name="tableRole">角色表数据</param>
        public void InitTable(Tab_Role tableRole)
        {
            Id = tableRole.Id;
            CurrentLevel = 0;
            LockType = ELockType.NoUsed;
            // Int32.MaxValue as the cap keeps progress near 0 and IsFullLevel false until a real
            // cap is set.
            MaxLevel = Int32.MaxValue;
            m_Progress = 0f;
            m_RoleTableData = tableRole;
        }

        /// <summary>
        /// 已解锁注册任务
        /// </summary>
        public void RegisterUnLock()
        {
            // Only roles above UnLock in ELockType order get their unlock task registered again.
            if (LockType <= ELockType.UnLock)
            {
                return;
            }

            AddUnlockTask();
        }


        public bool IsFullLevel()
        {
            return CurrentLevel >= MaxLevel;
        }

        public void FinishGuide()
        {
            IsGuide = true;
            GameEntry.Model.GetModel<RoleModel>().SaveData(this);
        }

        /// <summary>
        /// 解锁子任务进度更新
        /// </summary>
        /// <param name="taskId">任务Id</param>
        private void OnRoleUnlockProgress(int taskId)
        {
            // Duplicate ids are ignored; each new one is saved, without any UI event.
            if (FinishList.Contains(taskId))
            {
                return;
            }

            FinishList.Add(taskId);
            GameEntry.Model.GetModel<RoleModel>().SaveData(this);
        }

        /// <summary>
        /// 角色解锁完成
        /// </summary>
        /// <param name="taskId">任务Id</param>
        private void OnRoleUnlock(int taskId)
        {
            if (LockType <= ELockType.Expect)
            {
                return;
            }

            LockType = ELockType.Lock;
            GameEntry.Event.Fire(this, UIEvent.RefreshRoleLockStatus, Id);
            GameEntry.Model.GetModel<RoleModel>().SaveData(this);
        }

        /// <summary>
        /// 角色解锁任务
        /// </summary>
        private void AddUnlockTask()
        {
            // The checks run in order: no row, then a role closed by Open 0 (NoUsed), then one
            // with no conditions, written as empty or "0" (UnLock). Each of these ends the method
            // before any task is created.
            if (m_RoleTableData == null)
            {
                return;
            }

            if (m_RoleTableData.Open == 0)
            {
                LockType = ELockType.NoUsed;
                return;
            }

            if (m_RoleTableData.UnlockItems == "0" || String.IsNullOrEmpty(m_RoleTableData.UnlockItems))
            {
                LockType = ELockType.UnLock;
                return;
            }

            // A role already at or below UnLock keeps its state and gets no task.
            if (LockType <= ELockType.UnLock)
            {
                return;
            }

            // Marks the role as waiting on its conditions, then parses them from the row.
            LockType = ELockType.Expect;
            if (LockType > ELockType.UnLock)
            {
                m_UnlockItemList = m_RoleTableData.UnlockItems.ToItemList();
            }


            //解锁判断
            if (FinishList.Count < m_UnlockItemList.Count)
            {
                // Registered only while conditions remain: for example 3 conditions with 2 ids in
                // FinishList register the task with FinishList passed in, while 3 of 3 register
                // nothing.
                var taskLogicModel = GameEntry.Model.GetModel<TaskLogicModel>();
                var task = taskLogicModel.GetTask(ETaskConditionType.UnlockRoleLogic);
                task.Init(Id, m_UnlockItemList, FinishList, OnRoleUnlockProgress, OnRoleUnlock);
            }
        }
    }
}
