// Stand-in for UnityEngine.EventSystems: the pointer and drag handler interfaces the host calls, their event
// data, and an EventSystem that answers from Host.pointerOverUI instead of raycasting.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
        // The host passes null: no input module or selection is kept.
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        /// <summary>Screen position of the pointer.</summary>
        public Vector2 position { get; set; }

        /// <summary>Screen position where the press began.</summary>
        public Vector2 pressPosition { get; set; }

        /// <summary>Movement since the last event.</summary>
        public Vector2 delta { get; set; }

        public InputButton button { get; set; }

        public GameObject pointerPress { get; set; }

        public GameObject pointerEnter { get; set; }

        public int clickCount { get; set; }
    }

    /// <summary>What a raycast hit; only the object is kept.</summary>
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        /// <summary>True when the component is enabled and its GameObject active in the hierarchy.</summary>
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }
    }

    public class EventSystem : UIBehaviour
    {
        // Enabled systems in enabling order; the first is current.
        private static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();

        public static EventSystem current
        {
            get { return m_EventSystems.Count > 0 ? m_EventSystems[0] : null; }
            set
            {
                int index = m_EventSystems.IndexOf(value);
                if (index >= 0)
                {
                    m_EventSystems.RemoveAt(index);
                    m_EventSystems.Insert(0, value);
                }
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_EventSystems.Add(this);
        }

        protected override void OnDisable()
        {
            m_EventSystems.Remove(this);
            base.OnDisable();
        }

        /// <summary>True while the host has the pointer over a UI object.</summary>
        public bool IsPointerOverGameObject()
        {
            return Host.pointerOverUI != null;
        }

        /// <summary>Clears the list, then adds the UI object the host has the pointer over, if any.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            if (Host.pointerOverUI != null)
                raycastResults.Add(new RaycastResult { gameObject = Host.pointerOverUI });
        }
    }
}
