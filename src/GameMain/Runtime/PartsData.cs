/*
 * Tracks one part of a role: its saved level, lock state, quality, equip flag and finished unlock
 * conditions, joined at load with its Tab_Culture row. InitTableData reads the level cap, works
 * out progress and decides whether the part is locked. A locked part hands its parsed unlock
 * conditions to an UnlockPartLogic task, whose callbacks record progress and unlock the part.
 * Production values multiply table production by level and by a skill multiplier from SkillModel.
 * Level, unlock and equip changes fire UI or game events and persist through PartsModel.SaveData.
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
    public sealed class PartsData : Framework.Runtime.Modules.DataBase<int>
    {
        /// <summary>
        /// 角色Id
        /// </summary>
        public int RoleId { get; private set; }

        /// <summary>
        /// 系统系列
        /// </summary>
        public int SystemId { get; private set; }

        /// <summary>
        /// 是否上锁
        /// </summary>
        public bool IsLock { get; private set; }

        /// <summary>
        /// 零件当前等级
        /// </summary>
        public int CurrentLevel { get; private set; }

        /// <summary>
        /// 已完成任务列表
        /// </summary>
        public List<int> FinishList { get; private set; }

        /// <summary>
        /// 零件品质等级
        /// </summary>
        public EQualityLevel QualityLevel { get; private set; }

        /// <summary>
        /// Starts at 1 in the constructor and in ClearData, and is replaced by the table's MaxLevel
        /// in InitTableData.
        /// </summary>
        private int m_MaxLevel; //最大等级
        private float m_Progress; //等级进度(当前等级/最大等级)

        /// <summary>
        /// Multiplier from SkillModel. It stays 0, so both production values are 0, until
        /// CalculateSkillBuffer runs, and InitTableData only calls it for unlocked parts.
        /// </summary>
        private double m_SkillBuffer; //技能加成
        /// <summary>
        /// Parsed unlock conditions; GetUnlockItem hands out this same list, and ClearData returns
        /// its entries to the reference pool.
        /// </summary>
        private List<ItemInfo> m_UnlockItems; //解锁物品
        private Tab_Culture m_CultureData; //培育表
        private string m_AssetPath; //资源地址
        private GameModel m_GameModel;
        private float m_MeshProgress;

        /// <summary>
        /// 是否装备
        /// </summary>
        public bool IsEquip { get; private set; }

        /// <summary>
        /// These defaults describe a locked, level-0 part that is equipped.
        /// </summary>
        public PartsData()
        {
            IsLock = true;
            CurrentLevel = 0;
            m_MaxLevel = 1;
            m_Progress = 0f;
            FinishList = new List<int>();
            m_UnlockItems = new List<ItemInfo>();
            IsEquip = true;
        }

        protected override void UpdateData(JObject jsonData)
        {
            base.UpdateData(jsonData);
            Id = jsonData.GetInt("Id");
            RoleId = jsonData.GetInt("RoleId");
            SystemId = jsonData.GetInt("SystemId");
            IsLock = jsonData.GetBoolean("IsLock");
            CurrentLevel = jsonData.GetInt("CurrentLevel");
            QualityLevel = jsonData.GetEnum<EQualityLevel>("QualityLevel");
            // The saved list of finished condition ids replaces the list created in the
            // constructor.
            FinishList = jsonData.GetList<int>("FinishList");
            IsEquip = jsonData.GetBoolean("IsEquip");
        }

        protected override void InitTableData()
        {
            base.InitTableData();
            m_GameModel = GameEntry.Model.GetModel<GameModel>();
            m_CultureData = GameEntry.Table.Culture[Id];
            // Without a culture row the part keeps its saved lock state, and neither a task nor a
            // multiplier is set up.
            if (m_CultureData == null)
            {
                return;
            }

            m_MaxLevel = m_CultureData.MaxLevel;
            CalcuteProgress();


            if (string.IsNullOrEmpty(m_CultureData.PartUnlock) || m_CultureData.PartUnlock == "0") //无需解锁，传入0或者无数据表示
            {
                IsLock = false;
            }

            // Example: three unlock conditions with three ids already in FinishList unlock the
            // part here, and no task is registered.
            if (IsLock)
            {
                m_UnlockItems = m_CultureData.PartUnlock.ToPartItemList(RoleId);
                if (FinishList.Count >= m_UnlockItems.Count)
                {
                    IsLock = false; //这里防止开发期间改表，任务数量类型减少问题。
                }
            }


            // Only a part that is still locked and has conditions gets a task; FinishList is
            // passed in along with the conditions and the two callbacks.
            if (m_UnlockItems.Count > 0 && IsLock)
            {
                var taskLogicModel = GameEntry.Model.GetModel<TaskLogicModel>();
                var task = taskLogicModel.GetTask(ETaskConditionType.UnlockPartLogic);
                task.Init(RoleId, m_UnlockItems, FinishList, OnPartUnlockProgress, OnPartUnlock);
            }

            if (!IsLock)
            {
                CalculateSkillBuffer();
            }
        }

        protected override void ClearData()
        {
            base.ClearData();
            Id = 0;
            RoleId = 0;
            SystemId = 0;
            IsLock = true;
            CurrentLevel = 0;
            m_MaxLevel = 1;
            m_Progress = 0f;
            QualityLevel = EQualityLevel.None;
            FinishList.Clear();
            // Each pooled ItemInfo is released before the list is cleared, so the list can be
            // refilled when the record is reused.
            foreach (ItemInfo item in m_UnlockItems)
            {
                ReferencePool.Release<ItemInfo>(item);
            }

            m_UnlockItems.Clear();
            m_CultureData = null;
        }

        public void SetRoleId(int roleId)
        {
            RoleId = roleId;
        }

        public void SetSystemId(int systemId)
        {
            SystemId = systemId;
        }

        public void SetCurrentLevel(int level)
        {
            CurrentLevel = level;
        }

        public void SetQualityLevel(EQualityLevel qualityLevel)
        {
            QualityLevel = qualityLevel;
        }

        public void SetIsLock(bool value)
        {
            IsLock = value;
        }

        public void SetAssetPath(string assetPath)
        {
            m_AssetPath = assetPath;
        }

        /// <summary>
        /// Clamps the level at the cap and fires PartFullLevel whenever the result reaches it.
        /// Example: cap 10, level 8, AddLevel(5) gives 13, which is clamped to 10, and the event
        /// fires. RefreshPartLevel carries the requested amount, here 5, not the 2 levels actually
        /// gained.
        /// </summary>
        public void AddLevel(int level)
        {
            CurrentLevel += level;
            if (CurrentLevel >= m_MaxLevel)
            {
                CurrentLevel = m_MaxLevel;
                GameEntry.Event.Fire(this, EventID.PartFullLevel, RoleId, Id); //配件满级
            }

            CalcuteProgress();
            GameEntry.Event.Fire(this, UIEvent.RefreshPartLevel, Id, level);
            GameEntry.Event.Fire(this, EventID.UpdateCoinProduceSpeed);
            GameEntry.Model.GetModel<PartsModel>().SaveData(this);
        }

        public float GetProgress()
        {
            return m_Progress;
        }

        public int GetMaxLevel()
        {
            return m_MaxLevel;
        }

        public int GetSort()
        {
            if (m_CultureData == null)
            {
                return 0;
            }

            return m_CultureData.Sort;
        }

        public string GetPartIcon()
        {
            if (m_CultureData == null)
            {
                return string.Empty;
            }

            return m_CultureData.ImagePath;
        }

        public int GetPartName()
        {
            if (m_CultureData == null)
            {
                return 0;
            }

            return m_CultureData.PartName;
        }

        /// <summary>
        /// 中文名称
        /// </summary>
        public int GetPartName2()
        {
            if (m_CultureData == null)
            {
                return 0;
            }

            return m_CultureData.Name;
        }

        public string GetPartModelName()
        {
            if (m_CultureData == null)
            {
                return string.Empty;
            }

            return m_CultureData.ModelName;
        }

        public string GetAssetPath()
        {
            return m_AssetPath;
        }

        public ERoleSystemType GetSystemType()
        {
            if (m_CultureData == null)
            {
                return ERoleSystemType.None;
            }

            return (ERoleSystemType) m_CultureData.System;
        }

        public int GetPartType()
        {
            if (m_CultureData == null)
            {
                return 0;
            }

            return m_CultureData.Part;
        }

        public bool GetIsColor()
        {
            if (m_CultureData == null)
            {
                return false;
            }

            return m_CultureData.PaintType == 1;
        }

        /// <summary>
        /// 实时数值
        /// </summary>
        public double GetProduce()
        {
            if (m_CultureData == null)
            {
                return 0;
            }

            if (CurrentLevel < 1)
            {
                return 0;
            }

            // Example: production 2, level 5 and multiplier 1.5 give 15; levels below 1 give 0
            // whatever the table says.
            return (double) m_CultureData.Production * CurrentLevel * m_SkillBuffer;
        }

        /// <summary>
        /// 表数值(如果零件没有购买，也返回数值)
        /// </summary>
        public double GetTableProduce()
        {
            if (m_CultureData == null)
            {
                return 0;
            }

            // Uses the game model's GrowLevel instead of this part's level.
            double growLevel = (int) m_GameModel.GrowLevel;
            // GrowLevel is cast to int, dropping any fraction, so this value exists even while
            // CurrentLevel is 0.
            return m_CultureData.Production * growLevel * m_SkillBuffer;
        }

        public long GetUpgradeCost()
        {
            if (m_CultureData == null)
            {
                return 0;
            }

            // Table cost for the current level, truncated toward zero by the cast to long.
            double cost = GameEntry.Table.CultureCost.GetPartCost(m_CultureData.Cost, CurrentLevel);
            return (long) cost;
        }

        /// <summary>
        /// 是否已是满级
        /// </summary>
        public bool IsFullLevel()
        {
            return CurrentLevel >= m_MaxLevel;
        }

        /// <summary>
        /// Returns the internal list itself; ClearData releases its entries and empties it.
        /// </summary>
        public List<ItemInfo> GetUnlockItem()
        {
            return m_UnlockItems;
        }

        public void CalculateSkillBuffer()
        {
            // Recomputes the multiplier from SkillModel for this role and part id; both production
            // values then use the new result.
            m_SkillBuffer = GameEntry.Model.GetModel<SkillModel>().GetPartSkillBuffer(RoleId, Id);
        }

        public float GetMeshProgress()
        {
            return m_MeshProgress;
        }

        public void UpdateEquipStatus(bool isEquip)
        {
            IsEquip = isEquip;
            GameEntry.Model.GetModel<PartsModel>().SaveData(this);
            GameEntry.Event.Fire(this, UIEvent.RefreshPartEquipStatus, RoleId, Id);
        }

        /// <summary>
        /// 解锁任务进度更新
        /// </summary>
        /// <param name="taskId">任务Id</param>
        private void OnPartUnlockProgress(int taskId)
        {
            // Duplicate task ids are ignored, so the event and the save happen once per finished
            // condition.
            if (FinishList.Contains(taskId))
            {
                return;
            }

            FinishList.Add(taskId);
            GameEntry.Event.Fire(this, UIEvent.RefreshPartUnlockProgress, RoleId, Id);
            GameEntry.Model.GetModel<PartsModel>().SaveData(this);
        }

        /// <summary>
        /// 解锁完成
        /// </summary>
        /// <param name="taskId">任务Id</param>
        private void OnPartUnlock(int taskId)
        {
            // Repeated calls have no effect: only the first one clears IsLock, computes the
            // multiplier, fires the event and saves.
            if (!IsLock)
            {
                return;
            }

            IsLock = false;
            CalculateSkillBuffer();
            GameEntry.Event.Fire(this, UIEvent.RefreshPartUnlock, RoleId, Id);
            GameEntry.Model.GetModel<PartsModel>().SaveData(this);
        }

        /// <summary>
        /// 更新进度
        /// </summary>
        private void CalcuteProgress()
        {
            // A cap of 0 or less counts as complete; otherwise, for example, level 3 of 12 gives
            // 0.25.
            if (m_MaxLevel <= 0)
            {
                m_Progress = 1;
                m_MeshProgress = 1;
                return;
            }

            m_Progress = CurrentLevel / (float) m_MaxLevel;
        }
    }
}
