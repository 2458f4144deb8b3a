/*
 * Downloads one resource for LoaderManager with Unity's WWW class inside a coroutine and reports
 * the outcome through two delegate fields. load builds the URL, choosing between the base asset
 * URL and the streaming assets folder, and WaitForLoad fetches it. For every path except the asset
 * register JSON, the bytes are XOR-decoded and loaded as an AssetBundle. dispose clears the state
 * of the load and hands the object back to ResourceManager's cache.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


public class StreamLoader : MonoBehaviour
{

    public ResourceInfo _resourceInfo;
    public string _url;
    public Action<StreamLoader, string> OnIOErrorHandlerr;
    public Action<StreamLoader> OnLoadCompleteHandler;
    public WWW www;
    public bool iswww;
    public AssetBundle buddle;

    public StreamLoader()
    {
    }
    //设置文件路径
    //如果 不是 json 数据 直接 加载 打包好 的 AB包
    public void load(string path, ResourceInfo info)
    {
        _resourceInfo = info;
        iswww = info.iswww;
        _url = LoaderManager.baseAssetURL + path;
        string path1 = _url.Substring(8);
        //如果 是 json 数据 第一次进来 是没有 JSON 数据 在可读写目录下 进行判断 来初始化 
        if (path == "config/Q_AssetRegisterData.json")
        {
            string lastPath = "DoAndroidResources/";
            _url = LoaderManager.baseAssetURL + lastPath + path;

            if (!isHabeInternet())
            {
                _url =  ResourceUtil.GetStreamingAssetsPath() + path;
            }  
            StartCoroutine(WaitForLoad(true));
        }
        else
        {
            // The first eight characters of the URL are dropped to get a local file path. If no
            // file exists there, the streaming assets copy is loaded instead.
            path1 = _url.Substring(8);
            if (!File.Exists(path1))
            {
                _url = ResourceUtil.GetStreamingAssetsPath()  + path;
            }
            StartCoroutine(WaitForLoad(false));
        }
    }

    public IEnumerator WaitForLoad(bool isBoo)
    {
        www = new WWW(_url);
        yield return www;
        if (www.isDone && (www.progress == 1) && string.IsNullOrEmpty(www.error))
        {         
            if (!isBoo)
            {
                byte[] byBuf = RunTimeEncrypt.EncyptOrDesAssetBunlde(www.bytes);  //数据内容经过位解密操作
                buddle = AssetBundle.LoadFromMemory(byBuf);
            }
            onLoadCompleteHandler();
        }
        else
        {
            onIOErrorHandler(this, www.error);
        }
    }

   
    protected virtual void onLoadCompleteHandler()
    {
        if (OnLoadCompleteHandler != null)
        {
            OnLoadCompleteHandler(this);
        }
    }
    /**
     * 加载器 加载 失败后 调用 函数
     *  
     */
    protected virtual void onIOErrorHandler(StreamLoader loader, string text)
    {
        if (OnIOErrorHandlerr != null)
        {
            OnIOErrorHandlerr(loader,text);
        }
    }

    public virtual void initialize(WWW www)
    {
    }

    public void dispose()
    {
        // Recycling comes last, so the object goes back to the cache with no resource, URL or
        // request left over from this load.
        _resourceInfo = null;
        if (www != null)
        {
            www.Dispose();
        }
        _url = null;
        www = null;

        ResourceManager.recycleLoader(this.gameObject);
    }

    //是否联网
    public bool isHabeInternet()
    { 
        // Only NotReachable counts as offline; carrier data and local network both count as
        // connected.
        if(Application.internetReachability == NetworkReachability.NotReachable)//无网络
        {
            return false;
        }
        return true;
    }
}
