// Stand-in for the Unity engine: UnityEngine.EventSystems (event data, raycast results, EventSystem).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviourStandIn : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public GameObject pointerEnter { get; set; }
    }

    public struct RaycastResult
    {
        GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
            set { m_GameObject = value; }
        }
    }

    [DisallowMultipleComponent]
    public class EventSystem : UIBehaviourStandIn
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        internal static void ResetState()
        {
            s_Systems.Clear();
        }

        // The most recently enabled event system.
        public static EventSystem current
        {
            get { return s_Systems.Count > 0 ? s_Systems[s_Systems.Count - 1] : null; }
            set
            {
                if (value != null)
                {
                    s_Systems.Remove(value);
                    s_Systems.Add(value);
                }
            }
        }

        // No pointer is ever over the UI here.
        public bool IsPointerOverGameObject()
        {
            return false;
        }

        /// <summary>
        /// The pointer id is ignored and the answer is always false, while Unity reports whether
        /// that pointer is over an event system object.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }

        internal override void EngineOnEnable()
        {
            s_Systems.Remove(this);
            s_Systems.Add(this);
        }

        internal override void EngineOnDisable()
        {
            s_Systems.Remove(this);
        }
    }

}
