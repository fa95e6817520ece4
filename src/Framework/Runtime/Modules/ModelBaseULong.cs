/*
 * Model that keeps records keyed by ulong in m_data and mirrors them to GameEntry.Setting. The
 * setting holds one index entry listing the ids and one entry per id holding that record's JSON.
 * OnInitData rebuilds the records from this stored index. OnUpdateData merges an incoming JSON
 * object into the record with the same Id, saves it and rewrites the index. Remove returns a
 * record to the pool and deletes its stored entry, so Clear (and DeInit through it) erases the
 * stored data as well as the in-memory copy.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Framework.Runtime.Modules
{
    /// <summary>
    /// Id类型为 ulong
    /// </summary>
    public abstract class ModelBaseULong<T> : ModelBase where T : DataBase<ulong>, IReference, new()
    {
        protected ModelBaseULong()
        {
        }

        /// <summary>
        /// 数据容器.
        /// </summary>
        protected Dictionary<ulong, T> m_data { get; private set; }

        #region Init DeInit

        protected override void OnInit()
        {
            base.OnInit();
            // m_data exists only between OnInit and OnDeInit, so Add, Get or Remove outside that
            // span throws.
            m_data = new Dictionary<ulong, T>();
        }

        protected override void OnDeInit()
        {
            base.OnDeInit();
            m_data = null;
        }

        protected override void OnInitData(string jsonStr)
        {
            base.OnInitData(jsonStr);

            // jsonStr is not used here; records come only from what was saved in settings.
            string moduleStr = GameEntry.Setting.GetModule(ModuleType);
            if (string.IsNullOrEmpty(moduleStr))
            {
                return;
            }

            List<ulong> ids = JsonConvert.DeserializeObject<List<ulong>>(moduleStr);
            foreach (var id in ids)
            {
                string dataStr = GameEntry.Setting.GetModuleData(ModuleType, id);
                // An id listed in the index but with no stored data is skipped.
                if (string.IsNullOrEmpty(dataStr))
                {
                    continue;
                }
                T classData = Get(id);
                if (classData == null)
                {
                    classData = ReferencePool.Acquire<T>();
                    // Add keys the record by data.Id, so Update must leave Id set, or the record
                    // is filed under the default id 0.
                    classData.Update(JsonConvert.DeserializeObject<JObject>(dataStr));
                    Add(classData);
                }
                else
                {
                    classData.Update(JsonConvert.DeserializeObject<JObject>(dataStr));
                }
            }
        }
        protected override void OnUpdateData(string jsonStr)
        {
            base.OnUpdateData(jsonStr);
            if (string.IsNullOrEmpty(jsonStr))
            {
                return;
            }

            // Expects one JSON object per call, carrying an "Id" field read by ParseData.
            JObject classData = JsonConvert.DeserializeObject<JObject>(jsonStr);
            ParseData(classData);
        }

        public override void Clear()
        {
            base.Clear();
            if (m_data != null)
            {
                // The keys are copied first because Remove changes m_data during the loop.
                var keys = m_data.Keys.ToList();
                for(int index = 0, count = keys.Count; index < count; ++index)
                {
                    // Each Remove also rewrites the stored index and deletes that id's stored
                    // entry.
                    Remove(keys[index]);
                }
            }
        }
        #endregion

        public void SaveData(T data)
        {
            // Only the record's own entry is written; the index is not updated here.
            string dataStr = JsonConvert.SerializeObject(data);
            GameEntry.Setting.SetModuleData(ModuleType, data.Id, dataStr);
        }

        public void Add(T data)
        {
            if (data == null)
            {
                return;
            }
            // When the id is already present, the new object is dropped and the existing record is
            // kept.
            if (m_data.ContainsKey(data.Id))
            {
                return;
            }
            m_data.Add(data.Id, data);
        }

        public T Get(ulong Id)
        {
            T ret = null;
            m_data.TryGetValue(Id, out ret);
            return ret;
        }

        public void Remove(ulong Id)
        {
            T classData = Get(Id);
            if (classData == null)
            {
                return;
            }
            // The id is removed from m_data before UpdateModule runs, so the rewritten index no
            // longer lists it.
            ReferencePool.Release(classData);
            m_data.Remove(Id);

            UpdateModule();
            GameEntry.Setting.RemoveModuleData(ModuleType, Id);
        }

        #region Tools

        public T ParseData(JObject jsonData)
        {
            ulong  classId  = jsonData.GetULong("Id");
            T   classData = Get(classId);
            if (classData == null)
            {
                classData = ReferencePool.Acquire<T>();
                classData.Update(jsonData);
                Add(classData);
            }
            else
            {
                classData.Update(jsonData);
            }

            // The record is saved before the index is rewritten, so the index only names entries
            // that have already been written.
            SaveData(classData);
            UpdateModule();
            return classData;
        }

        private void UpdateModule()
        {
            List<ulong> ids = new List<ulong>();
            foreach (var item in m_data)
            {
                // Only records with IsUpdate set are listed; a record added without ever being
                // updated stays out of the stored index.
                if (item.Value.IsUpdate)
                {
                    ids.Add(item.Value.Id);
                }
            }

            string dataStr = JsonConvert.SerializeObject(ids);
            GameEntry.Setting.SetModule(ModuleType, dataStr);
        }

        #endregion
    }
}
