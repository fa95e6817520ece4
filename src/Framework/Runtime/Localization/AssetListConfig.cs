/*
 * Loads a JSON text asset listing asset paths with their bundle paths, then answers which bundle
 * holds a given asset. Load starts the read through GameEntry.Resource. OnLoadFinish parses the
 * text, unloads the asset and then calls the stored callback, so GetBundlePath answers from the
 * list only after that callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Framework.Runtime.Localization.AssetList;

namespace Framework.Runtime.Localization
{
    public class AssetListConfig
    {
        private Dictionary<string, AssetData> assetMap = new Dictionary<string, AssetData>();
        private Action Callback;
        public AssetListConfig() { }

        public void Load(string assetPath, Action callback)
        {
            // Only one callback is stored; a second Load before the first finishes replaces it.
            Callback = callback;
            GameEntry.Resource.LoadAsset(assetPath, typeof(TextAsset), assetPath, OnLoadFinish);
        }

        public string GetBundlePath(string assetPath)
        {
            AssetData assetData = null;
            if (!assetMap.TryGetValue(assetPath,out assetData))
            {
                // For example, "ui/icon.png" gives "ui/icon". A path with no '.' is returned as it
                // is.
                int dotIndex = assetPath.LastIndexOf('.');
                return dotIndex < 0 ? assetPath : assetPath.Substring(0,dotIndex);
            }
            return assetData.BundlePath;
        }

        public void Clear()
        {
            foreach (var item in assetMap)
            {
                ReferencePool.Release(item.Value);
            }
            assetMap.Clear();
        }

        private void OnLoadFinish(object assetObj, object userData)
        {
            TextAsset asset = assetObj as TextAsset;
            string assetPath = userData as string;
            if (asset != null)
            {
                ParseText(asset.text);
            }
            // The text asset is unloaded and the callback called even when loading or parsing gave
            // nothing.
            GameEntry.Resource.UnloadAsset(assetPath);
            if (Callback!=null)
            {
                Callback();
            }
        }

        private void ParseText(string asset)
        {
            if (string.IsNullOrEmpty(asset))
            {
                return;
            }
            List<AssetData> list = Utility.JsonUtils.ToObject<List<AssetData>>(asset);
            if (list == null)
            {
                return;
            }
            // The map is rebuilt from the new list; two entries with the same AssetPath make Add
            // throw.
            assetMap.Clear();
            foreach (var data in list)
            {
                assetMap.Add(data.AssetPath, data);
            }
        }
    }
}
