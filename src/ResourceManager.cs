/*
 * Keeps the static registries of the loading system: resource infos by id, filled from a JSON
 * config through init, and named ResourceBag objects. It also runs a GameObject cache for loader
 * objects, whose idle members are parked under one mounter object. Init must run first, because
 * getBaseLoader, recycleLoader and QuietGameObject use the mounter, the cache and the destroy list
 * it creates. Objects that the cache refuses or releases are collected in a list for destruction
 * later, not destroyed at once.
 */
using System;
using System.IO.Compression;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using fastJSON;
using UnityEngine;

public class ResourceManager
{
    /// <summary>
    /// 已经名字缓存的资源
    /// </summary>
    private static Dictionary<string, ResourceInfo> resourceNameMap = new Dictionary<string, ResourceInfo>();
    //ResoureBag 是为了一组资源的载具是否加载完成 而封装的 判断工具
    //他是 LoaMangger 中 数组集合的一个对象记录 来存储  资源的配置信息
    private static Dictionary<string,ResourceBag> resBags = new Dictionary<string, ResourceBag>();

    //QuietFx 相关的参数
    private static Vector3 QuietFxLocalPos;
    private static Vector3 QuietFxScale;

    /// <summary>
    /// 用于挂接资源加载完成之后暂存的物体，避免资源加载完成时做GetComponent操作。这里命名为“PoolObjectMounter”，我们并不仅仅挂接特效。
    /// </summary>
    private static Transform PoolObjectMounter;

    /// <summary>
    /// 缓存池
    /// </summary>
    private static ObjectCachePool gameObjectPool;

    /// <summary>
    /// 释放缓存池中的资源回调句柄
    /// </summary>
    private static ObjectCachePool.CacheReleaser mGameObjectReleaser;

    /// <summary>
    /// 记录Destroy的游戏物体， 调用Destroy之后会出现我们想让它立刻消失的错觉， 需要等到下一帧才会被真正销毁
    /// 对不需要再继续重复利用的游戏物体， 我们将在每一帧的结尾处调用Destroy法方法去销毁它们
    /// </summary>
    private static List<GameObject> mObjectToDestroy;

    public static void  Init()
    {
        GameObject poolParent = new GameObject("LoaderInPoolMounter");
        // The mounter survives scene loads, so parked loader objects and loads still running under
        // it are kept across a scene change.
        GameObject.DontDestroyOnLoad(poolParent);
        Transform mounterTsf = poolParent.transform;
        mounterTsf.position = Vector3.zero;
        mounterTsf.localScale = Vector3.one;
        mounterTsf.rotation = Quaternion.identity;
        PoolObjectMounter = mounterTsf;

        QuietFxLocalPos.Set(0.0f, 0.0f, 0.0f);
        QuietFxScale.Set(1.0f, 1.0f, 1.0f);

        // 初始化GameObject缓存池
        {
            mGameObjectReleaser = new ObjectCachePool.CacheReleaser();
            // Objects the cache evicts reach ReleaseFxGameObject through this releaser and are
            // queued for destruction.
            mGameObjectReleaser.RegisterRelease(new ObjectCachePool.CacheReleaser.ReleaseCacheHandle(ReleaseFxGameObject));
            gameObjectPool = new ObjectCachePool(mGameObjectReleaser, 128, 256);
        }
        mObjectToDestroy = new List<GameObject>();
    }

    /// <summary>
    /// 将特效移动到默认的挂接点并且Disable
    /// 之所以不返回到FxParent上去是为了避免发生同名物体的问题
    /// </summary>
    public static void QuietGameObject(GameObject Go)
    {
        if (Go != null)
        {
            // Deactivating first stops the object running before it is moved. Resetting the local
            // transform gives a reused object the same position, rotation and scale each time.
            Go.SetActive(false);
            Go.transform.parent = PoolObjectMounter.transform;
            Go.transform.localPosition = QuietFxLocalPos;
            Go.transform.localRotation = Quaternion.identity;
            Go.transform.localScale = QuietFxScale;
        }
    }

    public static void AddObjectToCache(string key, GameObject obj)
    {
        if (!string.IsNullOrEmpty(key) && obj != null)
        {
            // An object the cache does not accept is queued for destruction instead of being left
            // in the scene.
            if (!gameObjectPool.AddCache(key, obj))
            {
                PushGameObjectToDestroy(obj);
            }
        }
    }

    /// <summary>
    /// Returned where LoaderManager expects a StreamLoader, so BaseLoader is assignable to
    /// StreamLoader.
    /// </summary>
    public static BaseLoader getBaseLoader()
    {
        // A hit reuses a parked loader. On a miss, a new object with a BaseLoader is created,
        // parked, added to the cache and fetched back through TryHitCache, so new and reused
        // objects reach the caller the same way.
        GameObject go = gameObjectPool.TryHitCache("wwwLoaer") as GameObject;
        if (go==null)
        {
            go = new GameObject("wwwLoaer");
            go.AddComponent<BaseLoader>();
            QuietGameObject(go);
            gameObjectPool.AddCache("wwwLoaer", go);
            go = gameObjectPool.TryHitCache("wwwLoaer") as GameObject;
        }
        
        // Parked objects are inactive, and Unity cannot start a coroutine on an inactive object,
        // so activation has to come before the loader runs.
        go.SetActive(true);


        return go.GetComponent<BaseLoader>();
    }

    public static void recycleLoader(GameObject go)
    {
        QuietGameObject(go);
        AddObjectToCache("wwwLoaer", go);
    }

    private static void ReleaseFxGameObject(object obj)
    {
        GameObject go = obj as GameObject;
        if (go != null)
        {
            PushGameObjectToDestroy(go);
        }
    }

    private static void PushGameObjectToDestroy(GameObject go)
    {
        // The Contains check keeps an object from being queued twice, so it is destroyed only
        // once.
        if (go != null && !mObjectToDestroy.Contains(go))
        {
            mObjectToDestroy.Add(go);
        }
    }

    private static GameObject PopGameObjectToDestroy()
    {
        GameObject retGo = null;
        if (mObjectToDestroy.Count > 0)
        {
            // Takes from the end of the list, so the most recently queued object comes out first.
            retGo = mObjectToDestroy[mObjectToDestroy.Count - 1];
            mObjectToDestroy.RemoveAt(mObjectToDestroy.Count - 1);
        }
        return retGo;
    }

    public static void addResourceBag(string bagName,ResourceBag bag)
    {
        // Dictionary.Add throws for a name that is already registered, so remove the old bag first
        // to replace it.
        resBags.Add(bagName, bag);
    }

    public static void RemoveResourceBag(string bagName)
    {
        ResourceBag bag = null;
        if (resBags.TryGetValue(bagName,out bag))
        {
            resBags.Remove(bagName);
        }
    }

    /**
	 *通过bag id获取资源的bag 
     * @param bag的id
     * @return 
     * 
	 */
    public static ResourceBag getResourceBag(string bagName)
    {
        if (resBags.ContainsKey(bagName))
        {
            return resBags[bagName];
        }
        // An unknown name gets a fresh bag that is not registered, so each lookup of that name
        // returns a different bag until addResourceBag is called.
        ResourceBag bag = new ResourceBag();
        return bag;
    }

    public static void addResource(ResourceInfo resInfo)
    {
        // The first info registered for an id is kept; later ones are logged and ignored.
        if (hasInfoByName(resInfo.id))
        {
            LogUtil.debug("该资源编号已经存在"+resInfo.id);
            return;
        }
        resourceNameMap.Add(resInfo.id, resInfo);
    }
    /**
	 * 移除一个资源
	 * @param id 资源的ID
	 *
	 */
    public static void removeResource(ResourceInfo resInfo)
    {
        resourceNameMap.Remove(resInfo.id);
    }

    /**
	 * 获取一个资源信息
	 * @param id 资源的Id
	 * @return 资源信息对象
	 * 
	 */
    public static ResourceInfo getInfoById(string id)
    {
        if (!resourceNameMap.ContainsKey(id))
        {
            return null;
        }
        return resourceNameMap[id];
    }

    public static T getInfoById<T>(string id) where T : ResourceInfo
    {
        if (!resourceNameMap.ContainsKey(id))
        {
            return null;
        }
        // Returns null both for an unknown id and for an info of a different type.
        return resourceNameMap[id] as T;
    }

    public static bool hasInfoByName(string id)
    {
        return resourceNameMap.ContainsKey(id);
    }
    /**
     * 初始化资源信息
     */
    public static void init(JSONInfo info)
    {
        // A null info or empty text leaves the registry unchanged.
        if (info == null || info.jsonText == null || info.jsonText == string.Empty)
        {
            return;
        }
        // The text must parse to a JSON array of objects, each with an integer type field.
        // FileType turns each object and its type into a ResourceInfo, which is then registered by
        // id.
        List<object> configArray = JSON.Parse(info.jsonText) as List<object>;
        Dictionary<string, object> item = null;
        ResourceInfo config = null;
        for (int i = 0; i < configArray.Count; i++)
        {
            item = JSONUtil.readDictionary(configArray, i);
            config= FileType.getInfoByType(JSONUtil.readInt(item, "type"), item);
            addResource(config);
        }
    }
}
