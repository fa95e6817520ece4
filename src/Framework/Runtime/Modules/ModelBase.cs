/*
 * Base for data models that tracks IsInit and IsLoadData and requests its data through events.
 * LoadData fires ModuleLoadData only for a real module that is not yet loaded. A loaded model, the
 * None type, and any module type numbered 21 or higher get ModuleLoadFinish at once instead.
 * InitData marks the model loaded, runs OnInitData and fires ModuleLoadFinish. UpdateData is
 * ignored until InitData has run, and Clear or DeInit make the model need loading again.
 */
using GameMain.Runtime;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Framework.Runtime.Modules
{
    public abstract class ModelBase
    {
        public abstract EModuleType ModuleType
        {
            get;
        }

        protected ModelBase()
        {
        }

        public bool IsInit { get; private set; }

        public bool IsLoadData { get; private set; }

        #region Init DeInit

        public void Init()
        {
            // A repeated Init does nothing; DeInit clears the flag so the model can initialize
            // again.
            if (IsInit)
            {
                return;
            }

            IsInit = true;
            // IsLoadData is reset so a model initialized again must load its data again.
            IsLoadData = false;

            OnInit();
        }

        public void DeInit()
        {
            IsInit = false;
            // Clear runs before OnDeInit, so subclasses still have their containers while
            // clearing.
            Clear();
            OnDeInit();
        }

        #endregion

        #region Load InitData Update

        public void LoadData(bool showLoading)
        {
            // None and types numbered 21 or higher never load; for example, a type whose value is
            // 21 gets ModuleLoadFinish straight away.
            if (ModuleType == EModuleType.None)
            {
                GameEntry.Event.Fire(this, BaseEvent.ModuleLoadFinish, ModuleType);
                return;
            }

            else if ((int)ModuleType >= 21)
            {
                GameEntry.Event.Fire(this, BaseEvent.ModuleLoadFinish, ModuleType);
                return;
            }

            if (IsLoadData)
            {
                GameEntry.Event.Fire(this, BaseEvent.ModuleLoadFinish, ModuleType);
                return;
            }

            // showLoading is passed through to whatever handles the load request.
            GameEntry.Event.Fire(this, BaseEvent.ModuleLoadData, ModuleType, showLoading);
        }

        public void ReloadData(bool showLoading)
        {
            if (ModuleType == EModuleType.None)
            {
                GameEntry.Event.Fire(this, BaseEvent.ModuleLoadFinish, ModuleType);
                return;
            }
            else if ((int)ModuleType >= 21)
            {
                GameEntry.Event.Fire(this, BaseEvent.ModuleLoadFinish, ModuleType);
                return;
            }

            // Unlike LoadData, there is no IsLoadData check, so an already loaded model requests
            // its data again.
            GameEntry.Event.Fire(this, BaseEvent.ModuleLoadData, ModuleType, showLoading);
        }

        public void InitData(string jsonStr)
        {
            // The flag is set before OnInitData, so UpdateData calls made from inside the hook are
            // not ignored.
            IsLoadData = true;

            OnInitData(jsonStr);
            GameEntry.Event.Fire(this, BaseEvent.ModuleLoadFinish, ModuleType);
        }

        public void UpdateData(string jsonStr)
        {
            if (!IsLoadData)
            {
                return;
            }

            OnUpdateData(jsonStr);
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public virtual void Clear()
        {
            IsLoadData = false;
        }

        #endregion

        /// <summary>
        /// 数据备份
        /// </summary>
        public virtual string GetBackup(EBackupType eType)
        {
            return string.Empty;
        }
        
        /// <summary>
        /// 从备份中恢复数据
        /// </summary>
        public virtual void RestoreFromBackup(string jsonStr)
        {
            
        }

        protected virtual void OnInit()
        {
        }

        protected virtual void OnDeInit()
        {
        }

        protected virtual void OnInitData(string jsonStr)
        {
        }

        protected virtual void OnUpdateData(string jsonStr)
        {
        }
    }
}
