using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEngine
{
    public static class ExtendsUnity
    {
        /// <summary>
        /// Returns null for a null component. Unity's == also treats a destroyed object as null
        /// here.
        /// </summary>
        public static T GetOrAddComponent<T>(this Component transform) where T : Behaviour
        {
            if (transform == null)
                return null;
            T target = transform.GetComponent<T>();
            if (target == null)
                target = transform.gameObject.AddComponent<T>();
            return target;
        }

        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Behaviour
        {
            if (gameObject == null)
                return null;
            T target = gameObject.GetComponent<T>();
            if (target == null)
                target = gameObject.AddComponent<T>();
            return target;
        }
    }
}
