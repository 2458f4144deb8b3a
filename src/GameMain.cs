using System.Collections;
using UnityEngine;

/// <summary>
/// The start: sets up loading and the managers, loads the asset registry, then LoadLevel (which
/// loads the UI scene), starts the saved level and enables tap control.
/// </summary>
public class GameMain : MonoBehaviour
{
    public static GameMain instance;

    /// <summary>
    /// 测试模式: LoadLevel 使用场景中的关卡输入框
    /// </summary>
    public bool isTest;

    private void Awake()
    {
        instance = this;
        ResourceManager.Init();
        LoaderManager.baseAssetURL = "file:///" + Application.persistentDataPath + "/";
        gameObject.AddComponent<LuaManager>();
        gameObject.AddComponent<SoundManager>();
        gameObject.AddComponent<goldManager>();
        gameObject.AddComponent<ZhenDong>();
        gameObject.AddComponent<InputManager>();
        gameObject.AddComponent<WebPrint>();
        gameObject.AddComponent<AutoLoadADS>().initADS();
    }

    private IEnumerator Start()
    {
        JSONInfo registry = new JSONInfo() { id = "Q_AssetRegisterData", path = "config/Q_AssetRegisterData.json", type = 1 };
        LoaderManager.instance().loadInfo(registry, onRegistryLoaded);
        // The level needs the UI scene (UIGameScene gives the chapters and the level count).
        while (!UIGameScene.Instance)
        {
            yield return null;
        }
        LoadLevel.Instance.StartLevel(LoadLevel.Instance.currentIndex + 1);
        InputManager.Instance.canControllGame();
    }

    private void onRegistryLoaded(ResourceInfo info)
    {
        ResourceManager.init(info as JSONInfo);
        gameObject.AddComponent<LoadLevel>();
    }
}
