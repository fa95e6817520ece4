/*
 * Model that keeps records keyed by int in m_data and mirrors them to GameEntry.Setting, as an
 * index entry listing the ids plus one JSON entry per id. OnInitData rebuilds the records from the
 * stored index and entries. OnUpdateData and ParseData merge an incoming JSON object into the
 * record with the same Id and then save both the entry and the index. Remove and Clear delete
 * stored entries as well as memory, so DeInit wipes the saved records. m_data is present only
 * between OnInit and OnDeInit.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace Framework.Runtime.Modules
{
    /// <summary>
    /// Id类型为 int
    /// </summary>
    public abstract class ModelBase<T> : ModelBase where T : DataBase<int>, IReference, new()
    {
        protected ModelBase()
        {
        }

        /// <summary>
        /// 数据容器.
        /// </summary>
        protected Dictionary<int, T> m_data { get; private set; }

        #region Init DeInit

        protected override void OnInit()
        {
            base.OnInit();
            // Created on Init, so every lookup before Init throws.
            m_data = new Dictionary<int, T>();
        }

        protected override void OnDeInit()
        {
            base.OnDeInit();
            m_data = null;
        }

        protected override void OnInitData(string jsonStr)
        {
            base.OnInitData(jsonStr);

            // The index setting holds a JSON array of ids; with no index stored there is nothing
            // to restore.
            string moduleStr = GameEntry.Setting.GetModule(ModuleType);
            if (string.IsNullOrEmpty(moduleStr))
            {
                return;
            }

            List<int> ids = JsonConvert.DeserializeObject<List<int>>(moduleStr);
            foreach (var id in ids)
            {
                string dataStr = GameEntry.Setting.GetModuleData(ModuleType, id);
                if (string.IsNullOrEmpty(dataStr))
                {
                    // Ids without a stored entry are skipped, not removed from the index.
                    continue;
                }
                T classData = Get(id);
                if (classData == null)
                {
                    classData = ReferencePool.Acquire<T>();
                    // Each stored entry becomes a pooled record filled from its JSON and filed
                    // under its Id.
                    classData.Update(JsonConvert.DeserializeObject<JObject>(dataStr));
                    Add(classData);
                }
                else
                {
                    // An id that is already in memory is updated in place rather than replaced.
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

            JObject classData = JsonConvert.DeserializeObject<JObject>(jsonStr);
            // The incoming object is saved right away, so a later OnInitData restores it.
            ParseData(classData);
        }

        public override void Clear()
        {
            base.Clear();
            if (m_data != null)
            {
                // The keys are snapshotted because Remove edits the dictionary during the loop.
                var keys = m_data.Keys.ToList();
                for(int index = 0, count = keys.Count; index < count; ++index)
                {
                    Remove(keys[index]);
                }
            }
        }
        #endregion

        public void SaveData(T data)
        {
            if(data == null)
            {
                return;
            }
            // Writes only this record's entry; a record that never went through ParseData or
            // ForeSaveData may be missing from the index.
            string dataStr = JsonConvert.SerializeObject(data);
            GameEntry.Setting.SetModuleData(ModuleType, data.Id, dataStr);
        }
        
        public void ForeSaveData(T data)
        {
            if (data == null)
            {
                return;   
            }
            string dataStr = JsonConvert.SerializeObject(data);
            GameEntry.Setting.SetModuleData(ModuleType, data.Id, dataStr);
            // Unlike SaveData, this also rewrites the index, so a record added outside ParseData
            // is restored on the next load.
            UpdateModule();
        }

        public void Add(T data)
        {
            if (data == null)
            {
                return;
            }
            // A duplicate id is ignored and the existing record stays.
            if (m_data.ContainsKey(data.Id))
            {
                return;
            }
            m_data.Add(data.Id, data);
        }

        public T Get(int Id)
        {
            T ret = null;
            m_data.TryGetValue(Id, out ret);
            return ret;
        }

        public void Remove(int Id)
        {
            T classData = Get(Id);
            if (classData == null)
            {
                return;
            }
            // The record returns to the pool, so callers must not keep using a reference to it
            // afterwards.
            ReferencePool.Release(classData);
            m_data.Remove(Id);

            UpdateModule();
            GameEntry.Setting.RemoveModuleData(ModuleType, Id);
        }

        public List<T> GetAll()
        {
            // Returns a new list, so the caller can change the list without touching m_data; the
            // records themselves are shared.
            var dataList = new List<T>();
            foreach (var item in m_data)
            {
                dataList.Add(item.Value);
            }
            return dataList;
        }

        #region Tools

        public T ParseData(JObject jsonData)
        {
            // JObject.GetValue returns null for a missing "Id", so ToObject then throws; an "Id"
            // that does not convert to int also throws.
            int classId  = jsonData.GetValue("Id").ToObject<int>();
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

            SaveData(classData);
            UpdateModule();
            return classData;
        }

        private void UpdateModule()
        {
            List<int> ids = new List<int>();
            foreach (var item in m_data)
            {
                if (item.Value.IsUpdate)
                {
                    // Only records marked by DataBase.Update are written to the index.
                    ids.Add(item.Value.Id);
                }
            }

            string dataStr = JsonConvert.SerializeObject(ids);
            GameEntry.Setting.SetModule(ModuleType, dataStr);
        }

        #endregion
    }
}
