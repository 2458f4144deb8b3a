/*
 * Builds levels from text data. Each TextAsset named "levelN" holds up to 20 levels, one JSON
 * mapConfig per line. Each mapConfig lists JSON signConfig strings, and each one becomes an
 * instance of the prefab with that id from gos, placed, rotated and scaled. The Deserialization
 * methods then configure these instances by adding or reusing behaviour components on child paths.
 * loadlevels is the entry point, and its callback receives the new map root, which carries a Map
 * component.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapGeneration : SingletonMono<MapGeneration>
{
    /// <summary>
    /// Level data files, matched by asset name: "level1", "level2" and so on.
    /// </summary>
    public TextAsset[] texts;
    /// <summary>
    /// Prefabs looked up by name for each sign id.
    /// </summary>
    public GameObject[] gos;
    private GameObject mapGo;
    /// <summary>
    /// Index stepped by the arrow keys in Update and clamped to 0..200; loadlevels then applies its
    /// own range check.
    /// </summary>
    private int index = 0;

    /// <summary>
    /// Holds only the levels of the last file read; a request for a level outside it clears the
    /// cache and reloads.
    /// </summary>
    private Dictionary<int, mapConfig> levelInfos = new Dictionary<int, mapConfig>();
    /// <summary>
    /// Levels per data file; it is a float so the division in GetTextAsset is not truncated.
    /// </summary>
    private float fileLevelCount = 20f;

    // Use this for initialization
    void Start()
    {

    }



    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            index--;
            index = Mathf.Clamp(index, 0, 200);
            loadlevels(index);
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            index++;
            index = Mathf.Clamp(index, 0, 200);
            loadlevels(index);
        }
    }

    public void loadlevels(int levelIndex, MyAction<Transform> callBack = null)
    {
        // Indexes run from 0 to maxIndex - 1; findLevelInfo would return null past them.
        if (levelIndex >= SingletonMono<LoadLevel>.Instance.maxIndex)
        {
            return;
        }
        if (levelIndex < 0)
        {
            return;
        }

        mapConfig mapconfig = findLevelInfo(levelIndex);

        StartCoroutine(buildLevel(mapconfig, callBack));
    }

    /// <summary>
    /// Replaces the previous map root with a new one named "bg_" plus the level id, which carries a
    /// Map component.
    /// </summary>
    private IEnumerator buildLevel(mapConfig mapConfig, MyAction<Transform> callBack)
    {
        if (mapGo)
        {
            Destroy(mapGo);
        }
        mapGo = new GameObject("bg_" + mapConfig.levelID);
        GetOrAddComponent<Map>(mapGo);

        // First every object is instantiated and its config is kept; the second loop then
        // configures them.
        Dictionary<GameObject, signConfig> tempDic = new Dictionary<GameObject, signConfig>();
        foreach (var conf in mapConfig.signConfigs)
        {
            signConfig config = JsonUtility.FromJson<signConfig>(conf);
            GameObject go = Instantiate(find(config.id), config.posi, Quaternion.Euler(config.rota), mapGo.transform);
            tempDic.Add(go,config);
            go.transform.localScale = config.scal;
          
            go.SetActive(true);
        }

        foreach (var pair in tempDic)
        {
            var go = pair.Key;
            var signConfig = pair.Value;
            initScriptData(go, signConfig);
            DeserializationImoveRight(go, signConfig);
            DeserializationImoveUp(go, signConfig);
            DeserializationTriggerMoveUp(go, signConfig);
            DeserializationTriggerMoveRight(go, signConfig);
            // Only this builder applies revive configs.
            DeserializationRevive(go, signConfig);
            DeserializationLayout(go, signConfig);
        }


        // One frame passes between building and the callback.
        yield return null;
        if (callBack != null)
        {
            callBack(mapGo.transform);
        }
    }

    /// <summary>
    /// Example for index 25 when not cached: the cache is cleared, "level2" is parsed and its
    /// levels are stored by levelID, and the result is looked up by index. This works only when
    /// levelIDs equal the 0-based indexes. A missing id logs and returns null.
    /// </summary>
    private mapConfig findLevelInfo(int levelIndex)
    {
        if (!levelInfos.ContainsKey(levelIndex))
        {
            levelInfos.Clear();
            TextAsset textAsset = GetTextAsset(levelIndex);
            string[] strs = textAsset.text.Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

            foreach (var item in strs)
            {
                // One JSON level per line, blank lines skipped; a repeated levelID will throw here.
                mapConfig map = JsonUtility.FromJson<mapConfig>(item);
                levelInfos.Add(map.levelID, map);
            }
        }
        if (levelInfos.ContainsKey(levelIndex))
        {
            return levelInfos[levelIndex];
        }

        Debug.LogError("levelIndex:" + levelIndex);
        return null;
    }

    /// <summary>
    /// A variant builder that instantiates and configures one object per frame. It adds no Map,
    /// applies no revive configs and calls no callback.
    /// </summary>
    private IEnumerator buildLevel(mapConfig mapConfig)
    {
        if (mapGo)
        {
            Destroy(mapGo);
        }
        mapGo = new GameObject("bg_" + mapConfig.levelID);
        foreach (var item in mapConfig.signConfigs)
        {
            signConfig signConfig = JsonUtility.FromJson<signConfig>(item);
            GameObject go = Instantiate(find(signConfig.id), signConfig.posi, Quaternion.Euler(signConfig.rota), mapGo.transform);
            go.transform.localScale = signConfig.scal;
            initScriptData(go, signConfig);
            DeserializationImoveRight(go, signConfig);
            DeserializationImoveUp(go, signConfig);
            DeserializationTriggerMoveUp(go, signConfig);
            DeserializationTriggerMoveRight(go, signConfig);
            DeserializationLayout(go, signConfig);
            yield return null;
        }
    }

    private TextAsset GetTextAsset(int levelIndex)
    {
        // Computes ceil((index + 1) / 20): indexes 0 and 19 map to "level1", and index 20 maps to
        // "level2". If no asset matches, it throws.
        string fileName = "level" + Mathf.CeilToInt((levelIndex + 1) / fileLevelCount);
        foreach (var text in texts)
        {
            if (text.name == fileName)
            {
                return text;
            }
        }
        throw new System.Exception("找不到文件");
    }


    /// <summary>
    /// Linear search by prefab name; it returns null when nothing matches, and callers pass the
    /// result straight to Instantiate.
    /// </summary>
    private GameObject find(string goName)
    {
        foreach (var go in gos)
        {
            if (go.name == goName)
            {
                return go;
            }
        }
        return null;
    }
    private void initScriptData(GameObject go, signConfig signConfig)
    {
        Revive revive = go.GetComponent<Revive>();
        // Renaming to the config id drops the "(Clone)" suffix that Instantiate adds.
        go.name = signConfig.id;
        go.SetActive(true);
        if (revive)
        {
            revive.isEnable = signConfig.Revive_IsEnable;
        }
    }

    /// <summary>
    /// Each entry names a child path, where the component is reused or added and then loaded from
    /// the entry; a null array is skipped. The next three methods follow the same pattern.
    /// </summary>
    public void DeserializationImoveRight(GameObject go, signConfig signConfig)
    {
        ImoveRightConfig[] imoveRights = signConfig.imoveRights;
        if (imoveRights != null)
        {
            foreach (ImoveRightConfig imoveRight in imoveRights)
            {
                GameObject findGo = DisplayUtil.FindChild(go, imoveRight.path);
                ImoveRight script = GetOrAddComponent<ImoveRight>(findGo);
                script.DeSerialization(imoveRight);
            }
        }
    }
    public void DeserializationImoveUp(GameObject go, signConfig signConfig)
    {
        ImoveUpConfig[] imoveUps = signConfig.imoveUps;
        if (imoveUps != null)
        {
            foreach (ImoveUpConfig imoveUp in imoveUps)
            {

                GameObject findGo = DisplayUtil.FindChild(go, imoveUp.path);

                ImoveUp script = GetOrAddComponent<ImoveUp>(findGo);
                script.DeSerialization(imoveUp);
            }
        }
    }

    public void DeserializationTriggerMoveUp(GameObject go, signConfig signConfig)
    {
        TriggerMoveUpConfig[] triggerMoveUps = signConfig.triggerMoveUps;
        if (triggerMoveUps != null)
        {
            foreach (TriggerMoveUpConfig triggerMoveUp in triggerMoveUps)
            {
                GameObject findGo = DisplayUtil.FindChild(go, triggerMoveUp.path);
                TriggerMoveUp script = GetOrAddComponent<TriggerMoveUp>(findGo);
                script.DeSerialization(triggerMoveUp);
            }
        }
    }

    public void DeserializationTriggerMoveRight(GameObject go, signConfig signConfig)
    {
        TriggerMoveRightConfig[] triggerMoveRights = signConfig.triggerMoveRights;
        if (triggerMoveRights != null)
        {
            foreach (TriggerMoveRightConfig triggerMoveRight in triggerMoveRights)
            {
                GameObject findGo = DisplayUtil.FindChild(go, triggerMoveRight.path);
                TriggerMoveRight script = GetOrAddComponent<TriggerMoveRight>(findGo);
                script.DeSerialization(triggerMoveRight);
            }
        }
    }

    /// <summary>
    /// Children that exist are configured in place; for a missing path, a prefab is instantiated
    /// under its parent.
    /// </summary>
    public void DeserializationRevive(GameObject go, signConfig signConfig)
    {
        ReviveConfig[] revives = signConfig.revives;
        if (revives != null)
        {
            foreach (ReviveConfig revive in revives)
            {
                Transform findT = go.transform.Find(revive.path);
                if (findT)
                {
                    Revive script = GetOrAddComponent<Revive>(findT.gameObject);
                    script.DeSerialization(revive);
                }
                else
                {
                    // Example: "a/b/resetPos2" gives findName "resetPos2" and parent path "a/b/";
                    // any name containing "resetPos" uses the "resetPos" prefab.
                    string[] segments = revive.path.Split('/');
                    string findName = segments[segments.Length - 1];
                    // Removing the last path segment gives the parent path (its trailing slash is
                    // ignored by FindChild).
                    string path = revive.path.Substring(0, revive.path.Length - findName.Length);
                    GameObject parentGo = DisplayUtil.FindChild(go, path);
                    Debug.LogError(revive.path);
                    Revive script = GetOrAddComponent<Revive>(Instantiate(find(findName.Contains("resetPos") ? "resetPos" : findName), parentGo.transform));
                    script.DeSerialization(revive);
                    script.gameObject.SetActive(true);
                }
            }
        }
    }

    public void DeserializationLayout(GameObject go, signConfig signConfig)
    {
        layoutConfig[] layouts = signConfig.layouts;
        if (layouts != null)
        {
            foreach (layoutConfig layoutConf in layouts)
            {
                if (!string.IsNullOrEmpty(layoutConf.name))
                {
                    // Looks the name up first with the two-argument GetChild and, if nothing is
                    // found, retries with the third argument set to true.
                    GameObject findGo = DisplayUtil.GetChild(go, layoutConf.name);
                    if (!findGo)
                    {
                        findGo = DisplayUtil.GetChild(go, layoutConf.name, true);
                    }

                    layout script = findGo.GetComponent<layout>();
                    // A failing DeSerialization, including a null layout component, is logged with
                    // the object and layout names, and the loop goes on.
                    try
                    {
                        script.DeSerialization(layoutConf);
                    }
                    catch (System.Exception)
                    {

                        Debug.LogError(go.name + "       " + layoutConf.name);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Unity's overloaded bool test detects the missing component.
    /// </summary>
    private T GetOrAddComponent<T>(GameObject go) where T : Component
    {
        T t = go.GetComponent<T>();
        if (!t)
        {
            t = go.AddComponent<T>();
        }
        return t;
    }
}


/// <summary>
/// A level stored as serialized sign configs; the constructor keeps each sign's JSON string.
/// </summary>
public class mapConfig
{
    public List<string> signConfigs;
    public int levelID;
    public mapConfig(int levelID, params sign[] signs)
    {
        signConfigs = new List<string>();
        this.levelID = levelID;
        foreach (var sign in signs)
        {
            signConfigs.Add(sign.serializeSignConfig());
        }
    }
}
