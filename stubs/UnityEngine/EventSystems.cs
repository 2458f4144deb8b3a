// Stand-in for UnityEngine.EventSystems: the pointer and drag handler interfaces the host calls, their event
// data, and an EventSystem that answers from Host.pointerOverUI instead of raycasting.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
        // No input module or selection is kept, so the event system is not needed.
        public PointerEventData(EventSystem eventSystem)
        {
        }

        /// <summary>Screen position of the pointer.</summary>
        public Vector2 position { get; set; }

        /// <summary>Screen position where the press began.</summary>
        public Vector2 pressPosition { get; set; }

        /// <summary>Movement since the last event.</summary>
        public Vector2 delta { get; set; }

        public GameObject pointerPress { get; set; }

        public GameObject pointerEnter { get; set; }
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

        /// <summary>Clears the list, then adds the UI object the host has the pointer over, if any.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            if (Host.pointerOverUI != null)
                raycastResults.Add(new RaycastResult { gameObject = Host.pointerOverUI });
        }
    }
}
