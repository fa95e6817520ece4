/*
 * Get-or-add helpers that return an existing component of type T on the object or add a new one,
 * returning null when the receiver is null.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEngine
{
    public static class ExtendsUnity
    {
        public static T GetOrAddComponent<T>(this Component component) where T : Behaviour
        {
            // Unity's overloaded == also treats destroyed objects as null here.
            if (component == null)
                return null;
            T target = component.GetComponent<T>();
            if (target == null)
                target = component.gameObject.AddComponent<T>();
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
