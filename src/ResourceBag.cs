/*
 * Groups resources that must all settle before one handler runs. Each add finds or takes a
 * ResourceInfo, stores it once in mCollectAssets and asks LoaderManager to load it with this bag's
 * callbacks. Successes raise succeedCount and failures go into mErrorAssets. After the adds,
 * CreateEnd marks the bag as built and runs the check. From then on every load callback checks
 * again, and mLoadedCompleteHandler runs whenever every collected resource is either loaded or
 * recorded as failed.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ResourceBag
{
    public delegate void AssetCollectDepComplete(ResourceBag assetCollectDep);
    /// <summary>
    /// Set by CreateEnd. Until then no check can fire the handler, so adding resources one at a
    /// time never reports an early finish.
    /// </summary>
    protected bool mFounded = false;
    protected List<ResourceInfo> mErrorAssets = new List<ResourceInfo>();
    protected int mRefCount = 0;
    public List<ResourceInfo> mCollectAssets = new List<ResourceInfo>();
    protected List<object> mParams = new List<object>();
    public AssetCollectDepComplete mLoadedCompleteHandler;
    public int succeedCount = 0;

    public ResourceBag()
    {
    }

    public bool addResource(string resId, int loadLevel)
    {
        // An id missing from ResourceManager returns false and adds nothing. An id already in the
        // bag returns true without a second load request.
        ResourceInfo resInfo = ResourceManager.getInfoById(resId);
        if (resInfo == null)
        {
            return false;
        }

        if (IsInBagContains(resId))
        {
            return true;
        }
        mCollectAssets.Add(resInfo);
        LoaderManager.instance().loadInfo(resInfo, onLoaderCompleteHandler, onLoaderErrorHandler, loadLevel);
        return true;
    }

    public bool addResource(List<string> resids, int loadLevel)
    {
        bool isSuccess = false;
        if (resids != null)
        {
            int n = resids.Count;
            for (int i = 0; i < n; ++i)
            {
                // Each call overwrites isSuccess, so the result reflects only the last id. A null
                // or empty list returns false.
                isSuccess = addResource(resids[i], loadLevel);
            }
        }
        return isSuccess;
    }

    public bool addResource(ResourceInfo resInfo, int loadLevel)
    {
        if (resInfo == null)
        {
            return false;
        }
        if (IsInBagContains(resInfo.id))
        {
            return true;
        }
        mCollectAssets.Add(resInfo);
        LoaderManager.instance().loadInfo(resInfo, onLoaderCompleteHandler, onLoaderErrorHandler, loadLevel);
        return true;
    }

    public bool IsInBagContains(string resId)
    {
        int n = mCollectAssets.Count;
        for (int i = 0; i < n; i++)
        {
            if (mCollectAssets[i].id == resId)
            {
                return true;
            }
        }
        return false;
    }

    public ResourceInfo getResource(string resId)
    {
        int n = mCollectAssets.Count;
        for (int i = 0; i < n; i++)
        {
            if (mCollectAssets[i].id == resId)
            {
                return mCollectAssets[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Only the first entry with this id is removed from the list. Any load request already made
    /// and any entry in mErrorAssets stay as they are.
    /// </summary>
    public ResourceInfo removeResource(string resId)
    {
        ResourceInfo resInfo = null;
        int n = mCollectAssets.Count;
        for (int i = 0; i < n; ++i)
        {
            if (mCollectAssets[i].id == resId)
            {
                resInfo = mCollectAssets[i];
                mCollectAssets.RemoveAt(i);
                break;
            }
        }
        return resInfo;
    }

    public string ResourceBagToString()
    {
        StringBuilder sr = new StringBuilder(256);
        int n = mCollectAssets.Count;
        for (int i = 0; i < n; i++)
        {
            sr.AppendLine(mCollectAssets[i].ToString());
        }
        return sr.ToString();
    }
    /**
	 * 资源的载具是否加载并创建完成 
     */
    private bool IsComplete()
    {
        // Resources recorded as failed count as finished and null entries are skipped, so an empty
        // bag counts as complete. Example: with A loaded, B failed and C still loading, the result
        // is false; once C loads, it becomes true.
        if (mCollectAssets != null)
        {
            for (int i = 0; i < mCollectAssets.Count; i++)
            {
                ResourceInfo resource = mCollectAssets[i];
                if (resource != null)
                {
                    ResourceInfo errResource = getErrorResourceInfo(resource.id);
                    if (errResource == null)
                    {
                        if (!resource.isLoaded)
                            return false;
                    }
                }
            }
        }
        return true;
    }

    public void CreateEnd()
    {
        mFounded = true;
        // If every resource was already loaded when added, loadInfo ran the callbacks before
        // mFounded was set, so this call is the one that fires the handler.
        DetectComplete();
    }

    public void DetectComplete()
    {
        if (mFounded && IsComplete()&&mLoadedCompleteHandler!=null)
        {
            //资源完整性检测
            this.mLoadedCompleteHandler(this);
        }
    }

    public void FoundComplete()
    {
    }

    private void onLoaderCompleteHandler(ResourceInfo configInfo)
    {
        // Counts every success callback, including those run synchronously for resources that were
        // already loaded when added.
        succeedCount++;
        if (mFounded && IsComplete() && mLoadedCompleteHandler != null)
        {
            this.mLoadedCompleteHandler(this);
        }
    }
    private void onLoaderErrorHandler(ResourceInfo configInfo)
    {
        // The failure is stored before the check so that IsComplete treats this resource as
        // settled.
        mErrorAssets.Add(configInfo);
        DetectComplete();
    }

    public ResourceInfo getErrorResourceInfo(string resId)
    {
        if (mErrorAssets.Count > 0)
        {
            for (int i = 0; i < mErrorAssets.Count; ++i)
            {
                if (resId == mErrorAssets[i].id)
                {
                    return mErrorAssets[i];
                }
            }
        }
        return null;
    }

    public List<object> depParams
    {
        get { return mParams; }
        set
        {
            if (mParams != value)
            {
                mParams = value;
            }
        }
    }
} 
