// Stand-in for the Unity engine: component creation and lookup, and the messages sent by name (Awake, OnEnable...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Components
    {
        internal static Component Create(GameObject owner, Type type)
        {
            Component.s_PendingOwner = owner;
            try
            {
                Component c = (Component)Activator.CreateInstance(type, true);
                c.m_GameObject = owner;
                return c;
            }
            finally
            {
                Component.s_PendingOwner = null;
            }
        }

        // Adds a component honouring [RequireComponent] and [DisallowMultipleComponent]. When the object
        // is in the world each added component gets its Awake/OnEnable right away, required ones first.
        internal static Component Add(GameObject go, Type type, List<Component> autoAdded)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent: '" + (type != null ? type.FullName : "null") + "' is not a component type that can be added");
                return null;
            }
            if (go.m_Destroyed)
            {
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return go.m_Transform;
            }
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && Find(go, type) != null)
            {
                Debug.LogWarning("AddComponent: " + type.Name + " is already on " + go.name + " and allows only one");
                return null;
            }
            foreach (RequireComponent rc in (RequireComponent[])type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first required type is read, while Unity's RequireComponent also adds
                // its second and third types when they are set.
                Type req = rc.m_Type0;
                if (req == null || Find(go, req) != null || req.IsAbstract || !typeof(Component).IsAssignableFrom(req))
                {
                    continue;
                }
                Component r = Add(go, req, autoAdded);
                if (r != null && autoAdded != null)
                {
                    autoAdded.Add(r);
                }
            }
            Component c = Create(go, type);
            go.m_Components.Add(c);
            if (go.m_InWorld)
            {
                Lifecycle.ComponentAdded(c);
            }
            return c;
        }

        internal static object Find(GameObject go, Type type)
        {
            List<Component> list = go.m_Components;
            for (int i = 0; i < list.Count; i++)
            {
                Component c = list[i];
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        internal static void Collect<T>(GameObject go, Type type, List<T> results)
        {
            List<Component> list = go.m_Components;
            for (int i = 0; i < list.Count; i++)
            {
                Component c = list[i];
                if (!c.m_Destroyed && type.IsInstanceOfType(c))
                {
                    results.Add((T)(object)c);
                }
            }
        }

        internal static object FindInChildren(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return null;
            }
            return FindInChildrenRec(go, type, includeInactive);
        }

        static object FindInChildrenRec(GameObject go, Type type, bool includeInactive)
        {
            object found = Find(go, type);
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                GameObject cg = child.m_GameObject;
                if (!includeInactive && !cg.m_ActiveSelf)
                {
                    continue;
                }
                found = FindInChildrenRec(cg, type, includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal static void CollectInChildren<T>(GameObject go, Type type, bool includeInactive, List<T> results)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            CollectInChildrenRec(go, type, includeInactive, results);
        }

        static void CollectInChildrenRec<T>(GameObject go, Type type, bool includeInactive, List<T> results)
        {
            Collect(go, type, results);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                GameObject cg = child.m_GameObject;
                if (!includeInactive && !cg.m_ActiveSelf)
                {
                    continue;
                }
                CollectInChildrenRec(cg, type, includeInactive, results);
            }
        }

        internal static void CollectInParent<T>(GameObject go, Type type, bool includeInactive, List<T> results)
        {
            for (Transform t = go.m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy)
                {
                    continue;
                }
                Collect(t.m_GameObject, type, results);
            }
        }

        // Pre-order list of the objects in a subtree whose own active flags are all set (root included).
        internal static List<GameObject> ActiveSubtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            AddActive(root, list);
            return list;
        }

        static void AddActive(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                if (child.m_GameObject.m_ActiveSelf)
                {
                    AddActive(child.m_GameObject, list);
                }
            }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            AddAll(root, list);
            return list;
        }

        static void AddAll(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                AddAll(child.m_GameObject, list);
            }
        }
    }

    internal static class Lifecycle
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        // The message method of that name (most derived first, private or public), or null.
        internal static MethodInfo FindMessage(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            MethodInfo found;
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue(key, out found))
                {
                    return found;
                }
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == paramCount)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            lock (s_Methods)
            {
                s_Methods[key] = found;
            }
            return found;
        }

        // Calls a message by name; an exception is logged as Unity does and the loop goes on.
        internal static void Send(Object target, string name)
        {
            MethodInfo m = FindMessage(target.GetType(), name, 0);
            if (m != null)
            {
                Call(target, m, null);
            }
        }

        internal static void Send(Object target, string name, object arg)
        {
            MethodInfo m = FindMessage(target.GetType(), name, 1);
            if (m != null)
            {
                Call(target, m, new[] { arg });
                return;
            }
            m = FindMessage(target.GetType(), name, 0);
            if (m != null)
            {
                Call(target, m, null);
            }
        }

        internal static void Call(Object target, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(target, args);
                // Start (and other messages) may be coroutines.
                IEnumerator routine = result as IEnumerator;
                MonoBehaviour mb = target as MonoBehaviour;
                if (routine != null && mb != null)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null)
            {
                if (c.m_GameObject.activeInHierarchy)
                {
                    c.EngineOnEnable();
                }
                return;
            }
            if (c.m_GameObject.activeInHierarchy)
            {
                AwakeAndEnable(b);
            }
        }

        internal static void AwakeAndEnable(Behaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                MonoBehaviour mb = b as MonoBehaviour;
                if (mb != null)
                {
                    EngineLoop.RegisterBehaviour(mb);
                }
                b.EngineAwake();
                if (mb != null)
                {
                    Send(mb, "Awake");
                }
            }
            if (b.m_Destroyed || !b.m_GameObject.activeInHierarchy)
            {
                return;
            }
            if (b.m_Enabled && !b.m_EnabledState)
            {
                EnableBehaviour(b);
            }
        }

        internal static void EnableBehaviour(Behaviour b)
        {
            if (!b.m_Awoken)
            {
                AwakeAndEnable(b);
                return;
            }
            if (b.m_EnabledState || b.m_Destroyed)
            {
                return;
            }
            b.m_EnabledState = true;
            b.EngineOnEnable();
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null)
            {
                Send(mb, "OnEnable");
                if (!mb.m_Started && !mb.m_StartQueued && mb.m_EnabledState)
                {
                    EngineLoop.QueueStart(mb);
                }
            }
        }

        internal static void DisableBehaviour(Behaviour b)
        {
            if (!b.m_EnabledState)
            {
                return;
            }
            b.m_EnabledState = false;
            b.EngineOnDisable();
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null)
            {
                Send(mb, "OnDisable");
            }
        }

        // The object became active in the hierarchy: Awake (first time) and OnEnable for each behaviour.
        internal static void Activate(GameObject root)
        {
            foreach (GameObject go in Components.ActiveSubtree(root))
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c.m_Destroyed || !go.activeInHierarchy || !go.m_InWorld)
                    {
                        continue;
                    }
                    Behaviour b = c as Behaviour;
                    if (b != null)
                    {
                        AwakeAndEnable(b);
                    }
                    else if (!(c is Transform))
                    {
                        c.EngineOnEnable();
                    }
                }
            }
        }

        // The object went inactive in the hierarchy: OnDisable for each enabled behaviour, coroutines stop.
        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject go in Components.ActiveSubtree(root))
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c.m_Destroyed || c is Transform)
                    {
                        continue;
                    }
                    Behaviour b = c as Behaviour;
                    if (b == null)
                    {
                        c.EngineOnDisable();
                        continue;
                    }
                    DisableBehaviour(b);
                    MonoBehaviour mb = b as MonoBehaviour;
                    if (mb != null)
                    {
                        mb.StopAllCoroutines();
                    }
                }
            }
        }
    }
}
