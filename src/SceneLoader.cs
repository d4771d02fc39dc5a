/*
 * The game's start, in place of the scene file: builds the scene objects, the UI prefabs and the
 * scene's wiring under the names the code looks up; the field half is BuildWorld in
 * SceneLoader_World.cs. Prefabs sit under a hidden "Prefabs" object and GameObjectPool copies
 * them. Art is blank placeholders named after what they show. The UI is laid out in pixels of a
 * 1280x720 screen on a camera canvas, which fills the UI camera's view as Unity scales one; only
 * elements that are clicked, dragged or raycast get a position and size.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class SceneLoader
{
    /// <summary>
    /// Half the reference width and height; Place subtracts them, so pixel (640, 360) becomes the
    /// canvas origin and pixel (0, 0) its lower left corner, (-640, -360).
    /// </summary>
    const float CenterX = 640;
    const float CenterY = 360;

    /// <summary>
    /// Unity calls this once when the game starts, by default after the first scene has loaded, so
    /// no object in a scene has to call it.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void LoadScene()
    {
        GameLoader loader = new GameObject("GameLoader").AddComponent<GameLoader>();

        GameObject main_camera = new GameObject("Main Camera");
        main_camera.tag = "MainCamera";
        main_camera.transform.position = new Vector3(0, 0, -10);
        Camera camera = main_camera.AddComponent<Camera>();
        camera.orthographic = true;
        // Shows 12.6 world units of height; at 16:9 that is about 22.4 wide, x from about -11.2 to
        // 11.2, so the tower at x -9 is in view.
        camera.orthographicSize = 6.3f;
        main_camera.AddComponent<CameraManager>();

        new GameObject("Layer");

        GameObject ui_camera = new GameObject("UICamera");
        ui_camera.transform.position = new Vector3(0, 0, -10);
        Camera ui_cam = ui_camera.AddComponent<Camera>();
        ui_cam.orthographic = true;
        ui_cam.orthographicSize = 5;

        // Centred on its camera and scaled so that its 720 pixels of height fill the camera's view.
        GameObject canvas_go = new GameObject("Canvas", typeof(RectTransform));
        Canvas canvas = canvas_go.AddComponent<Canvas>();
        canvas.worldCamera = ui_cam;
        canvas_go.transform.position = new Vector3(0, 0, 0);
        // With size 5: 2 * 5 / 720 ≈ 0.0139 units per pixel, so 1280 pixels span about 17.8 units
        // and 720 span exactly 10.
        float canvas_scale = 2 * ui_cam.orthographicSize / (CenterY * 2);
        canvas_go.transform.localScale = new Vector3(canvas_scale, canvas_scale, 1);
        ((RectTransform)canvas_go.transform).sizeDelta = new Vector2(CenterX * 2, CenterY * 2);
        loader.UICanvas = canvas;

        // Buttons, toggles, sliders and the EventTriggers below receive pointer events only
        // through an EventSystem in the scene.
        new GameObject("EventSystem").AddComponent<EventSystem>();

        BuildTopBar(canvas_go.transform);

        GameObject holder = new GameObject("Prefabs");
        // While the holder is inactive its children are inactive in the hierarchy, so the
        // templates built under it stay hidden and their scripts get no Awake or Update.
        holder.SetActive(false);
        List<GameObject> prefabs = new List<GameObject>();
        prefabs.Add(BuildMenuView(holder.transform));
        prefabs.Add(BuildMainView(holder.transform));
        prefabs.Add(BuildStateFinalView(holder.transform));
        prefabs.Add(BuildCfgView(holder.transform));
        prefabs.Add(BuildSkillItem(holder.transform));
        prefabs.Add(BuildDragItem(holder.transform));
        prefabs.Add(BuildFinger(holder.transform));
        // BuildWorld appends its prefabs and the LifeBar to this same list, so the pool receives
        // UI and field prefabs together.
        BuildWorld(holder.transform, prefabs);

        GameObjectPool pool = new GameObject("GameObjectPool").AddComponent<GameObjectPool>();
        pool.PrefabList = prefabs;
        // One icon per skill, indexed by Eu_SkillName: Count is 11, so Arrow through ArcaneWall,
        // and index 2 is named "icon Laser".
        pool.SkillIcon = new Sprite[(int)Eu_SkillName.Count];
        for (int i = 0; i < pool.SkillIcon.Length; i++)
        {
            pool.SkillIcon[i] = MakeSprite("icon " + (Eu_SkillName)i);
        }
        pool.EnemyPrevueIcon = new Sprite[ConfigManager.MaxEnemyCount];
        for (int i = 0; i < pool.EnemyPrevueIcon.Length; i++)
        {
            // Names count from 1, so index 0 is "enemy 1"; the array's length comes from
            // ConfigManager.MaxEnemyCount.
            pool.EnemyPrevueIcon[i] = MakeSprite("enemy " + (i + 1), 128, 128);
        }
        // Index 0 is the tower frame and 1 the field frame, the same order as the menu's tower and
        // field tabs.
        pool.SkillBackGroundIcon = new Sprite[] { MakeSprite("skill frame tower", 96, 96), MakeSprite("skill frame field", 96, 96) };

        new GameObject("InputManager").AddComponent<InputManager>();

        GameObject bgm = new GameObject("BGMManager");
        AudioSource source = bgm.AddComponent<AudioSource>();
        // 44100 * 60 samples at 44100 Hz is one minute of stereo; a clip made this way holds
        // silence until data is written into it.
        source.clip = AudioClip.Create("music background loop", 44100 * 60, 2, 44100, false);
        source.loop = true;
        // The AudioSource and its clip are set before BGMManager is added, because adding a
        // component to an active object runs its Awake at once.
        bgm.AddComponent<BGMManager>().FadeSpeed = 1f;
    }

    /// <summary>
    /// 空白占位图, 名字说明画的是什么
    /// </summary>
    internal static Sprite MakeSprite(string name, float width = 64, float height = 64)
    {
        // Every sprite shares Unity's built-in white texture, so only the name and the rect's size
        // tell them apart; the pivot centres each on its object.
        Sprite sprite = Sprite.Create(Texture2D.whiteTexture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    #region 搭UI用的小工具
    static GameObject NewUI(string name, Transform parent)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        // Passing false keeps local position, rotation and scale, so the new element starts at its
        // parent's origin, which Place relies on.
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// 屏幕像素的位置和大小; 各层父物体都在本地原点, 界面根物体最终在屏幕中心
    /// </summary>
    static void Place(GameObject go, float x, float y, float width, float height)
    {
        // Example: the settings button at pixel (1230, 685) gets local (590, 325), near the top
        // right of a 1280 by 720 screen.
        go.transform.localPosition = new Vector3(x - CenterX, y - CenterY, 0);
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
    }

    static Image NewImage(string name, Transform parent, string sprite)
    {
        Image image = NewUI(name, parent).AddComponent<Image>();
        // A null name leaves the image without a sprite, for later code to fill, as the language
        // buttons get their flags.
        if (sprite != null)
            image.sprite = MakeSprite(sprite);
        return image;
    }

    static Text NewText(string name, Transform parent, string text = "")
    {
        Text t = NewUI(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static void NewLanguageText(string name, Transform parent, Eu_Text key)
    {
        NewText(name, parent).gameObject.AddComponent<AutoLanguageText>().Target = key;
    }

    static Button NewButton(string name, Transform parent, string sprite, float x, float y, float width, float height)
    {
        Image image = NewImage(name, parent, sprite);
        Place(image.gameObject, x, y, width, height);
        // Every button is placed, since it is clicked, and gets a ButtonSound on the same object
        // as its Image.
        Button button = image.gameObject.AddComponent<Button>();
        image.gameObject.AddComponent<ButtonSound>();
        return button;
    }

    static T NewToggle<T>(string name, Transform parent, string sprite, ToggleGroup group, float x, float y) where T : Toggle
    {
        Image image = NewImage(name, parent, sprite);
        // Toggles have a fixed 120 by 60 size; the type argument lets the menu tabs be MyToggle
        // while the difficulty pair stay plain Toggle.
        Place(image.gameObject, x, y, 120, 60);
        T toggle = image.gameObject.AddComponent<T>();
        toggle.group = group;
        return toggle;
    }

    /// <summary>
    /// 按下/松开的EventTrigger, 场景里给滑条和图标用
    /// </summary>
    static void AddTrigger(GameObject go, EventTriggerType type, UnityAction<BaseEventData> act)
    {
        // Reusing an existing EventTrigger lets one object hold several entries, as the sliders
        // get both PointerDown and PointerUp on one component.
        EventTrigger trigger = go.GetComponent<EventTrigger>();
        if (trigger == null)
            trigger = go.AddComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        entry.callback.AddListener(act);
        trigger.triggers.Add(entry);
    }

    static GameObject NewView<T>(string name, Transform holder, out T view) where T : BaseView
    {
        GameObject go = NewUI(name, holder);
        go.AddComponent<Animator>();
        view = go.AddComponent<T>();
        // Each view gets an Animator, its view component and an empty ShowPart child that the
        // builders fill through view.ShowPart.
        NewUI("ShowPart", go.transform);
        return go;
    }
    #endregion

    static void BuildTopBar(Transform canvas)
    {
        GameObject go = NewUI("TopBar", canvas);
        TopBar bar = go.AddComponent<TopBar>();
        Image mask = NewImage("Mask", go.transform, "tutorial mask");
        // Pixel (640, 360) with the full 1280 by 720 size gives local (0, 0), so the mask covers
        // the whole canvas.
        Place(mask.gameObject, CenterX, CenterY, CenterX * 2, CenterY * 2);
        bar.Mask = mask.gameObject;
        NewImage("CoinIcon", go.transform, "coin icon");
        bar.CoinText = NewText("Coin", go.transform);
        bar.CfgButton = NewButton("CfgButton", go.transform, "button settings", 1230, 685, 60, 60);

        PauseUI pause = NewUI("Speed", go.transform).AddComponent<PauseUI>();
        NewButton("Speed1", pause.transform, "button speed x1", 1060, 685, 80, 50).onClick.AddListener(() => pause.PauseChange(1));
        NewButton("Speed2", pause.transform, "button speed x2", 1150, 685, 80, 50).onClick.AddListener(() => pause.PauseChange(2));
    }

    static GameObject BuildMenuView(Transform holder)
    {
        MenuView menu;
        GameObject go = NewView("MenuView", holder, out menu);
        Transform main = NewUI("MainPart", menu.ShowPart).transform;
        menu.MainPart = main.gameObject;

        menu.StateText = NewText("StateText", main);
        menu.LeftRightButtons = new Button[]
        {
            NewButton("LeftButton", main, "arrow left", 480, 200, 70, 70),
            NewButton("RightButton", main, "arrow right", 800, 200, 70, 70)
        };
        menu.LeftRightButtons[0].onClick.AddListener(() => menu.ChangeGameState(-1));
        menu.LeftRightButtons[1].onClick.AddListener(() => menu.ChangeGameState(1));
        menu.btn_play = NewButton("PlayButton", main, "button play", 640, 110, 220, 80);

        menu.PrevueItemGroup = NewUI("PrevueItemGroup", main).transform;
        // Three preview slots, Prevue1 to Prevue3, each with an empty EnemyImage; they are not
        // clicked, so they get no position.
        for (int i = 1; i <= 3; i++)
        {
            PrevueItem prevue = NewUI("Prevue" + i, menu.PrevueItemGroup).AddComponent<PrevueItem>();
            prevue.EnemyImage = NewImage("EnemyImage", prevue.transform, null);
        }

        ToggleGroup pages = main.gameObject.AddComponent<ToggleGroup>();
        // Page1 is the tower tab above Page2 the field tab; the shared ToggleGroup lets at most
        // one be on at a time.
        menu.Toggles = new Toggle[]
        {
            NewToggle<MyToggle>("Page1", main, "tab tower skills", pages, 100, 560),
            NewToggle<MyToggle>("Page2", main, "tab field skills", pages, 100, 470)
        };
        menu.ItemGroup = NewUI("ItemGroup", main).transform;
        // Six upgrade items 150 pixels apart: x is 265, 415, 565, 715, 865 and 1015, with the icon
        // at y 440.
        for (int i = 0; i < 6; i++)
        {
            BuildUpgradeItem("Item" + (i + 1), menu.ItemGroup, 265 + 150 * i);
        }
        menu.GridGroup = NewUI("GridGroup", main).transform;
        // Slots are 110 pixels apart from x 420; the count is ConfigManager.MaxSkillGrid, so a
        // fifth slot would sit at 860.
        for (int i = 0; i < ConfigManager.MaxSkillGrid; i++)
        {
            BuildSkillGrid("Grid" + (i + 1), menu.GridGroup, 420 + 110 * i);
        }

        menu.Flags = new Sprite[] { MakeSprite("flag 0 简体中文"), MakeSprite("flag 1 繁體中文"), MakeSprite("flag 2 English") };
        menu.FlagButton = NewButton("FlagButton", main, null, 1180, 600, 80, 60);
        menu.LanguageOption = NewUI("LanguageOption", main);
        Button[] lang = new Button[3];
        for (int i = 0; i < 3; i++)
        {
            // The flag choices stack below FlagButton at y 600: y is 530, 460 and 390, each button
            // taking Flags[i] as its sprite.
            lang[i] = NewButton("Language" + i, menu.LanguageOption.transform, null, 1180, 530 - 70 * i, 80, 60);
            lang[i].GetComponent<Image>().sprite = menu.Flags[i];
        }
        // Written out one by one: a lambda inside the for loop would capture its single i, which
        // is 3 once the loop ends.
        lang[0].onClick.AddListener(() => menu.ChangeLanguage(0));
        lang[1].onClick.AddListener(() => menu.ChangeLanguage(1));
        lang[2].onClick.AddListener(() => menu.ChangeLanguage(2));

        menu.ShopButton = NewButton("ShopButton", main, "button shop", 1180, 110, 100, 80);
        Transform shop = NewUI("ShopView", menu.ShowPart).transform;
        menu.ShopView = shop.gameObject;
        NewLanguageText("RemoveAdText", shop, Eu_Text.RemoveAd);
        NewLanguageText("RemoveAdRewardText", shop, Eu_Text.RemoveAdReward);
        NewLanguageText("BuyText", shop, Eu_Text.Buy);
        // NopeButton is the shop's only placed element; its Cancel label is a child of the button,
        // so it moves with it.
        menu.NopeButton = NewButton("NopeButton", shop, "button cancel", 640, 150, 200, 70);
        NewLanguageText("CancelText", menu.NopeButton.transform, Eu_Text.Cancel);
        return go;
    }

    static void BuildUpgradeItem(string name, Transform parent, float x)
    {
        UpgradeItem item = NewUI(name, parent).AddComponent<UpgradeItem>();
        item.Icon = NewImage("Icon", item.transform, null);
        Place(item.Icon.gameObject, x, 440, 90, 90);
        // OnIconDown runs on pointer press, through an EventTrigger on the icon, not on a
        // completed click.
        AddTrigger(item.Icon.gameObject, EventTriggerType.PointerDown, data => item.OnIconDown());
        item.Lock = NewImage("Lock", item.transform, "lock").gameObject;
        item.EquipMark = NewImage("Equipped", item.transform, "equipped mark").gameObject;
        item.LevelText = NewText("Level", item.transform);
        // Two info lines per item; Lock, Equipped, Level and Info have no position as none of them
        // is clicked.
        item.InfoText = new Text[] { NewText("Info1", item.transform), NewText("Info2", item.transform) };
        // The upgrade button shares the item's x and sits 110 pixels below the icon, at y 330.
        item.UpgradeButton = NewButton("UpgradeButton", item.transform, "button upgrade", x, 330, 130, 50);
        item.CostText = NewText("Cost", item.UpgradeButton.transform);
    }

    static void BuildSkillGrid(string name, Transform parent, float x)
    {
        // The slot image itself is the placed object that takes pointer hits; Icon, Lock, New and
        // HightLight are unplaced children.
        Image image = NewImage(name, parent, "skill slot");
        Place(image.gameObject, x, 570, 90, 90);
        SkillGrid grid = image.gameObject.AddComponent<SkillGrid>();
        grid.Icon = NewImage("Icon", grid.transform, null);
        grid.Lock = NewImage("Lock", grid.transform, "lock").gameObject;
        grid.NewIcon = NewImage("New", grid.transform, "new mark").gameObject;
        grid.HightLight = NewImage("HightLight", grid.transform, "slot highlight").gameObject;
    }

    static GameObject BuildMainView(Transform holder)
    {
        MainView main;
        GameObject go = NewView("MainView", holder, out main);
        Transform part = main.ShowPart;
        main.StateBar = NewUI("StateBar", part).AddComponent<Slider>();
        main.HPBar = NewUI("HPBar", part).AddComponent<Slider>();
        // A Slider's default range is 0 to 1, so HP starts full while StateBar and EnergyBar start
        // empty at 0.
        main.HPBar.value = 1;
        main.EnergyBar = NewUI("EnergyBar", part).AddComponent<Slider>();

        main.ImmediateSkillBar = NewUI("ImmediateSkillBar", part).AddComponent<ImmediateSkillBar>();
        for (int i = 0; i < 5; i++)
        {
            // Casting i + 1 names these Fire, Laser, FastShoot, Tracer and ShuRiKen, at x 100 to
            // 460; Arrow, value 0, gets no bar item.
            BuildSkillBarItem(((Eu_SkillName)(i + 1)).ToString(), main.ImmediateSkillBar.transform, 100 + 90 * i);
        }
        main.AppointSkillBar = NewUI("AppointSkillBar", part).AddComponent<AppointSkillBar>();
        for (int i = 0; i < 5; i++)
        {
            // Casting 6 + i names these RockSpine, ForceSweep, BladeStome, SlowDown and
            // ArcaneWall, at x 820 to 1180.
            BuildSkillBarItem(((Eu_SkillName)(6 + i)).ToString(), main.AppointSkillBar.transform, 820 + 90 * i);
        }

        Image appoint_mask = NewImage("AppointMask", part, "skill bar mask");
        // Centred at x 1000 and 460 wide, it spans 770 to 1230 and covers the appoint items, which
        // span 780 to 1220.
        Place(appoint_mask.gameObject, 1000, 55, 460, 100);
        Image immediate_mask = NewImage("ImmediateMask", part, "skill bar mask");
        // Centred at x 280, it spans 50 to 510 over the immediate items' 60 to 500.
        Place(immediate_mask.gameObject, 280, 55, 460, 100);
        // Index 0 is the appoint bar's mask and 1 the immediate bar's; both start hidden.
        main.SkillBarMask = new GameObject[] { appoint_mask.gameObject, immediate_mask.gameObject };
        appoint_mask.gameObject.SetActive(false);
        immediate_mask.gameObject.SetActive(false);
        return go;
    }

    static void BuildSkillBarItem(string name, Transform parent, float x)
    {
        Image image = NewImage(name, parent, null);
        Place(image.gameObject, x, 55, 80, 80);
        SkillBarItem item = image.gameObject.AddComponent<SkillBarItem>();
        item.Icon = image;
        item.NumberText = NewText("Number", item.transform);
    }

    static GameObject BuildStateFinalView(Transform holder)
    {
        StateFinalView final;
        GameObject go = NewView("StateFinalView", holder, out final);
        Transform part = final.ShowPart;
        final.Result = new GameObject[] { NewImage("Win", part, "result win").gameObject, NewImage("Fail", part, "result fail").gameObject };

        final.CoinCount = NewUI("CoinCount", part);
        final.CoinCountText = new Text[] { NewText("StateCoin", final.CoinCount.transform), NewText("WallHP", final.CoinCount.transform) };
        final.PassRewardGameObject = NewImage("PassReward", part, "coin icon").gameObject;
        final.PassReward = NewText("PassRewardText", final.PassRewardGameObject.transform);

        final.NextButton = NewButton("NextButton", part, "button next", 640, 150, 200, 80);
        final.AdsButton = NewButton("AdsButton", part, "button watch ad", 640, 260, 260, 80);
        // AdStaget index 0 is the offer and 1 the done state, each holding one TripleReward text.
        final.AdStaget = new GameObject[] { NewUI("AdOffer", final.AdsButton.transform), NewUI("AdDone", final.AdsButton.transform) };
        final.TripleReward1 = NewText("TripleReward1", final.AdStaget[0].transform);
        final.TripleReward2 = NewText("TripleReward2", final.AdStaget[1].transform);

        final.TipsView = NewUI("TipsView", part);
        final.Tips = NewText("Tips", final.TipsView.transform);
        final.CoinIcon = NewImage("CoinIcon", final.TipsView.transform, "coin icon").gameObject;
        final.Tips2 = NewText("Tips2", final.TipsView.transform);
        return go;
    }

    static GameObject BuildCfgView(Transform holder)
    {
        CfgView cfg;
        GameObject go = NewView("CfgView", holder, out cfg);
        Transform normal = NewUI("NormalPart", cfg.ShowPart).transform;
        cfg.NormalPart = normal.gameObject;

        // The Slider is added to an Image that Place positions, so the whole 400 by 40 bar takes
        // the pointer for the down and up triggers.
        cfg.MusicSlider = NewImage("MusicSlider", normal, "slider music").gameObject.AddComponent<Slider>();
        Place(cfg.MusicSlider.gameObject, 640, 500, 400, 40);
        // MusicDown on press and MusicUp on release bracket a drag; the sound slider below is
        // wired the same way.
        AddTrigger(cfg.MusicSlider.gameObject, EventTriggerType.PointerDown, data => cfg.MusicDown());
        AddTrigger(cfg.MusicSlider.gameObject, EventTriggerType.PointerUp, data => cfg.MusicUp());
        cfg.SoundEffSlider = NewImage("SoundSlider", normal, "slider sound").gameObject.AddComponent<Slider>();
        Place(cfg.SoundEffSlider.gameObject, 640, 420, 400, 40);
        AddTrigger(cfg.SoundEffSlider.gameObject, EventTriggerType.PointerDown, data => cfg.SoundEffDown());
        AddTrigger(cfg.SoundEffSlider.gameObject, EventTriggerType.PointerUp, data => cfg.SoundEffUp());
        cfg.VolumeText = NewText("VolumeText", normal);

        NewLanguageText("DifficultyText", normal, Eu_Text.Difficulty);
        ToggleGroup difficulty = normal.gameObject.AddComponent<ToggleGroup>();
        // Easy is index 0 at x 560 and Normal index 1 at 720; each is 120 wide, so they span 500
        // to 620 and 660 to 780.
        cfg.DToggle = new Toggle[]
        {
            NewToggle<Toggle>("Easy", normal, "toggle easy", difficulty, 560, 330),
            NewToggle<Toggle>("Normal", normal, "toggle normal", difficulty, 720, 330)
        };
        NewLanguageText("EasyText", cfg.DToggle[0].transform, Eu_Text.Easy);
        NewLanguageText("NormalText", cfg.DToggle[1].transform, Eu_Text.Normal);

        cfg.CreditButton = NewButton("CreditButton", normal, "button credit", 640, 230, 200, 60);
        cfg.MenuButton = NewButton("MenuButton", normal, "button menu", 500, 130, 200, 70);
        cfg.ReturnButton = NewButton("ReturnButton", normal, "button return", 780, 130, 200, 70);

        // CreditPart is a second child of ShowPart beside NormalPart, with its own return button
        // centred on the same y 130 row as the menu and return buttons.
        Transform credit = NewUI("CreditPart", cfg.ShowPart).transform;
        cfg.CreditPart = credit.gameObject;
        cfg.CreditTittleText = NewText("CreditTittle", credit);
        cfg.CreditText = NewText("CreditText", credit);
        cfg.CreditReturnButton = NewButton("CreditReturnButton", credit, "button return", 640, 130, 200, 70);
        return go;
    }

    static GameObject BuildSkillItem(Transform holder)
    {
        Image image = NewImage("SkillItem", holder, null);
        ((RectTransform)image.transform).sizeDelta = new Vector2(80, 80);
        image.gameObject.AddComponent<SkillItem>().Icon = image;
        return image.gameObject;
    }

    static GameObject BuildDragItem(Transform holder)
    {
        DragItem drag = NewUI("DragItem", holder).AddComponent<DragItem>();
        drag.BG = NewImage("BG", drag.transform, null);
        drag.Icon = NewImage("Icon", drag.transform, null);
        return drag.gameObject;
    }

    static GameObject BuildFinger(Transform holder)
    {
        GameObject go = NewUI("Finger", holder);
        go.AddComponent<Animator>();
        Finger finger = go.AddComponent<Finger>();
        finger.Icon = NewImage("Icon", go.transform, "finger pointing").transform;
        // The Button sits on the root, which has no Image; a click on the Icon child's image is
        // passed up to the nearest click handler, this Button.
        go.AddComponent<Button>().onClick.AddListener(finger.OnClick);
        return go;
    }
}
