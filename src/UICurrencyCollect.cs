/*
 * Plays a currency burst in the UI, where several icons scatter from a point and then fly to a
 * target. UICurrencyCollect is the host component. It keeps a pool of UICurrencyCollectSub
 * objects, hands each request to the first idle one or to a new one built from its own Inspector
 * settings, and runs their coroutines on itself. A sub creates a temporary parent under the host,
 * clones the prefab into it, runs ExplodeOut, waits, runs FlyToPos, then destroys the parent and
 * marks itself idle. Disabling the host cleans every sub.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class UICurrencyCollectSub
{
    [Header("[Count Param]")]
    public int maxIcon;
    public int minIcon;
    public int maxCurrency;
    [Header("[Boomb Param]")]
    public float range;
    public float timeToBoom;
    public float timeToStop;
    public float timeToCollect;
    [Header("[UnityObj]")]
    public Image prefab;
    public Camera uiCamera;


    /// <summary>
    /// A burst counts as busy from the moment its coroutine starts until it clears ani at the end,
    /// or Clean clears it.
    /// </summary>
    public bool isPlaying { get { return ani != null; } }
    /// <summary>
    /// Handle of the running burst coroutine; a non-null value marks the sub as busy for pool
    /// lookups.
    /// </summary>
    private Coroutine ani;
    public Sprite sprite
    {
        get { return prefab.sprite; }
        set { prefab.sprite = value; }
    }
    private Transform parentOfCurrency;


    /// <summary>
    /// Every icon clone made by CreateCurrencyObj, kept so Clean can destroy them.
    /// </summary>
    private List<GameObject> objs = new List<GameObject>();

    public UICurrencyCollectSub(Image prefab, float timeToCollect, float timeToStop, float range, float timeToBoom, int maxCurrency, int minIcon, int maxIcon, Camera uiCamera)
    {
        this.maxIcon = maxIcon;
        this.minIcon = minIcon;
        this.maxCurrency = maxCurrency;
        this.range = range;
        this.timeToBoom = timeToBoom;
        this.timeToStop = timeToStop;
        this.timeToCollect = timeToCollect;
        this.prefab = prefab;
        this.uiCamera = uiCamera;
    }

    private void OnEnable()
    {
        Clean();
    }
    void Start()
    {
        prefab.gameObject.SetActive(false);
    }
    /// <summary>
    /// 清理
    /// </summary>
    public void Clean()
    {
        foreach (var item in objs)
        {
            GameObject.Destroy(item);
        }
        objs.Clear();
        // A burst cut off by disabling the host leaves its parent behind and its coroutine stopped.
        if (parentOfCurrency)
        {
            GameObject.Destroy(parentOfCurrency.gameObject);
        }
        ani = null;
    }

    public void BoombToCollectCurrency(int count, Vector3 here, Vector3 to, UICurrencyCollect uICurrencyCollect)
    {
        // Refuses a second burst while one runs on an active host; on an inactive host the
        // leftover busy flag is ignored and the sub is reset.
        if (isPlaying && uICurrencyCollect.gameObject.activeSelf)
            return;
        Clean();
        // Maps the world point through the main camera to viewport space and back out through the
        // UI camera, so the burst starts where the world point appears on screen; the host itself
        // is moved there.
        Vector3 pos = Camera.main.WorldToViewportPoint(here);
        uICurrencyCollect.transform.position = uiCamera.ViewportToWorldPoint(pos);
        CreateParent(uICurrencyCollect);
        // Integer division sets the icon count, and clamping keeps it in range. With maxCurrency
        // 100 and maxIcon 10, a count of 250 gives 2 * 10 = 20, clamped to 10, and a count of 50
        // gives 0, raised to minIcon.
        int icon = count / maxCurrency * maxIcon;
        icon = Mathf.Clamp(icon, minIcon, maxIcon);
        ani = uICurrencyCollect.StartCoroutine(_BoombToCollectCurrency(icon, to, uICurrencyCollect));
    }
    private void Update()
    {
        if (Input.GetMouseButtonDown(2))
        {
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// 炸货币
    /// </summary>
    /// <param name="count">数量</param>
    /// <returns></returns>
    private IEnumerator _BoombToCollectCurrency(int count, Vector3 to, UICurrencyCollect uICurrencyCollect)
    {
        List<Transform> currencyObj = new List<Transform>();
        for (int i = 0; i < count; i++)
        {
            currencyObj.Add(CreateCurrencyObj());
        }
        // Each phase is a nested coroutine awaited in turn, so scattering, the timeToStop pause
        // and flying never overlap.
        yield return uICurrencyCollect.StartCoroutine(ExplodeOut(currencyObj));
        yield return new WaitForSeconds(timeToStop);
        yield return uICurrencyCollect.StartCoroutine(FlyToPos(currencyObj, to));
        // Destroying the parent also removes every icon under it; clearing ani returns the sub to
        // the idle pool.
        GameObject.Destroy(parentOfCurrency.gameObject);
        ani = null;
    }
    /// <summary>
    /// 默认先爆炸
    /// </summary>
    /// <param name="currencyObj"></param>
    /// <returns></returns>
    private IEnumerator ExplodeOut(List<Transform> currencyObj)
    {
        List<Vector3> toPos = new List<Vector3>();
        foreach (var item in currencyObj)
        {
            // insideUnitCircle gives a point in the XY plane, so each target lies within range of
            // the icon's start in x and y, with z unchanged.
            Vector3 pos = UnityEngine.Random.insideUnitCircle;
            pos = pos * range + item.transform.position;
            toPos.Add(pos);
        }
        float timer = 0;
        while (timer < timeToBoom)
        {
            timer += Time.deltaTime;
            for (int i = 0; i < currencyObj.Count; i++)
            {
                var t = toPos[i];
                var obj = currencyObj[i];
                // Each frame lerps from the icon's current position rather than its start, so the
                // motion eases out. Once timer passes timeToBoom the factor reaches 1 and every
                // icon sits on its target.
                Vector3 pos = Vector3.Lerp(currencyObj[i].transform.position, t, timer / timeToBoom);
                obj.transform.position = pos;
            }
            yield return null;
        }
    }
    /// <summary>
    /// 收集
    /// </summary>
    /// <param name="currencyObj"></param>
    /// <param name="to"></param>
    /// <returns></returns>
    private IEnumerator FlyToPos(List<Transform> currencyObj, Vector3 to)
    {
        // Start points are captured once, so unlike ExplodeOut this phase moves at constant speed,
        // and the final frame places every icon exactly on the target.
        List<Vector3> fromPos = new List<Vector3>();
        foreach (var item in currencyObj)
        {
            fromPos.Add(item.transform.position);
        }
        float timer = 0;
        while (timer < timeToCollect)
        {
            timer += Time.deltaTime;
            for (int i = 0; i < currencyObj.Count; i++)
            {
                var f = fromPos[i];
                var obj = currencyObj[i];
                Vector3 pos = Vector3.Lerp(f, to, timer / timeToCollect);
                obj.transform.position = pos;
            }
            yield return null;
        }
    }

    private Transform CreateCurrencyObj()
    {
        GameObject obj = GameObject.Instantiate(prefab.gameObject);
        obj.SetActive(true);
        obj.transform.SetParent(parentOfCurrency);
        obj.transform.position = parentOfCurrency.transform.position;
        obj.transform.localScale = Vector3.one * 0.5f;
        objs.Add(obj);
        return obj.transform;
    }

    private void CreateParent(UICurrencyCollect uICurrencyCollect)
    {
        GameObject parent = new GameObject("parentOfCurrency");
        parentOfCurrency = parent.transform;
        parentOfCurrency.SetParent(uICurrencyCollect.transform);
        parentOfCurrency.position = uICurrencyCollect.transform.position;
        parentOfCurrency.localScale = Vector3.one;
    }
    public void StopAni()
    {
    }
}


public class UICurrencyCollect : SingletonMono<MonoBehaviour>
{
    [Header("[Count Param]")]
    public int maxIcon;
    public int minIcon;
    public int maxCurrency;
    [Header("[Boomb Param]")]
    public float range;
    public float timeToBoom;
    public float timeToStop;
    public float timeToCollect;
    public Image prefab;
    private Camera uicamera;
    public Camera uiCamera
    {
        // Found by the name 'UICamera' on first use and cached; Unity's null check on a destroyed
        // camera triggers a new lookup.
        get { return uicamera = uicamera ? uicamera : GameObject.Find("UICamera").GetComponent<Camera>(); }

    }

    [Header("[UnityObj]")]
    private List<UICurrencyCollectSub> uICurrencyCollectSubs = new List<UICurrencyCollectSub>();

    /// <summary>
    /// 爆货币到哪里
    /// </summary>
    public void BoombToCollectCurrency(int count, Vector3 here, Vector3 to)
    {
        getUICurrencyCollectSub().BoombToCollectCurrency(count, here, to, this);
    }

    public UICurrencyCollectSub getUICurrencyCollectSub()
    {
        // Reuses the first idle sub in list order and creates one only when all are busy, so the
        // pool grows to the largest number of bursts running at once.
        var sub = hasUICurrencyCollectSub();
        if (sub == null)
        {
            // Settings are copied when a sub is built, so later Inspector changes on the host only
            // reach subs created afterwards; the prefab Image is shared.
            sub = new UICurrencyCollectSub(prefab, timeToCollect, timeToStop, range, timeToBoom, maxCurrency, minIcon, maxIcon, uiCamera);
            uICurrencyCollectSubs.Add(sub);
        }
        return sub;
    }

    private UICurrencyCollectSub hasUICurrencyCollectSub()
    {
        foreach (var item in uICurrencyCollectSubs)
        {
            if (!item.isPlaying)
                return item;
        }
        return null;
    }

    /// <summary>
    /// Disabling the host destroys the icons of every sub and frees it.
    /// </summary>
    private void OnDisable()
    {
        foreach (var item in uICurrencyCollectSubs)
        {
            item.Clean();
        }
    }
}
