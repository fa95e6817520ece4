/*
 * Game module that owns one model instance per type, created by reflection from type names at
 * Initialize. Models are found by CLR type through GetModel<T>, or by EModuleType through a linear
 * scan, and both lookups call Init on first use. The load, reload, init and update methods pass
 * the call to the matching model and log an error when no model has that type. Backup gathers each
 * model's backup string into a map keyed by module number, encrypts it and stores it under one
 * setting. Restore reads that setting once and hands each string back to its model.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GameMain.Runtime;
using Utility;

namespace Framework.Runtime.Modules
{
    /// <summary>
    /// 数据控制器模块.
    /// </summary>
    public sealed class ModelManager : GameModule
    {
        private Dictionary<Type, ModelBase> modelMap = new Dictionary<Type, ModelBase>();

        public ModelManager()
        {
        }

        public void Initialize(string[] modelNames)
        {
            if (modelNames == null)
            {
                return;
            }

            foreach (var modelName in modelNames)
            {
                // Type.GetType needs an assembly-qualified name unless the type is in the calling
                // assembly or the core library; names that do not resolve are skipped silently.
                Type type = Type.GetType(modelName);
                if (type == null)
                {
                    continue;
                }
                
                CreateModel(type);
            }
        }

        public override void Shutdown()
        {
            base.Shutdown();
            // The models are dropped without DeInit, which would clear their saved records: the
            // save must outlive the session.
            modelMap.Clear();
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        public T GetModel<T>() where T : ModelBase
        {
            Type type = typeof(T);
            ModelBase model = null;
            if (!modelMap.TryGetValue(type, out model))
            {
                return null;
            }

            if (model != null && !model.IsInit)
            {
                // Init is deferred until the first lookup, so a model registered at Initialize
                // runs OnInit only when first requested.
                model.Init();
            }
            
            return model as T;
        }
        
        /// <summary>
        /// 加载数据
        /// </summary>
        public void LoadModelData(EModuleType moduleType, bool showLoading ) 
        {
            ModelBase model = GetModel(moduleType);
            if (model == null)
            {
                GameEntry.Logger.Error("{0} module no exist!" ,moduleType.ToString());
                return;
            }
            model.LoadData(showLoading);
        }
        
        /// <summary>
        /// 重新加载数据
        /// </summary>
        public void ReloadModelData(EModuleType moduleType, bool showLoading)
        {
            ModelBase model = GetModel(moduleType);
            if (model == null)
            {
                GameEntry.Logger.Error("{0} module no exist!", moduleType.ToString());
                return;
            }
            model.ReloadData(showLoading);
        }
        
        public void InitModelData(EModuleType moduleType , string jsonStr = null)
        {
            ModelBase model = GetModel(moduleType);
            if (model == null)
            {
                GameEntry.Logger.Error("{0} module no exist!" , moduleType.ToString());
                return;
            }
            // jsonStr defaults to null; the list-based models ignore it and read from settings.
            model.InitData(jsonStr);
        }

        public void UpdateModelData(EModuleType moduleType, string jsonStr)
        {
            ModelBase model = GetModel(moduleType);
            if (model == null)
            {
                GameEntry.Logger.Error("{0} module no exist!", moduleType.ToString());
                return;
            }
            // The model ignores this until InitData has run for it.
            model.UpdateData(jsonStr);
        }
        
        /// <summary>
        /// 清除数据
        /// </summary>
        public void Clear()
        {
            foreach (var model in modelMap)
            {
                // DeInit runs each model's Clear, which in the list-based models also deletes
                // stored records. The models stay registered and initialize again on their next
                // lookup.
                model.Value.DeInit();
            }
        }

        #region 内部实现.

        private ModelBase CreateModel(Type type)
        {
            // Needs a public parameterless constructor. A type that does not derive from ModelBase
            // yields null and is not registered.
            var model = Activator.CreateInstance(type) as ModelBase;
            if (model != null)
            {
                // Dictionary.Add throws if the same type name appears twice in the list.
                modelMap.Add(type, model);
            }
            return model;
        }
        
        /// <summary>
        /// 通过类型获取数据类.
        /// </summary>
        private ModelBase GetModel(EModuleType moduleType)
        {
            ModelBase ret = null;
            // The first model found with the given ModuleType wins if two share one.
            foreach (var model in modelMap)
            {
                if (model.Value.ModuleType == moduleType)
                {
                    ret = model.Value;
                    break;
                }
            }
            if (ret != null && !ret.IsInit)
            {
                ret.Init();
            }

            return ret;
        }

        #endregion

        //数据备份
        public void Backup(EBackupType eType)
        {
            Dictionary<string, string> backupMap = new();
            foreach (var kvp in modelMap)
            {
                int moduleType = (int)kvp.Value.ModuleType;
                var dataStr = kvp.Value.GetBackup(eType);
                // Models that return an empty string, as the default GetBackup does, are left out
                // of the backup.
                if (string.IsNullOrEmpty(dataStr))
                {
                    continue;
                }
                // The key is the module number as text, for example "3" for a type whose value is
                // 3; Restore parses it back.
                backupMap.Add(moduleType.ToString(), dataStr);
            }

            string backupData = JsonUtils.ToJson(backupMap);
            byte[] bytes = Encoding.UTF8.GetBytes(backupData);
            // The UTF-8 JSON is encrypted, and the resulting bytes are JSON-encoded so they fit in
            // a string setting.
            var encry =	FileAPI.Encrypt(bytes);
            var result = JsonUtils.ToJson(encry);
            // Each call overwrites the previous backup.
            GameEntry.Setting.SetString("Backup",result);
        }

        //存档
        public void Restore()
        {
            string backup = GameEntry.Setting.GetString("Backup", string.Empty);
            if (string.IsNullOrEmpty(backup))
            {
                return;
            }
            // The setting is cleared before decoding, so a backup is restored at most once, even
            // if a later step throws.
            GameEntry.Setting.SetString("Backup", string.Empty);
            var encrypted = JsonUtils.ToObject<byte[]>(backup);
            var decrypt = FileAPI.Decrypt(encrypted);
            string json = Encoding.UTF8.GetString(decrypt);
          
            Dictionary<string, string> data = JsonUtils.ToObject<Dictionary<string, string>>(json);

            foreach (var kvp in data)
            {
                // Keys are numeric module types written by Backup. A key with no registered model
                // gives null here and is skipped.
                var eMudle = (EModuleType)kvp.Key.ToUInt32();
                ModelBase model = GetModel(eMudle);
                if (model == null)
                {
                    continue;
                }
                // GetModel has already initialized the model, so it can take the restored data
                // immediately.
                model.RestoreFromBackup(kvp.Value);
            }
        }
    }
}
