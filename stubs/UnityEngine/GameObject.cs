// Stand-in for the Unity engine: GameObject, Component and Behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal RectTransform m_Transform;
        internal bool m_ActiveSelf = true;
        // In the world: ticked, messaged and found. Assets and clones under construction are not.
        internal bool m_InWorld;
        internal bool m_IsAsset;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inWorld)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, while a new GameObject in Unity has
            // a plain Transform.
            m_Transform = (RectTransform)Components.Create(this, typeof(RectTransform));
            m_Components.Add(m_Transform);
            if (inWorld)
            {
                m_InWorld = true;
                EngineLoop.RegisterGameObject(this);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any int is stored here, while Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return m_Tag; }
            // Any string is kept and null becomes Untagged, while Unity rejects a tag that is not
            // defined in the tag manager.
            set { m_Tag = value ?? "Untagged"; }
        }

        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform t = m_Transform;
                while (t != null)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                    t = t.m_Parent;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed)
            {
                return;
            }
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            bool after = activeInHierarchy;
            if (before != after && m_InWorld)
            {
                if (after)
                {
                    Lifecycle.Activate(this);
                }
                else
                {
                    Lifecycle.Deactivate(this);
                }
            }
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Components.Add(this, componentType, null);
        }

        public T GetComponent<T>()
        {
            return (T)(object)Components.Find(this, typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return Components.Find(this, type) as Component;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            Components.Collect(this, typeof(T), list);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)Components.FindInChildren(this, typeof(T), includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Components.CollectInChildren(this, typeof(T), includeInactive, list);
            return list.ToArray();
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Components.CollectInParent(this, typeof(T), includeInactive, list);
            return list.ToArray();
        }

        // ---- messages ----

        // ---- static finds ----

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in EngineLoop.LiveGameObjects())
            {
                if (go.m_Transform.m_Parent != null || !go.activeInHierarchy)
                {
                    continue;
                }
                if (go.name == parts[0])
                {
                    if (parts.Length == 1)
                    {
                        return go;
                    }
                    Transform t = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                }
            }
            if (parts.Length == 1)
            {
                foreach (GameObject go in EngineLoop.LiveGameObjects())
                {
                    if (go.name == name && go.activeInHierarchy)
                    {
                        return go;
                    }
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        [ThreadStatic]
        internal static GameObject s_PendingOwner;

        internal GameObject m_GameObject;

        public Component()
        {
            m_GameObject = s_PendingOwner;
            s_PendingOwner = null;
        }

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject != null ? m_GameObject.m_Transform : null; }
        }

        public override string name
        {
            get { return m_GameObject != null ? m_GameObject.name : base.name; }
            set
            {
                if (m_GameObject != null)
                {
                    m_GameObject.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        public bool CompareTag(string tag)
        {
            return m_GameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return m_GameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInParent<T>(includeInactive);
        }

        // Engine-side hooks for the stand-in's own components (called whatever the subclass declares).
        internal virtual void EngineAwake()
        {
        }

        internal virtual void EngineOnEnable()
        {
        }

        internal virtual void EngineOnDisable()
        {
        }

        internal virtual void EngineOnDestroy()
        {
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        internal bool m_Enabled = true;
        // OnEnable was delivered and OnDisable not yet.
        internal bool m_EnabledState;
        internal bool m_Awoken;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (m_GameObject != null && m_GameObject.m_InWorld && !m_Destroyed && m_GameObject.activeInHierarchy)
                {
                    if (value)
                    {
                        Lifecycle.EnableBehaviour(this);
                    }
                    else
                    {
                        Lifecycle.DisableBehaviour(this);
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject != null && !m_Destroyed && m_GameObject.activeInHierarchy; }
        }
    }
}
