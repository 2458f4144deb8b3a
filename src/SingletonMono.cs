using UnityEngine;

/// <summary>
/// MonoBehaviour singleton: Instance is the last one that woke, null before that and after it is destroyed.
/// Each one owns a CS and a Lua subscribe system, registered with AdapterPublicSubscribeSystem under
/// its class name while it lives.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance { get; private set; }

    protected CSPublicSubscribeSystem cSPublicSubscribeSystem = new CSPublicSubscribeSystem();

    protected LuaPublicSubscribeSystem luaPublicSubscribeSystem = new LuaPublicSubscribeSystem();

    protected virtual void Awake()
    {
        Instance = this as T;
        AdapterPublicSubscribeSystem adapter = Singleton<AdapterPublicSubscribeSystem>.Instance;
        adapter.Add(GetType().Name, "CS", cSPublicSubscribeSystem);
        adapter.Add(GetType().Name, "Lua", luaPublicSubscribeSystem);
    }

    protected virtual void OnDestroy()
    {
        // Only this object's own entries: a newer one of the same class may have taken over.
        AdapterPublicSubscribeSystem adapter = Singleton<AdapterPublicSubscribeSystem>.Instance;
        if (adapter.Get(GetType().Name, "CS") == cSPublicSubscribeSystem)
        {
            adapter.Remove(GetType().Name, "CS");
        }
        if (adapter.Get(GetType().Name, "Lua") == luaPublicSubscribeSystem)
        {
            adapter.Remove(GetType().Name, "Lua");
        }
        // By reference: a destroyed object compares equal to null.
        if (ReferenceEquals(Instance, this))
        {
            Instance = null;
        }
    }
}
