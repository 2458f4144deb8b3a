/*
 * Drives level flow: it keeps the current level and the highest unlocked level in PlayerPrefs,
 * loads the main UI scene bundle to learn the level count, and starts, restarts, continues or
 * advances levels. Each start first destroys the previous level root. It then waits for
 * MapGeneration to build the level, whose callback hands the new map root back here.
 * LoadPlayerOver then asks Map to spawn the player. Level indexes here are 0-based, while the UI
 * and the unlock value use index + 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadLevel : SingletonMono<LoadLevel>
{
    /// <summary>
    /// 0-based index of the level being played; restored from PlayerPrefs in Awake, and
    /// SaveLevelCache stores the next level into that key.
    /// </summary>
    public int currentIndex = 0;
    /// <summary>
    /// Number of levels, replaced by UIGameScene.MaxLevel once the UI scene bundle has loaded, and
    /// used as the modulus when indexes wrap.
    /// </summary>
    public int maxIndex = 2;
    private string resName = "bg_";
    /// <summary>
    /// Cache of level prefabs loaded from asset bundles, keyed by resource id; GetGameObject
    /// instantiates from it before falling back to a bundle load.
    /// </summary>
    private Dictionary<string, GameObject> LevelDic = new Dictionary<string, GameObject>();
    /// <summary>
    /// Root of the level now in the scene; CloseGame destroys it before another level is created.
    /// </summary>
    private Transform game;
    public bool isContinue;
    /// <summary>
    /// Handle returned by the subscription, kept so OnDestroy can remove the same listener.
    /// </summary>
    private object SaveLevelCacheFun;
    public InputField InputField;
    public Button Button;

    private GameObject uIGameSceneGo;
    /// <summary>
    /// 1-based highest unlocked level, mirrored from PlayerPrefs.
    /// </summary>
    public int UnlockLevelIndex;

    protected override void Awake()
    {
        base.Awake();
        gameObject.AddComponent<ReviveManager>();
        currentIndex = PlayerPrefs.GetInt("currentIndex", 0);

        // On first run the unlock key is seeded with the saved current index, so GetInt below
        // returns that seeded value rather than the 58 fallback.
        if (!PlayerPrefs.HasKey("UnlockLevelIndex"))
        {
            PlayerPrefs.SetInt("UnlockLevelIndex", currentIndex);
        }
        UnlockLevelIndex= PlayerPrefs.GetInt("UnlockLevelIndex", 58);
        // Other code can publish "SaveLevelCache" to persist progress through SaveLevelCache.
        SaveLevelCacheFun = cSPublicSubscribeSystem.Subscribe("SaveLevelCache", SaveLevelCache);
        LoadUIGameScene();

        // In test mode a scene button loads "bg_" plus the typed number, through the prefab cache
        // or an asset bundle load; int.Parse throws on text that is not an integer.
        if (GameMain.instance.isTest)
        {
            InputField = GameObject.Find("InputField_").GetComponent<InputField>();
            Button = GameObject.Find("Button_").GetComponent<Button>();
            Button.onClick.AddListener(delegate ()
            {
                if (game)
                {
                    Destroy(game.gameObject);
                }
                currentIndex = int.Parse(InputField.text);
                string resNmae = resName + currentIndex;
                isContinue = false;
                Debug.LogError(resNmae);
                GetGameObject(resNmae);
            });
        }
    }

    /// <summary>
    /// 加载主UI场景
    /// </summary>
    public void LoadUIGameScene()
    {
        // The bundle loads asynchronously, so maxIndex keeps its earlier value until
        // onLoadUIGameScene runs.
        var info = ResourceManager.getInfoById("uigamescene");
        if (info != null)
        {
            LoaderManager.instance().loadInfo(info, onLoadUIGameScene);
        }
        else
        {
            LogUtil.debug("加载UIGameScene失败");
        }
    }

    private void onLoadUIGameScene(ResourceInfo info)
    {
        AssetBundleInfo abInfo = info as AssetBundleInfo;
        if (abInfo != null)
        {
            GameObject obj = abInfo.assetBundle.LoadAsset<GameObject>(info.id);
            uIGameSceneGo = GameObject.Instantiate(obj);
            uIGameSceneGo.transform.position = Vector3.zero;
            uIGameSceneGo.transform.localScale = Vector3.one;
            InitMaxIndex();
        }
    }

    /// <summary>
    /// Copies the level count from the UIGameScene singleton; it is called only after the UI scene
    /// object has been instantiated.
    /// </summary>
    private void InitMaxIndex()
    {
        maxIndex = SingletonMono<UIGameScene>.Instance.MaxLevel;
    }

    void Start()
    {
    }
    /// <summary>
    /// Orders strings by their integer value, so "9" sorts before "10"; int.Parse throws on any
    /// string that is not an integer.
    /// </summary>
    public class NumberStringComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            int a = int.Parse(x);
            int b = int.Parse(y);
            if (a < b)
            {
                return -1;
            }
            if (a == b)
            {
                return 0;
            }
            return 1;
        }
    }


    protected override void OnDestroy()
    {
        cSPublicSubscribeSystem.RemoveLitener(SaveLevelCacheFun);
        base.OnDestroy();
    }
    /// <summary>
    /// Takes a 1-based level number, so StartLevel(10) builds level index 9.
    /// </summary>
    public void StartLevel(int index)
    {
        CloseGame();
        currentIndex = index - 1;
        isContinue = false;
        GenerationMap(currentIndex);//进入关卡
    }

    /// <summary>
    /// Advances and wraps around: with maxIndex 20, index 19 becomes 20 % 20 = 0. A maxIndex of 0
    /// would make the modulo throw.
    /// </summary>
    public void nextStart()
    {
        CloseGame();
        currentIndex++;
        currentIndex %= maxIndex;
        isContinue = false;
        GenerationMap(currentIndex);//进入关卡
    }
    /// <summary>
    /// ReStart and Continue rebuild the same index. Map.StartInit reads isContinue and spawns the
    /// player at ReviveManager's saved point when it is true, and at the first revive point
    /// otherwise.
    /// </summary>
    public void ReStart()
    {
        CloseGame();
        isContinue = false;
        GenerationMap(currentIndex);//进入关卡
    }


    public void Continue()
    {
        CloseGame();
        isContinue = true;
        GenerationMap(currentIndex);//进入关卡
    }

    /// <summary>
    /// Lower-cases the name for the cache lookup. On a hit, the cached prefab is instantiated at
    /// the origin. On a miss, AssetBundleLoad fetches it, and onLoaderCompleteHandler caches and
    /// instantiates it.
    /// </summary>
    public void GetGameObject(string name)
    {
        GameObject go = null;
        string key = name.ToLower();
        if (LevelDic.TryGetValue(key, out go))
        {
            game = Instantiate(go).transform;
            game.transform.position = Vector3.zero;
            game.transform.localScale = Vector3.one;
            LoadPlayerOver();
        }
        else
        {
            AssetBundleLoad(name);
        }
    }

    private void GenerationMap(int levelIndex)
    {
        StartCoroutine(IEGenerationMap(levelIndex));
    }

    /// <summary>
    /// Waits frame by frame until the MapGeneration singleton exists, so the call below always
    /// finds an instance.
    /// </summary>
    private IEnumerator IEGenerationMap(int levelIndex)
    {
        while (!SingletonMono<MapGeneration>.Instance)
        {
            yield return null;
        }
         // The Transform overload of LoadPlayerOver is the build callback, so the new map root
         // becomes game and the player is spawned only after the level is built.
         SingletonMono<MapGeneration>.Instance.loadlevels(levelIndex, LoadPlayerOver);

        // The chapter lookup takes the 1-based level number; the music name is "bgm" plus the
        // chapter index.
        int index = SingletonMono<UIGameScene>.Instance.getChapterIndex(levelIndex + 1);
        SoundManager.Instance.PlayMusic("bgm" + index);
    }

    public void AssetBundleLoad(string name)
    {
        string _name = name.ToLower();
        ResourceInfo info = ResourceManager.getInfoById(_name);
        if (info != null)
        {
            LoaderManager.instance().loadInfo(info, onLoaderCompleteHandler);
        }
        else
        {
            LogUtil.debug("预加载" + name + "资源为空!!");
        }
    }

    public bool isGameObject(string name)
    {
        GameObject go = null;
        string key = name.ToLower();
        if (LevelDic.TryGetValue(key, out go))
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Ids already in the cache are ignored here, so a repeated completion for the same id neither
    /// instantiates nor starts the player.
    /// </summary>
    public void onLoaderCompleteHandler(ResourceInfo info)
    {
        AssetBundleInfo abInfo = info as AssetBundleInfo;
        if (abInfo != null)
        {
            GameObject obj = abInfo.assetBundle.LoadAsset<GameObject>(info.id);
            if (!isGameObject(info.id))
            {
                LevelDic.Add(info.id, obj);
                game = Instantiate(obj).transform;
                game.transform.position = Vector3.zero;
                game.transform.localScale = Vector3.one;
                LoadPlayerOver();
            }
        }
    }

    /// <summary>
    /// 保存当前索引进PlayerPrefs
    /// </summary>
    public void SaveLevelCache()
    {
        int current = currentIndex + 1;//加载关卡为0的时候，索引应为1;

        int unlockLevel = PlayerPrefs.GetInt("UnlockLevelIndex", currentIndex);//获取解锁索引，默认为当前索引
        if (current > unlockLevel)//当前索引大于已解锁索引
        {
            PlayerPrefs.SetInt("UnlockLevelIndex", current);//则已解锁索引为当前索引
            UnlockLevelIndex = current;
            bool isUnlock = SingletonMono<UIGameScene>.Instance.isUnLockChapter(currentIndex);//是否解锁章节
            if (isUnlock)
            {
                GameController.msg.showMsg("解锁了");
            }
        }
        // Example with maxIndex 20: finishing index 4 saves 5, the next level; finishing index 19
        // unlocks 20 but saves 20 % 20 = 0, the first level.
        PlayerPrefs.SetInt("currentIndex", current % maxIndex);//设置当前进度索引,总索引取余即正确索引
    }

    /// <summary>
    /// Reads the stored value on each call rather than the UnlockLevelIndex field, and falls back
    /// to currentIndex when the key is absent.
    /// </summary>
    public int getUnlockLevelIndex()
    {
        return PlayerPrefs.GetInt("UnlockLevelIndex", currentIndex);
    }

    /// <summary>
    /// True when currentIndex is the final 0-based index, e.g. 19 when maxIndex is 20.
    /// </summary>
    public bool isLastLevel()
    {
        return maxIndex - 1 == currentIndex;
    }

    /// <summary>
    /// 角色加载完成
    /// </summary>
    public void LoadPlayerOver()
    {
        // The player prefab name comes from the "UseingSkipKey" pref and defaults to "1001";
        // Map.StartInit loads and places it.
        StartCoroutine(SingletonMono<Map>.Instance.StartInit(PlayerPrefs.GetString("UseingSkipKey", "1001")));
    }

    public void LoadPlayerOver(Transform tran)
    {
        // Records the map root built by MapGeneration so that CloseGame can destroy it on the next
        // start.
        game = tran;
        StartCoroutine(SingletonMono<Map>.Instance.StartInit(PlayerPrefs.GetString("UseingSkipKey", "1001")));
    }

    // Update is called once per frame
    void Update()
    {
        // Key A jumps straight to level 10 (index 9).
        if (Input.GetKeyDown(KeyCode.A))
        {
            StartLevel(10);
        }
    }

    public void CloseGame()
    {
        if (game)
        {
            Destroy(game.gameObject);
        }
    }
}
