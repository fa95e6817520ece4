/*
 * Keeps one GameObject per status value, so that only the object for the current status is shown.
 * The first status added becomes current, but Add changes no object's active state. Init activates
 * only the matching object and deactivates the rest. SetStatus then swaps the active object and
 * ignores a status that is unknown or unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework.Runtime;
using Utility;

namespace GameMain.Runtime.UI
{
    public class StatusItemGroup<T> : IReference where T : struct
    {
        private T curStatus;
        private bool bSetCur;
        private Dictionary<T, GameObject> dic_all = new Dictionary<T, GameObject>();

        public void Add(T status, GameObject gameObject)
        {
            if (dic_all.ContainsKey(status))
            {
                return;
            }

            if (!bSetCur)
            {
                bSetCur = true;
                curStatus = status;
            }

            dic_all.Add(status, gameObject);
        }

        public void Init(T status)
        {
            curStatus = status;

            foreach (var kv in dic_all)
            {
                var bActive = kv.Key.Equals(status);
                UnityAPI.SetActive(kv.Value, bActive);
            }
        }

        public void SetStatus(T status)
        {
            if (!dic_all.ContainsKey(status))
            {
                return;
            }

            if (curStatus.Equals(status))
            {
                return;
            }

            if (dic_all.ContainsKey(curStatus))
            {
                UnityAPI.SetActive(dic_all[curStatus], false);
            }

            curStatus = status;
            UnityAPI.SetActive(dic_all[curStatus], true);
        }

        public void Clear()
        {
            // curStatus is kept, but resetting bSetCur lets the next Add choose a new current
            // status.
            dic_all.Clear();
            bSetCur = false;
        }
    }
}
