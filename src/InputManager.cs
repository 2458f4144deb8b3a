/*
 * Polls the mouse once per frame in a coroutine that starts in Awake and stops on destroy. A left
 * press that is not over UI is published as a jump message, but only while control is enabled. A
 * left release is published to the Lua side regardless.
 */
using System.Collections;
using UnityEngine;

public class InputManager : SingletonMono<InputManager>
{
    private Coroutine coroutine;

    public LuaPublicSubscribeSystem LuaPublicSubscribeSystem
    {
        get { return luaPublicSubscribeSystem; }
    }

    private bool canControll;

    protected override void Awake()
    {
        base.Awake();
        coroutine = StartCoroutine(ListenerInput());
    }

    protected override void OnDestroy()
    {
        StopCoroutine(coroutine);
        base.OnDestroy();
    }

    private IEnumerator ListenerInput()
    {
        while (true)
        {
            yield return null;

            if (Input.GetMouseButtonDown(0))
            {
                if (!RaycastTools.Instance.IsPointerOverUIObject())
                {
                    if (canControll)
                    {
                        cSPublicSubscribeSystem.Publish("FishJumpGetMouseButtonDown0");
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                // Because of the else, a press and a release in the same frame report only the
                // press.
                luaPublicSubscribeSystem.Publish("SystemSetUIGetMouseButtonDown0");
            }
        }
    }

    public void canControllGame()
    {
        canControll = true;
    }

    public void UnCanControllGame()
    {
        canControll = false;
    }
}
