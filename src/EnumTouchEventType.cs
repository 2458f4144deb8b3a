using UnityEngine;

/// <summary>Pointer events EventTriggerListener passes on.</summary>
public enum EnumTouchEventType
{
    OnClick,
    OnDown,
    OnExit
}

/// <summary>
/// Pointer handler: the listener's GameObject, the PointerEventData, and the args given to SetEventHandle.
/// </summary>
public delegate void OnTouchEventHandle(GameObject _listener, object _args, params object[] _params);
