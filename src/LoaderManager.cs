/*
 * Queues resource loads and runs at most maxQueue of them at once, each on a pooled loader object
 * from ResourceManager. A request comes in through load or loadInfo. These record completion and
 * error callbacks under the resource id, then either start a loader straight away or put the info
 * in one of two waiting lists. When a loader finishes or fails, its handler copies the result into
 * the info, fires and clears the callbacks for that id, returns the loader to the pool, and starts
 * the next waiting item, taking from the high-priority list first.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using fastJSON;
using UnityEngine;
using Debug = UnityEngine.Debug;
using UnityEngine.SceneManagement;

public class LoaderManager
{
    public static int count= 0;
    /// <summary>
    /// Built during static initialisation, while _instance is still null, so the constructor
    /// accepts it. Any later new LoaderManager() finds _instance already set and throws, so
    /// instance() always returns this one shared manager.
    /// </summary>
    private static LoaderManager _instance = new LoaderManager();
    /// <summary>
    /// Number of loaders now running. It is raised in loadResource, lowered in both finish
    /// handlers, and compared with maxQueue to decide whether a request has to wait.
    /// </summary>
    private int _currentCount = 0;
    private Caller _completeCaller;
    private Caller _progressCaller;
    private Caller _errorCaller;
    /// <summary>
    /// Waiting lists. _highQueue is emptied completely before anything is taken from _queueArray.
    /// </summary>
    private LinkedList<ResourceInfo> _queueArray;
    private LinkedList<ResourceInfo> _highQueue;
    public LinkedList<StreamLoader> loaders;
    public int maxQueue = 10;
    /// <summary>
    /// Prefix that StreamLoader joins to each resource path to build its URL.
    /// </summary>
    public static string baseAssetURL;

    public LoaderManager()
    {
        if (_instance != null)
        {
            throw new System.Exception("LoaderManager 单例  ");
        }
        _queueArray = new LinkedList<ResourceInfo>();
        _highQueue = new LinkedList<ResourceInfo>();
        loaders = new LinkedList<StreamLoader>();
        _completeCaller = new Caller();
        _progressCaller = new Caller();
        _errorCaller = new Caller();
    }

    public static LoaderManager instance()
    {
        return _instance;
    }

    public void checkDownLoad()
    {
    }

    public ResourceInfo load(string resId, Action<ResourceInfo> complete, Action<ResourceInfo> error, int loadLevel)
    {
        ResourceInfo info = ResourceManager.getInfoById(resId);
        // An id that ResourceManager does not know is logged and returns null, and no callback
        // ever fires.
        if (info == null)
        {
            LogUtil.error("没有找到" + resId + "文件");
            return null;
        }
        loadInfo(info, complete, error, loadLevel);
        return info;
    }
    public ResourceInfo load(string resId, Action<ResourceInfo> complete, int loadLevel)
    {
        return load(resId, complete, null, loadLevel);
    }
    /**
     * 加载一个ResourceConfigInfo. 存储在ResourceManager中.
     * @param info
     * @param complete
     * @param error
     * @param loadLevel 0 快速加载, 1 即时加载  2 插队加载, 3 顺序加载, 大于3 尾部加载
     * 
     * 如果LoaderManager中已经有这个Info,它将添加回调, 等待加载完成.
     *
     */
    public void loadInfo(ResourceInfo info, Action<ResourceInfo> complete, Action<ResourceInfo> error = null, int loadLevel = 1)
    {
        // An info that is already loaded runs complete synchronously, before this method returns,
        // and gains a reference. The error callback is not kept.
        if (info.isLoaded)
        {
            complete(info);
            info.addReference();
        }else if(info.isLoading)
        {
            _completeCaller.addCall(info.id, complete);
            _errorCaller.addCall(info.id, error);
        }else
        {
            _completeCaller.addCall(info.id, complete);
            _errorCaller.addCall(info.id, error);
            // A lazy info keeps its callbacks registered but starts no load here. They fire only
            // when some other request loads it.
            if (!info.isLasyLoader())
            {
                addLoader(info, loadLevel);
            }
        }
    }
    /**
     * 再加载器中加载当前资源
     * @param info
     * @param loadLevel
     * 
     */
    public void addLoader(ResourceInfo info, int loadLevel)
    {
        if (info.isLoading)
        {
            return;
        }
        // loadResource returns false only when maxQueue loaders are already running. The info is
        // then queued and marked as loading, so repeated requests only add callbacks.
        if (! loadResource(info))
        {
            addQueue(info, loadLevel);
            info.isLoading = true;
        }
    }

    /**
     * 加载资源
     * @param info
     * @return
     * 
     */
    private bool loadResource(ResourceInfo info)
    {
        if (_currentCount < maxQueue)
        {
            StreamLoader loader = ResourceManager.getBaseLoader();
            if (loader != null)
            {
                // Handlers are attached for each load and detached in both finish handlers,
                // because the same pooled object is handed out again later.
                loader.OnLoadCompleteHandler += onCompleteHandler;
                loader.OnIOErrorHandlerr += onIOErrorHandler;
                loader.load(info.path, info);
                loaders.AddLast(loader);
                _currentCount++;
                info.isLoading = true;
            }
            else
            {
                // Thrown before the count is raised or the info is marked, so neither changes.
                throw new Exception("未知文件类型" + info.type);
            }
            return true;
        }
        return false;
    }

    public void addQueue(ResourceInfo info,int loadLevel)
    {
        // Example: with _highQueue holding [A] and _queueArray holding [B], level 0 for C gives
        // [C, A] and level 1 gives [A, C]. Level 2 puts C before B, and level 3 or more puts it
        // after B.
        if (loadLevel >= 3)
        {
            _queueArray.AddLast(info);
        }else if (loadLevel == 0)
        {
            _highQueue.AddFirst(info);
        }else if (loadLevel == 1)
        {
            _highQueue.AddLast(info);
        }
        else if (loadLevel == 2)
        {
            _queueArray.AddFirst(info);
        }
    }

    /**
     * 加载下一个资源
     * 
     */

    private void loadNext()
    {
        // Runs once per finished loader, which frees one slot, so one waiting item is started per
        // call. If loadResource still refuses, the item stays at the front.
        if(_highQueue.Count > 0)
        {
            if (loadResource(_highQueue.First.Value))
            {
                _highQueue.RemoveFirst();
            }
        }else if (_queueArray.Count > 0)
        {
            if (loadResource(_queueArray.First.Value))
            {
                _queueArray.RemoveFirst();
            }
        }
    }
    private void onCompleteHandler(StreamLoader loader)
    {
        ResourceInfo info = loader._resourceInfo;
        //set data
        if(info.type == 1)
        {
            // Type 1 stores the downloaded bytes decoded as UTF-8 JSON text, type 2 takes the
            // asset bundle the loader built, and type 3 keeps the raw bytes. Other types store
            // nothing.
            JSONInfo jsonInfo = info as JSONInfo;
            if(loader.www!=null)
            {
                jsonInfo.jsonText = Encoding.UTF8.GetString(loader.www.bytes);
            }
        }
        else if (info.type == 2)
        {
            AssetBundleInfo assetInfo = info as AssetBundleInfo;
            assetInfo.assetBundle = loader.buddle;
        }
        else if (info.type == 3)
        {
            BytesInfo bytesInfo = info as BytesInfo;
            bytesInfo.bytes = loader.www.bytes;
        }

        // The slot is freed and this manager's handlers are removed before the callbacks run. A
        // callback that starts a new load therefore sees the free slot, and the loader is detached
        // before it is recycled.
        _currentCount--;
        loader.OnLoadCompleteHandler -= onCompleteHandler;
        loader.OnIOErrorHandlerr -= onIOErrorHandler;
        loaders.Remove(loader);
        // A callback that throws is logged, not passed on. The finally block still clears every
        // callback for the id, recycles the loader and starts the next queued item, so one failure
        // cannot stall the queue.
        try
        {
            if (info != null)
            {
                _completeCaller.call(info.id, info);
            }
        }
        catch (Exception e)
        {
            LogUtil.error(e.ToString());
        }
        finally
        {
            _completeCaller.removeAllCall(info.id);
            _errorCaller.removeAllCall(info.id);
            loader.dispose();
            loadNext();
        }        
    }
    /**
     * 资源加载失败
     * @param loader
     * 
     */
    private void onIOErrorHandler(StreamLoader loader,string text)
    {
        _currentCount--;
        loader.OnLoadCompleteHandler -= onCompleteHandler;
        loader.OnIOErrorHandlerr -= onIOErrorHandler;
        loaders.Remove(loader);
        if (loader._resourceInfo != null)
        {
            // A failed load may be asked for again.
            loader._resourceInfo.isLoading = false;
            // Only the error callbacks run and the complete callbacks for the id are discarded, so
            // a caller has to request the resource again to hear about a later success.
            _errorCaller.call(loader._resourceInfo.id, loader._resourceInfo);
            _completeCaller.removeAllCall(loader._resourceInfo.id);
            _errorCaller.removeAllCall(loader._resourceInfo.id);
        }
        LogUtil.error(loader._url + "资源加载错误"+ text);
        loader.dispose();
        loadNext();
    }
}
