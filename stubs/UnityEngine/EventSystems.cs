// Stand-in for the Unity engine: UnityEngine.EventSystems (event data, handler interfaces, EventSystem).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviourStandIn : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }

        public bool IsDestroyed()
        {
            return m_Destroyed;
        }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IInitializePotentialDragHandler : IEventSystemHandler
    {
        void OnInitializePotentialDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public interface IMoveHandler : IEventSystemHandler
    {
        void OnMove(AxisEventData eventData);
    }

    public abstract class AbstractEventData
    {
    }

    public class BaseEventData : AbstractEventData
    {
    }

    public class AxisEventData : BaseEventData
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

    public abstract class BaseRaycaster : UIBehaviourStandIn
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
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
