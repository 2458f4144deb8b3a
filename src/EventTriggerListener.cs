using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Passes pointer click, down and exit on a UI object to the handlers set for that event type.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerExitHandler
{
    private class Handle
    {
        public OnTouchEventHandle handler;
        public object[] args;
    }

    private Dictionary<EnumTouchEventType, List<Handle>> handles = new Dictionary<EnumTouchEventType, List<Handle>>();

    /// <summary>The object's listener, added when it has none.</summary>
    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    /// <summary>Adds a handler for the event type; args are handed back to it on every call.</summary>
    public void SetEventHandle(EnumTouchEventType type, OnTouchEventHandle handler, params object[] args)
    {
        List<Handle> list;
        if (!handles.TryGetValue(type, out list))
        {
            list = new List<Handle>();
            handles.Add(type, list);
        }
        list.Add(new Handle { handler = handler, args = args });
    }

    /// <summary>Removes every handler of the event type.</summary>
    public void RemoveEventHandle(EnumTouchEventType type)
    {
        handles.Remove(type);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Call(EnumTouchEventType.OnClick, eventData);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Call(EnumTouchEventType.OnDown, eventData);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Call(EnumTouchEventType.OnExit, eventData);
    }

    private void Call(EnumTouchEventType type, PointerEventData eventData)
    {
        List<Handle> list;
        if (handles.TryGetValue(type, out list))
        {
            // A copy: a handler may hide this object, which removes the handlers.
            foreach (Handle handle in list.ToArray())
            {
                handle.handler(gameObject, eventData, handle.args);
            }
        }
    }
}
