/*
 * Holds the guide steps read from the Guide table and works out which forced guide step is
 * current. OnInit builds one GuideData per table row and groups the rows by GuideGroup into
 * GuideGroupInfo objects ordered by GroupId. GetGuideData walks that ordered list and drops
 * finished groups from the front. UI code registers target GameObjects under a key made of the
 * sender's type name and the object name. Those targets are kept in m_GuideTarget, so a later
 * OnInit can bind them to the data again. A backup serializes each GuideData on its own, and a
 * restore feeds each string back through the model manager.
 */
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Modules.Custom;
using GameMain.Runtime.Modules.Control.Guide;
using System.Collections.Generic;
using UnityEngine;

namespace GameMain.Runtime
{
    public class GuideModel : ModelBase<GuideData>
    {
        /// <summary>
        /// Keyed as "&lt;sender type name&gt;_&lt;object name&gt;". Nothing in this class removes
        /// entries, so targets registered earlier are still here when OnInit binds restored data
        /// again.
        /// </summary>
        private Dictionary<string, GameObject> m_GuideTarget = new Dictionary<string, GameObject>();
        /// <summary>
        /// Groups in ascending GroupId order; the head is the group being guided. GetGuideData
        /// removes finished groups from the front, and OnDeInit returns every entry to the
        /// ReferencePool.
        /// </summary>
        private List<GuideGroupInfo> m_ForceGuideGroupList;
        /// <summary>
        /// Fetched lazily by IsFinish and cleared in OnDeInit, so the next session looks it up
        /// again.
        /// </summary>
        private AccountData m_AccountData;
        public GuideModel() { }

        public override EModuleType ModuleType => EModuleType.Guide;

        protected override void OnInit()
        {
            base.OnInit();
            m_ForceGuideGroupList = new List<GuideGroupInfo>();
            // The list must exist before InitTableData runs, because InitTableData appends the
            // sorted groups to it.
            InitTableData();
            GameEntry.Control.GetControl<GuideControl>().Enter();
            // 本地还存在的数据需要重新关联对象
            if (m_GuideTarget.Count > 0)
            {
                GameObject obj = null;
                // Each guide whose key matches a previously registered target is bound to it;
                // guides with no registered target are left as they are.
                foreach (var kv in m_data)
                {
                    if (m_GuideTarget.TryGetValue(kv.Value.GetGuideKey(), out obj))
                    {
                        kv.Value.Reset(obj);
                    }
                }
            }
        }
        protected override void OnDeInit()
        {
            base.OnDeInit();
            m_AccountData = null;
            // Each group was taken from ReferencePool in InitTableData and is handed back here,
            // then the list is emptied so no released group stays reachable.
            foreach (var group in m_ForceGuideGroupList)
            {
                ReferencePool.Release(group);
            }
            m_ForceGuideGroupList.Clear();
            GameEntry.Control.GetControl<GuideControl>().Exit();
        }
        public override string GetBackup(EBackupType eType)
        {
            // A Reset backup returns an empty string instead of the guide data.
            if (eType == EBackupType.Reset)
            {
                return string.Empty;
            }

            var strs = new string[m_data.Count];
            var i = 0;
            foreach (var guideData in m_data.Values)
            {
                // Weak guides are closed on the live data before serializing, so they are saved
                // closed; other guides keep their open state.
                if (guideData.GetGuideType() == EGuideType.WeakGuide)
                {
                    guideData.SetIsOpen(false, false);
                }
                var jsonStr = Utility.JsonUtils.ToJson(guideData);
                strs[i++] = jsonStr;
            }

            // The result is a JSON array of JSON strings with one string per guide, which
            // RestoreFromBackup reads back as string[].
            return Utility.JsonUtils.ToJson(strs);
        }
        /// <summary>
        /// 从备份中还原数据
        /// </summary>
        public override void RestoreFromBackup(string jsonStr)
        {
            base.RestoreFromBackup(jsonStr);
            var datas = Utility.JsonUtils.ToObject<string[]>(jsonStr);
            // Each element is one serialized GuideData passed to UpdateModelData for this module;
            // a null or empty array adds nothing after the base restore.
            if (datas != null && datas.Length > 0)
            {
                for (var i = 0; i < datas.Length; i++)
                {
                    var data = datas[i];
                    GameEntry.Model.UpdateModelData(ModuleType, data);
                }
            }
        }
        public bool IsGuiding(object sender)
        {
            // True only when the current forced step is open, has a bound target and belongs to
            // the UI whose class name equals the sender's class name; weak guides always give
            // false.
            var data = GetGuideData();
            if (data == null)
            {
                return false;
            }
            if (data.GetGuideType() == EGuideType.WeakGuide)
            {
                return false;
            }
            var obj = data.GetGuideTarget();
            if (obj == null)
            {
                return false;
            }
            // Only the class name without its namespace is compared, matching the first half of
            // the RegisterGuide key.
            var uiName = sender.GetType().Name;
            if (data.GetUIName() != uiName)
            {
                return false;
            }
            return true;
        }
        public GuideData GetGuideData()
        {
            GuideData data = null;
            // Example: with groups 1 and 2 where group 1 is finished, group 1 is removed for good
            // and group 2's step is taken. When every group is finished the list ends up empty and
            // data stays null.
            while (m_ForceGuideGroupList.Count > 0)
            {
                if (m_ForceGuideGroupList[0].IsFinish())
                {
                    m_ForceGuideGroupList.RemoveAt(0);
                }
                else
                {
                    data = m_ForceGuideGroupList[0].GetGuideData();
                    break;
                }
            }
            // An unfinished group whose current step is closed also gives null, but that group
            // stays at the head.
            if (data == null || !data.IsOpen)
            {
                return null;
            }
            return data;
        }
        public bool IsFinish()
        {
            if (m_AccountData == null)
            {
                m_AccountData = GameEntry.Model.GetModel<AccountModel>().GetAccountData();
            }
            // With no account data the guide counts as finished. The lookup is retried on every
            // call until data exists.
            if (m_AccountData == null)
            {
                return true;
            }
            return m_AccountData.IsFinishGuide;
        }

        public void RegisterGuide(object sender, GameObject gameObject)
        {
            // Example: a sender of type MainPanel and an object named BtnStart give the key
            // "MainPanel_BtnStart"; registering the same key again replaces the stored object.
            var key = Utility.TextAPI.Format("{0}_{1}", sender.GetType().Name, gameObject.name);
            if (m_GuideTarget.ContainsKey(key))
            {
                m_GuideTarget[key] = gameObject;
            }else
            {
                m_GuideTarget.Add(key, gameObject);
            }
            // Every guide with a matching key is bound, so several steps can share one target
            // object.
            foreach (var data in m_data)
            {
                if (data.Value.GetGuideKey() == key)
                {
                    data.Value.RegisterGuideObject(gameObject);
                }
            }
        }
        public void RemoveGuide(object sender, GameObject gameObjec)
        {

        }
        private void InitTableData()
        {
            GuideData data = null;
            GuideGroupInfo group = null;
            // Maps a GuideGroup id to its group, so rows of the same group end up in one
            // GuideGroupInfo whatever their order in the table.
            Dictionary<int, GuideGroupInfo> dic = new Dictionary<int, GuideGroupInfo>();
            List<Table.Tab_Guide> list = GameEntry.Table.Guide.GetAll();
            foreach (Table.Tab_Guide guideRow in list)
            {
                data = ReferencePool.Acquire<GuideData>();
                data.InitTable(guideRow);
                Add(data);
                if (!dic.TryGetValue(guideRow.GuideGroup, out group))
                {
                    group = ReferencePool.Acquire<GuideGroupInfo>();
                    group.Init(guideRow.GuideGroup);
                    dic.Add(guideRow.GuideGroup, group);
                }
                group.AddGuideData(data);
            }
            // Each group first sorts its own steps. The group list is then sorted by GroupId
            // ascending (groups 3, 1, 2 become 1, 2, 3), and this is the order GetGuideData walks.
            foreach (var kv in dic)
            {
                kv.Value.Sort();
                m_ForceGuideGroupList.Add(kv.Value);
            }
            m_ForceGuideGroupList.Sort((gL, gR) =>
            {
                return gL.GroupId.CompareTo(gR.GroupId);
            });
        }
    }
}
