/*
 * Holds per-level data for a built map: revive points, start and end positions, and registered
 * ground pieces. It also spawns the player ball into the map. StartInit, or ChanglePlayer, loads
 * the player prefab by resource id asynchronously. The callback replaces any existing ball,
 * parents the new one under the "ballParent" child, picks a spawn point and publishes it as
 * "InitPos". Revive points arrive through addRevives and are sorted left to right, so the first
 * one is the level start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Orders positions by x only; points with equal x compare as equal, and List.Sort does not keep
/// their relative order.
/// </summary>
public class SortRevives : IComparer<Vector3>
{
    public int Compare(Vector3 x, Vector3 y)
    {
        if (x.x < y.x)
        {
            return -1;
        }
        if (x.x > y.x)
        {
            return 1;
        }
        return 0;
    }
}
public class Map : SingletonMono<Map>
{
    /// <summary>
    /// Revive points collected through addRevives; after sort, index 0 is the leftmost point and
    /// serves as startPos and the default spawn.
    /// </summary>
    public List<Vector3> revives;
    public Vector3 startPos;
    public Vector3 endPos;
    /// <summary>
    /// Ground pieces registered through addGround, switched together by setTrigger and
    /// setCollision.
    /// </summary>
    private List<Ground> grounds = new List<Ground>();


    private Transform ballParent;
    /// <summary>
    /// Ball scale captured in StartInit, so ResetBallParent can restore it after re-parenting the
    /// ball.
    /// </summary>
    private Vector3 ballScale;
    private Transform ballObj;
  


    protected override void Awake()
    {
        base.Awake();
        revives = new List<Vector3>();
        gameObject.AddComponent<StarPropManage>();
    }


    /// <summary>
    /// Swaps the player prefab like StartInit, but it does not sort revive points, capture
    /// ballScale or call setCameraPos. It stops right after placing the ball when there is no
    /// LoadLevel.
    /// </summary>
    public void ChanglePlayer(string playerName)
    {
        ResourceInfo resInfo = ResourceManager.getInfoById(playerName.ToLower());
        System.Action<ResourceInfo> action = delegate (ResourceInfo info)
        {
            if(SingletonMono<ball>.Instance)
            {
                Destroy(SingletonMono<ball>.Instance.gameObject);
            }
            ballObj = (Instantiate((info as AssetBundleInfo).assetBundle.LoadAsset(playerName)) as GameObject).transform;
            ballParent = DisplayUtil.FindChild(gameObject, "ballParent").transform;
            ballObj.SetParent(ballParent);
            ballObj.transform.position = ballParent.transform.position;

            if (!SingletonMono<LoadLevel>.Instance) return;

            Vector3 revivePoint = Vector3.zero;
            if (SingletonMono<LoadLevel>.Instance.isContinue)
            {
                var pos = SingletonMono<ReviveManager>.Instance.getRevivePostion();
                // A saved position equal to Vector3.zero counts as none saved and falls back to
                // the first revive point.
                revivePoint = pos == Vector3.zero ? revives[0] : pos;
            }
            else
            {
                revivePoint = revives[0];
            }
            cSPublicSubscribeSystem.Publish("InitPos", revivePoint);
            setStartPos();
            setEndPos();
        };

        LoaderManager.instance().loadInfo(resInfo, action);
    }
    /// <summary>
    /// Waits one frame before and one after the resource lookup, then loads the player
    /// asynchronously; all placement happens in the callback.
    /// </summary>
    public IEnumerator StartInit(string playerName)
    {
        yield  return null;
        ResourceInfo resInfo = ResourceManager.getInfoById(playerName.ToLower());
        yield return null;
        System.Action<ResourceInfo> action = delegate(ResourceInfo info)
        {
            if (SingletonMono<ball>.Instance)
            {
                Destroy(SingletonMono<ball>.Instance.gameObject);
            }

            // Sorting first makes revives[0] the leftmost point for the default spawn and
            // startPos; with an empty list, revives[0] throws.
            sort();
            ballObj = (Instantiate((info as AssetBundleInfo).assetBundle.LoadAsset(playerName)) as GameObject).transform;//创建物体
            ballParent = DisplayUtil.FindChild(gameObject, "ballParent").transform;
            ballObj.SetParent(ballParent);
            ballObj.transform.position = ballParent.transform.position;
            ballScale = SingletonMono<ball>.Instance.transform.localScale;

            Vector3 revivePoint = Vector3.zero;
            if (SingletonMono<LoadLevel>.Instance.isContinue)
            {
                var pos= SingletonMono<ReviveManager>.Instance.getRevivePostion();
                revivePoint = pos == Vector3.zero ? revives[0] : pos;
            }
            else
            {
                revivePoint = revives[0];
            }

            // Listeners of "InitPos" receive the chosen spawn point.
            cSPublicSubscribeSystem.Publish("InitPos", revivePoint);
            setStartPos();
            setEndPos();
            setCameraPos();
        }; 

        LoaderManager.instance().loadInfo(resInfo, action);
    }


    public void setCameraPos()
    {
    }

    public CSPublicSubscribeSystem getCSPublicSubscribeSystem()
    {
        return cSPublicSubscribeSystem;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        grounds.Clear();
        revives.Clear();
        grounds = null;
        revives = null;
    }
    /// <summary>
    /// Exact duplicates are ignored, so a point registered twice is kept once.
    /// </summary>
    public void addRevives(Vector3 revive)
    {
        if (revives.Contains(revive))
        {
            return;
        }
        revives.Add(revive);
    }

    public void sort()
    {
        if (revives != null)
        {
            revives.Sort(new SortRevives());
        }
    }
    public void setStartPos()
    {
        startPos = revives[0];
    }

    public void setEndPos()
    {
        // The end position is the world position of the "finish" child.
        endPos = DisplayUtil.GetChild(gameObject, "finish", true).transform.position;
   
    }
    // Update is called once per frame
    void Update()
    {
    }

    public void addGround(Ground ground)
    {
        if (!grounds.Contains(ground))
        {
            grounds.Add(ground);
        }
    }

    /// <summary>
    /// Returns the instantiated player object (ballObj), which is the parent that ResetBallParent
    /// puts the ball back under.
    /// </summary>
    public Transform getBallParent()
    {
        return ballObj;
    }

    public void ResetBallParent()
    {
        SingletonMono<ball>.Instance.transform.SetParent(ballObj);
        SingletonMono<ball>.Instance.transform.localScale = ballScale;
    }

    /// <summary>
    /// Grounds already destroyed are skipped by Unity's null check; the same holds in setCollision.
    /// </summary>
    public void setTrigger()
    {
        foreach (var ground in grounds)
        {
            if (ground)
            {
                ground.setTrigger();
            }
        }
    }

    public void setCollision()
    {
        foreach (var ground in grounds)
        {
            if (ground)
            {
                ground.setCollision();
            }
        }
    }
}
