/*
 * Base for one pooled record keyed by an Id of type T and filled from a JObject. Update runs
 * UpdateData and then InitTableData, and marks IsUpdate even when jsonData is null. Clear unsets
 * IsUpdate and runs ClearData. Models use IsUpdate to decide which ids go into their stored index.
 */
using Newtonsoft.Json.Linq;

namespace Framework.Runtime.Modules
{
    [System.Serializable]
    public abstract class DataBase<T> : IReference
    {
        public DataBase()
        {
            m_IsUpdate = false;
        }

        public T Id { get; protected set; }

        public void Update(JObject jsonData)
        {
            if (jsonData != null)
            {
                UpdateData(jsonData);
                InitTableData();
            }

            // IsUpdate becomes true even for null data, so the record still counts as stored.
            m_IsUpdate = true;
        }

        public void Clear()
        {
            m_IsUpdate = false;
            ClearData();
        }

        public void SetId(T id)
        {
            // Clear does not reset Id, so a pooled record keeps its old Id until it is set again.
            Id = id;
        }

        private bool m_IsUpdate;

        public bool IsUpdate => m_IsUpdate;

        protected  virtual void UpdateData(JObject jsonData) { }

        protected  virtual void InitTableData() { }

        protected  virtual void ClearData() { }
    }
}
