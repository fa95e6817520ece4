// Stand-in for the Unity engine: Object, the base of every engine object (null semantics, Instantiate, Destroy).
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceId;

        int m_InstanceID;
        string m_Name;
        internal bool m_Destroyed;

        public Object()
        {
            m_InstanceID = Interlocked.Increment(ref s_NextInstanceId);
        }

        public virtual string name
        {
            get { return m_Name ?? string.Empty; }
            set { m_Name = value; }
        }

        // A destroyed object compares equal to null, as in Unity.
        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a);
            bool bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return m_Destroyed;
            }
            Object o = other as Object;
            return !ReferenceEquals(o, null) && this == o;
        }

        public override int GetHashCode()
        {
            return m_InstanceID;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // Copy of a plain (non-GameObject) object such as a Material: a new object with the same values.
        internal Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceID = Interlocked.Increment(ref s_NextInstanceId);
            copy.m_Destroyed = false;
            copy.m_Name = name + "(Clone)";
            copy.OnCloned(this);
            return copy;
        }

        internal virtual void OnCloned(Object source)
        {
        }

        // ---- Instantiate ----

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)InstantiateCore(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)InstantiateCore(original, parent, false, null, null);
        }

        static Object InstantiateCore(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (comp != null)
            {
                go = comp.gameObject;
            }
            if (go == null)
            {
                return original.CloneAsset();
            }
            Dictionary<Object, Object> map;
            GameObject clone = Serializer.CloneHierarchy(go, parent, worldSpace, position, rotation, out map);
            if (comp != null)
            {
                Object c;
                return map.TryGetValue(comp, out c) ? c : null;
            }
            return clone;
        }

        // ---- Destroy ----

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj))
            {
                return;
            }
            EngineLoop.DestroyNow(obj, allowDestroyingAssets);
        }

        /// <summary>
        /// Empty in this stub, unlike Unity, where the object is kept alive when a new scene is
        /// loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        // ---- Find ----

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<Object> found = EngineLoop.FindLive(typeof(T), false);
            T[] result = new T[found.Count];
            for (int i = 0; i < found.Count; i++)
            {
                result[i] = (T)found[i];
            }
            return result;
        }
    }
}
