// The host's part: builds what the game's scene file and asset bundles would hold (scene objects,
// prefabs, level templates, blank placeholder art) and writes the bundle files the registry names.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    public static string DataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }

    /// <summary>Inactive holder: what lies under it is an asset, its clones wake.</summary>
    static GameObject assets;

    /// <summary>The scene: camera, event system, MapGeneration, GameUI, then GameMain, which starts the game.</summary>
    public static GameObject Build()
    {
        Prepare();
        var scene = new GameObject("Scene");
        scene.SetActive(false);
        var cam = Child(scene, "Main Camera", typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        Child(scene, "EventSystem", typeof(EventSystem));
        var map = Child(scene, "MapGeneration", typeof(MapGeneration)).GetComponent<MapGeneration>();
        map.texts = new[] { Text("levels/level1.txt") };
        map.gos = LevelTemplates();
        var ui = Child(scene, "GameUI", typeof(RectTransform), typeof(GameUI));
        Child(ui, "progressBar_image", typeof(Image));
        Child(ui, "progressBar_text", typeof(Text));
        Child(scene, "GameMain", typeof(GameMain));
        scene.SetActive(true);
        return scene;
    }

    /// <summary>Layer names, the prefabs the bundles and Resources serve, and the bundle files.</summary>
    public static void Prepare()
    {
        Host.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-host-" + Environment.ProcessId);
        Host.SetLayer("Player", 10);
        assets = new GameObject("Assets");
        assets.SetActive(false);

        var uiScene = Child(assets, "uigamescene", typeof(UIGameScene)).GetComponent<UIGameScene>();
        uiScene.unLockChapter = Text("unLockChapter.txt");
        uiScene.MaxLevel = 2;
        Bundle(uiScene.gameObject);
        Bundle(Fish("1001"));
        Host.RegisterAsset("Epic Toon FX/PE_ConfettiBlastRainbow (UnityEngine.GameObject)", Child(assets, "PE_ConfettiBlastRainbow"));
    }

    /// <summary>The fish: gameResult and the camera follow on the root, the ball below it with what its scripts look up.</summary>
    public static GameObject Fish(string id)
    {
        var root = Child(assets, id, typeof(gameResult), typeof(camera));
        var body = Child(root, "ball", typeof(Rigidbody2D), typeof(PolygonCollider2D), typeof(ball));
        body.layer = 10;
        Child(body, "ball (1)", typeof(SpriteRenderer));
        Child(body, "eye").SetActive(false);
        var fish = body.GetComponent<ball>();
        fish.text = Child(body, "comboText", typeof(Text)).GetComponent<Text>();
        fish.jumpCount = 2;
        fish.upForce = 500;
        fish.rightForce = 100;
        fish.jumpSound = "jump";
        fish.landSound = "land";
        fish.enterSprite = Sprite.Create("enter", new Vector2(64, 64));
        fish.exitSprite = Sprite.Create("exit", new Vector2(64, 64));
        root.GetComponent<gameResult>().target = fish;
        root.GetComponent<camera>().follower = body.transform;
        return root;
    }

    /// <summary>One template a placed object of the layout text: a root with its "plate" and parts.</summary>
    public static GameObject[] LevelTemplates()
    {
        var ground = Platform("ground", typeof(Ground), 9);
        Child(ground, "resetPos", typeof(Revive)).transform.localPosition = new Vector3(0, 0.5f, 0);
        ground.transform.Find("plate").gameObject.AddComponent<SpriteRenderer>();
        ground.transform.Find("plate").gameObject.AddComponent<layout>();
        var oven = Platform("Oven", typeof(Oven), 9);
        Child(oven, "PE_BombFuse2 (UnityEngine.GameObject)");
        var balloonGo = Platform("balloon", typeof(balloon), 9);
        Child(balloonGo, "qiqiu", typeof(SpriteRenderer));
        var pop = balloonGo.GetComponentInChildren<balloon>(true);
        pop.sprite1 = Sprite.Create("qiqiu1", new Vector2(64, 64));
        pop.sprite2 = Sprite.Create("qiqiu2", new Vector2(64, 64));
        var parasolGo = Platform("Parasol", typeof(Parasol), 9);
        var parasol = parasolGo.GetComponentInChildren<Parasol>(true);
        parasol.openGo = Child(parasolGo, "open");
        parasol.closeGo = Child(parasolGo, "close");
        var resetPos = Child(assets, "resetPos", typeof(Revive));
        return new[]
        {
            Child(assets, "ballParent"), ground, Platform("Lifebuoy", typeof(Lifebuoy), 9), Platform("Oilstain", typeof(Oilstain), 9),
            oven, balloonGo, parasolGo, Platform("hazard", typeof(hazardously), 8), Platform("finish", typeof(Ground), 11), resetPos,
        };
    }

    static GameObject Platform(string name, Type script, int layer)
    {
        var root = Child(assets, name);
        var plate = Child(root, "plate", typeof(PolygonCollider2D), script);
        plate.layer = layer;
        return root;
    }

    /// <summary>A bundle file: the names of its assets, XOR-coded as the game reads it.</summary>
    static void Bundle(GameObject prefab)
    {
        Host.RegisterAsset(prefab);
        string file = Path.Combine(Host.persistentDataPath, "bundles", prefab.name);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllBytes(file, RunTimeEncrypt.EncyptOrDesAssetBunlde(System.Text.Encoding.UTF8.GetBytes(prefab.name)));
    }

    public static TextAsset Text(string file)
    {
        var text = new TextAsset(File.ReadAllText(Path.Combine(DataPath, file)));
        text.name = Path.GetFileNameWithoutExtension(file);
        return text;
    }

    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        foreach (var type in components) go.AddComponent(type);
        return go;
    }
}
