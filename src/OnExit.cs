/*
 * Gives the attached object press feedback: pressing shrinks it to 0.75 scale over 0.1 seconds,
 * and the pointer leaving tweens it back to full size.
 */
using UnityEngine;
using DG.Tweening;

public class OnExit : MonoBehaviour 
{
    GameObject Obj;
    // Use this for initialization
    void Start () {
        
        EventTriggerListener.Get(this.gameObject).SetEventHandle(EnumTouchEventType.OnDown, new OnTouchEventHandle(ItemDown));
        EventTriggerListener.Get(this.gameObject).SetEventHandle(EnumTouchEventType.OnExit, new OnTouchEventHandle(ItemExit));

    }

    private void ItemExit(GameObject _listener, object _args, params object[] _params)
    {
        _listener.transform.DOScale(Vector3.one, 0.1f);
    }
    private void ItemDown(GameObject _listener, object _args, params object[] _params)
    {
       _listener.transform.DOScale(new Vector3(0.75f, 0.75f, 0.75f), 0.1f);
    }
    private void OnEnable()
    {
        // Restoring scale on enable means an object disabled while still shrunk reappears at full
        // size.
        this.gameObject.transform.DOScale(Vector3.one, 0.01f);
    }

    private void OnDisable()
    {
    }
}
