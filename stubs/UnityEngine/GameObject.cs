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
        internal bool m_PendingDestroy;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            if (components != null)
            {
                foreach (Type t in components)
                {
                    AddComponent(t);
                }
            }
        }

        internal GameObject(string name, bool inWorld)
        {
            this.name = name;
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

        public int layer { get; set; }

        public string tag
        {
            get { return m_Tag; }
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

        public bool isStatic { get; set; }

        public SceneManagement.Scene scene
        {
            get { return SceneManagement.SceneManager.GetActiveScene(); }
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

        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
            {
                if (c.GetType().Name == type || c.GetType().FullName == type)
                {
                    return c;
                }
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            Components.Collect(this, typeof(T), list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            Components.Collect(this, typeof(T), results);
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            Components.Collect(this, type, list);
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

        public Component GetComponentInChildren(Type type)
        {
            return Components.FindInChildren(this, type, false) as Component;
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return Components.FindInChildren(this, type, includeInactive) as Component;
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

        public void GetComponentsInChildren<T>(List<T> results)
        {
            GetComponentsInChildren(false, results);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            Components.CollectInChildren(this, typeof(T), includeInactive, results);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> list = new List<Component>();
            Components.CollectInChildren(this, type, includeInactive, list);
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return (T)(object)Components.FindInParent(this, typeof(T), includeInactive);
        }

        public Component GetComponentInParent(Type type)
        {
            return Components.FindInParent(this, type, false) as Component;
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Components.CollectInParent(this, typeof(T), includeInactive, list);
            return list.ToArray();
        }

        // ---- messages ----

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Lifecycle.SendToObject(this, methodName, value, options);
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (Transform t in m_Transform.GetComponentsInChildren<Transform>(false))
            {
                Lifecycle.SendToObject(t.gameObject, methodName, parameter, SendMessageOptions.DontRequireReceiver);
            }
        }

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

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in EngineLoop.LiveGameObjects())
            {
                if (go.m_Tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in EngineLoop.LiveGameObjects())
            {
                if (go.m_Tag == tag && go.activeInHierarchy)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            return go;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public enum PrimitiveType
    {
        Sphere = 0,
        Capsule = 1,
        Cylinder = 2,
        Cube = 3,
        Plane = 4,
        Quad = 5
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

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_GameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return m_GameObject.GetComponent(type);
        }

        public bool TryGetComponent<T>(out T component)
        {
            return m_GameObject.TryGetComponent(out component);
        }

        public T[] GetComponents<T>()
        {
            return m_GameObject.GetComponents<T>();
        }

        public void GetComponents<T>(List<T> results)
        {
            m_GameObject.GetComponents(results);
        }

        public Component[] GetComponents(Type type)
        {
            return m_GameObject.GetComponents(type);
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return m_GameObject.GetComponentInChildren(type);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return m_GameObject.GetComponentInChildren(type, includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            m_GameObject.GetComponentsInChildren(false, results);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            m_GameObject.GetComponentsInChildren(includeInactive, results);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren(type, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_GameObject.GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentInParent<T>(includeInactive);
        }

        public Component GetComponentInParent(Type type)
        {
            return m_GameObject.GetComponentInParent(type);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInParent<T>(includeInactive);
        }

        public void SendMessage(string methodName)
        {
            m_GameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            m_GameObject.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            m_GameObject.SendMessage(methodName, value, options);
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            m_GameObject.BroadcastMessage(methodName, parameter, options);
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
