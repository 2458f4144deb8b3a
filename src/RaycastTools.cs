using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// UI hit test for taps. A plain singleton, so it works without an object in the scene.
/// </summary>
public class RaycastTools : Singleton<RaycastTools>
{
    /// <summary>
    /// True when a UI object is under the pointer; false without an EventSystem. Raycasts at the
    /// pointer position, which works for touches too (IsPointerOverGameObject() only knows the mouse).
    /// </summary>
    public bool IsPointerOverUIObject()
    {
        EventSystem eventSystem = EventSystem.current;
        if (eventSystem == null)
        {
            return false;
        }
        PointerEventData eventData = new PointerEventData(eventSystem);
        eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        eventSystem.RaycastAll(eventData, results);
        return results.Count > 0;
    }
}
