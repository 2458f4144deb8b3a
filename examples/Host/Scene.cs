// The host's part: builds what the game's scene files and asset bundles would hold (scene objects, the UI
// scene with every screen, prefabs, level templates, blank placeholder art and clips) and writes the bundle
// files the registry names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scene
{
    public static string DataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }

    /// <summary>Inactive holder: what lies under it is an asset, its clones wake.</summary>
    static GameObject assets;

    /// <summary>The placed objects MapGeneration clones, one a layout id.</summary>
    static GameObject[] templates;

    /// <summary>The levels the layout text holds: UIGameScene.MaxLevel, and a bundle bg_N for each.</summary>
    const int levelCount = 4;

    /// <summary>The clips the scripts play by name.</summary>
    static readonly string[] clips =
    {
        "jump", "land", "bgm1", "bgm2", "die", "die2", "boom", "jiushengqvan_clip", "teibanshao", "san", "mutong_clip",
        "dianwang_clip", "youyanji_clip", "wangyvanj", "zhongbiao_clip",
    };

    /// <summary>
    /// The scene: camera, event system, MapGeneration, GameUI, test mode's level input, then GameMain, which starts
    /// the game (isTest: LoadLevel takes the typed level).
    /// </summary>
    public static GameObject Build(bool isTest = false)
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
        map.gos = templates;
        var ui = Child(scene, "GameUI", typeof(RectTransform), typeof(GameUI));
        Child(ui, "progressBar_image", typeof(Image));
        Child(ui, "progressBar_text", typeof(Text));
        Child(scene, "InputField_", typeof(InputField));
        Child(scene, "Button_", typeof(Button));
        Child(scene, "GameMain", typeof(GameMain)).GetComponent<GameMain>().isTest = isTest;
        scene.SetActive(true);
        return scene;
    }

    /// <summary>The buttons TopOnManager looks up, for placements 1, 2 and 3.</summary>
    public static readonly string[] adButtons = { "111", "222", "333" };

    /// <summary>The ad test scene: the ad buttons, and TopOnManager with the LuaManager it calls.</summary>
    public static GameObject BuildAds()
    {
        var scene = new GameObject("AdsScene");
        scene.SetActive(false);
        foreach (string name in adButtons)
            Child(scene, name, typeof(Button));
        Child(scene, "TopOnManager", typeof(LuaManager), typeof(TopOnManager));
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
        foreach (string name in clips)
            Host.RegisterAsset(AudioClip.Create(name, 44100, 1, 44100, false));

        templates = LevelTemplates();
        Bundle(UIScene());
        Bundle(Fish("1001"));
        Bundle(Fish("1002"));
        for (int index = 0; index < levelCount; index++)
            Bundle(Level("bg_" + index));
        Host.RegisterAsset("Epic Toon FX/PE_ConfettiBlastRainbow (UnityEngine.GameObject)", Child(assets, "PE_ConfettiBlastRainbow"));
    }

    /// <summary>The UI scene prefab: UIGameScene and every screen its scripts drive.</summary>
    static GameObject UIScene()
    {
        var root = Child(assets, "uigamescene", typeof(UIGameScene));
        var uiScene = root.GetComponent<UIGameScene>();
        uiScene.unLockChapter = Text("unLockChapter.txt");
        uiScene.MaxLevel = levelCount;
        var chapters = Directory.GetFiles(Path.Combine(DataPath, "chapters"), "*.json").OrderBy(file => file).Select(Text).ToArray();
        ChapterMap(root, chapters);
        foreach (var chapter in chapters)
            Levels(root, chapter);
        Collection(root);
        Skins(root);
        Child(root, "tip_text", typeof(Text), typeof(printText));
        Coins(root);
        Child(root, "logo", typeof(AudioSource), typeof(logoSound));
        Child(root, "sounds", typeof(testSound)).GetComponent<testSound>().audioClips = clips.Select(Resources.Load<AudioClip>).ToArray();
        return root;
    }

    /// <summary>The chapter map: a clone of the inactive "ChapterItem" a chapter file, under "backGround" below its clouds.</summary>
    static void ChapterMap(GameObject ui, TextAsset[] chapters)
    {
        var root = Child(ui, "ChapterUI", typeof(RectTransform));
        Child(Child(root, "backGround", typeof(RectTransform)), "clouds");
        var item = Child(root, "ChapterItem", typeof(RectTransform), typeof(ChapterItem));
        Child(item, "unlock", typeof(Image));
        Child(item, "lock");
        Child(item, "Text", typeof(Text));
        item.SetActive(false);
        var map = root.AddComponent<ChapterGeneration>();
        map.textAssets = chapters;
        map.sprites = map.textAssets.Select(text => Art(JsonUtility.FromJson<ChapterItemConfig>(text.text).spritePath)).ToArray();
    }

    /// <summary>A chapter's level buttons, placed as its file places them, and the line between them, held by its Chapter.</summary>
    static void Levels(GameObject ui, TextAsset file)
    {
        var config = JsonUtility.FromJson<ChapterItemConfig>(file.text);
        var chapter = Child(ui, "LevelUI" + config.chapterIndex, typeof(RectTransform), typeof(Chapter)).GetComponent<Chapter>();
        chapter.chapterIndex = config.chapterIndex;
        chapter.levelItems = new List<LevelItem>();
        foreach (var placed in config.levelItemConfig.Split('|', StringSplitOptions.RemoveEmptyEntries).Select(JsonUtility.FromJson<LevelItemConfig>))
        {
            var go = Child(chapter.gameObject, "level" + placed.levelIndex, typeof(RectTransform));
            go.transform.localPosition = placed.pos;
            Child(go, "unlock");
            Child(go, "lock");
            Child(go, "Text", typeof(Text));
            var level = go.AddComponent<LevelItem>();
            level.levelIndex = placed.levelIndex;
            chapter.levelItems.Add(level);
        }
        var line = Child(chapter.gameObject, "line", typeof(Image), typeof(LevelLine));
        line.transform.localPosition = chapter.levelItems[0].transform.localPosition + new Vector3(0, 50, 0);
        line.GetComponent<Image>().sprite = Art("line");
        chapter.levelLines = new List<LevelLine> { line.GetComponent<LevelLine>() };
    }

    /// <summary>The collection screen: the list "ScrollViewRoot" with its cell template and arrows, and the info panel.</summary>
    static void Collection(GameObject ui)
    {
        var root = Child(ui, "CollectionUI");
        var list = Child(root, "ScrollViewRoot", typeof(ScrollRect), typeof(SuperScrollView.DataSourceMgr), typeof(SuperScrollView.LeftToRightDemoScript));
        Child(list, "Content");
        var item = Child(list, "item");
        Child(item, "name", typeof(Text));
        Child(item, "icon", typeof(Image));
        foreach (var mark in new[] { "lock", "new", "using" })
            Child(item, mark);
        item.SetActive(false);
        Child(list, "leftBtn", typeof(Button), typeof(OnExit));
        Child(list, "rightBtn", typeof(Button), typeof(OnExit));
        var info = Child(root, "collectionInfoUI");
        foreach (var text in new[] { "desText", "sure_text", "Text" })
            Child(info, text, typeof(Text));
        Child(info, "icon_image", typeof(Image));
        Child(info, "closeBtn", typeof(Image), typeof(OnExit));
        Child(info, "sure_btn");
        Child(info, "knowbg_image");
        info.AddComponent<CollectionInfoUI>();
        info.SetActive(false);
        root.AddComponent<CollectionUIScrollView>().sprites = new[] { Art("icon") };
    }

    /// <summary>The skin screen: FishSkipLuckyDraw, headIcon and fishName, and SkinScrollView with its item, page and tab templates.</summary>
    static void Skins(GameObject ui)
    {
        var screen = Child(ui, "SkinUI", typeof(FishSkipLuckyDraw));
        Child(screen, "headIcon", typeof(Image));
        Child(screen, "fishName", typeof(Text));
        var scroll = Child(screen, "scroll", typeof(ScrollRect));
        Child(scroll, "Content");
        var item = Child(screen, "item");
        foreach (var state in Enum.GetNames(typeof(EFishSkipState)))
            Child(item, state);
        Child(item, "icon", typeof(Image));
        var group = Child(screen, "tabs", typeof(ToggleGroup)).GetComponent<ToggleGroup>();
        var tab = Child(screen, "tab", typeof(Toggle)).GetComponent<Toggle>();
        tab.group = group;
        var page = Child(screen, "page");
        foreach (var template in new[] { item, page, tab.gameObject })
            template.SetActive(false);
        var view = scroll.AddComponent<SkinScrollView>();
        view.contentPrefab = item.transform;
        view.contentParent = page.transform;
        view.toggle = tab;
        view.toggleGroup = group;
    }

    /// <summary>The coin burst: UICurrencyCollect with its coin and settings, and the "UICamera" it maps the burst onto.</summary>
    static void Coins(GameObject ui)
    {
        Child(ui, "UICamera", typeof(Camera)).transform.position = new Vector3(100, 0, 0);
        var coin = Child(ui, "coin", typeof(Image));
        coin.GetComponent<Image>().sprite = Art("coin");
        coin.SetActive(false);
        var coins = Child(ui, "coins").AddComponent<UICurrencyCollect>();
        (coins.minIcon, coins.maxIcon, coins.maxCurrency, coins.range) = (3, 8, 100, 2);
        (coins.timeToBoom, coins.timeToStop, coins.timeToCollect) = (0.5f, 0.5f, 1);
        coins.prefab = coin.GetComponent<Image>();
    }

    /// <summary>A level prefab as test mode loads it by bundle: a Map root with ballParent, a ground with its resetPos and a finish.</summary>
    static GameObject Level(string name)
    {
        var root = Child(assets, name, typeof(Map));
        foreach (var id in new[] { "ballParent", "ground", "finish" })
            UnityEngine.Object.Instantiate(templates.First(template => template.name == id), root.transform).name = id;
        root.transform.Find("ground/resetPos").GetComponent<Revive>().isEnable = true;
        root.transform.Find("finish").localPosition = new Vector3(3, 0, 0);
        return root;
    }

    /// <summary>The fish: gameResult and the camera follow on the root, the ball below it with what its scripts look up.</summary>
    public static GameObject Fish(string id)
    {
        var root = Child(assets, id, typeof(gameResult), typeof(camera));
        var body = Child(root, "ball", typeof(Rigidbody2D), typeof(PolygonCollider2D), typeof(Conversion), typeof(ball));
        body.layer = 10;
        var outline = body.GetComponent<Conversion>();
        outline.enterFloor = new[] { new Vector2(-0.5f, -0.3f), new Vector2(0.5f, -0.3f), new Vector2(0.5f, 0.3f), new Vector2(-0.5f, 0.3f) };
        outline.exitFloor = new[] { new Vector2(-0.4f, -0.5f), new Vector2(0.4f, -0.5f), new Vector2(0, 0.5f) };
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
        ResetPos(ground);
        var groundPlate = ground.transform.Find("plate").gameObject;
        groundPlate.AddComponent<SpriteRenderer>();
        groundPlate.AddComponent<layout>();
        groundPlate.AddComponent<loadSprite>().sprite = Sprite.Create("ground", new Vector2(64, 64));
        var oven = Platform("Oven", typeof(Oven), 9);
        Script<Oven>(oven);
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
            TV(), Light(), Weinasi(), Youyanji(), Yuchapao(), Zhongbiao(), Zheyangsan(), Platform("mutong", typeof(mutong), 9),
            Platform("powerGrid", typeof(powerGrid), 9),
        };
    }

    /// <summary>The screen mImg with its Animator, and the sprite it shows when the fish leaves.</summary>
    static GameObject TV()
    {
        var root = Platform("TV", typeof(TV), 9);
        var tv = Script<TV>(root);
        tv.mImg = Child(root, "screen", typeof(SpriteRenderer), typeof(Animator)).GetComponent<SpriteRenderer>();
        tv.eStateSprite1 = Sprite.Create("tv_off", new Vector2(64, 64));
        return root;
    }

    /// <summary>The lamp mImg, lit (eStateSprite1) while the fish stands on it, unlit (lStateSprite2) otherwise.</summary>
    static GameObject Light()
    {
        var root = Platform("light", typeof(light), 9);
        var lamp = Script<light>(root);
        lamp.mImg = Child(root, "lamp", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        lamp.eStateSprite1 = Sprite.Create("light_on", new Vector2(64, 64));
        lamp.lStateSprite2 = Sprite.Create("light_off", new Vector2(64, 64));
        return root;
    }

    /// <summary>A static body on a switched-off joint, both on the root.</summary>
    static GameObject Weinasi()
    {
        var root = Platform("weinasi", typeof(weinasi), 9);
        var swing = Script<weinasi>(root);
        swing.rigidbody = root.AddComponent<Rigidbody2D>();
        swing.rigidbody.bodyType = RigidbodyType2D.Static;
        swing.distanceJoint = root.AddComponent<DistanceJoint2D>();
        swing.distanceJoint.enabled = false;
        return root;
    }

    /// <summary>The inactive smoke effectGo it clones on a landing.</summary>
    static GameObject Youyanji()
    {
        var root = Platform("youyanji", typeof(youyanji), 9);
        var smoke = Child(root, "smoke");
        smoke.transform.localPosition = new Vector3(0, 1, 0);
        smoke.SetActive(false);
        Script<youyanji>(root).effectGo = smoke;
        return root;
    }

    /// <summary>The DistanceJoint2D on the root that the plate anchors at its start.</summary>
    static GameObject Yuchapao()
    {
        var root = Platform("yuchapao", typeof(yuchapao), 9);
        root.AddComponent<DistanceJoint2D>();
        return root;
    }

    static GameObject Zhongbiao()
    {
        var root = Platform("zhongbiao", typeof(zhongbiao), 9);
        Script<zhongbiao>(root);
        return root;
    }

    /// <summary>A checkpoint: its resetPos, as the ground's.</summary>
    static GameObject Zheyangsan()
    {
        var root = Platform("zheyangsan", typeof(zheyangsan), 9);
        ResetPos(root);
        return root;
    }

    static void ResetPos(GameObject root)
    {
        Child(root, "resetPos", typeof(Revive)).transform.localPosition = new Vector3(0, 0.5f, 0);
    }

    /// <summary>The plate's script, with the collider its own Awake (hiding Ground's) leaves unset.</summary>
    static T Script<T>(GameObject root) where T : Ground
    {
        var plate = root.transform.Find("plate");
        var script = plate.GetComponent<T>();
        script.collider = plate.GetComponent<Collider2D>();
        return script;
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

    /// <summary>A blank placeholder sprite, registered as an asset under its name.</summary>
    static Sprite Art(string name)
    {
        var sprite = Sprite.Create(name, new Vector2(64, 64));
        Host.RegisterAsset(sprite);
        return sprite;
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
