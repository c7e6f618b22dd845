// The host's part: builds scene 0 in code, as the editor's scene would hold it. Art is blank.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public static class SceneBuilder
{
    /// <summary>
    /// Creates a named object, adding a RectTransform first when it is for UI. It is parented with
    /// worldPositionStays false, so the local position, rotation and scale stay as set instead of
    /// being adjusted to keep its world placement.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, bool ui = false)
    {
        var go = new GameObject(name);
        if (ui) go.AddComponent<RectTransform>();
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static T Add<T>(string name, Transform parent, bool ui = true) where T : Component
    {
        // Unlike Obj, ui defaults to true here, so components added through Add get a
        // RectTransform unless the caller passes false, as Sound does.
        return Obj(name, parent, ui).AddComponent<T>();
    }

    static Button Btn(string name, Transform parent, Object target, string method, object argument = null)
    {
        // The Image gives the button a graphic. The persistent listener calls the named method on
        // target, passing argument when one is given, as an OnClick list set in the editor would.
        var b = Add<Button>(name, parent);
        b.gameObject.AddComponent<Image>();
        b.onClick.AddPersistentListener(target, method, argument);
        return b;
    }

    static AudioSource Sound(Transform parent, string name)
    {
        var s = Add<AudioSource>(name, parent, false);
        // Each source gets an empty clip carrying the same name, so sounds can be told apart by
        // name.
        s.clip = new AudioClip { name = name };
        return s;
    }

    public static void Build(int index)
    {
        // Builds the whole scene in one pass: camera, controllers, player, platform prefabs and
        // pools, managers, UI pages and pop-ups, shop, services and cross-promotion. Later parts
        // refer to objects made earlier, such as the camera object that becomes the parent of
        // every canvas.
        var camParent = Obj("CameraParent");
        var cameraObj = Obj("Main Camera", camParent.transform);
        cameraObj.tag = "MainCamera";
        var camera = cameraObj.AddComponent<Camera>();
        // The camera sits 3 up and 4 back from its parent; the canvases made below are its
        // children, so they travel with it.
        cameraObj.transform.localPosition = new Vector3(0, 3, -4);

        // Controllers is the shared holder, and each controller built below is stored on it.
        var controllers = Obj("Controllers").AddComponent<Controllers>();
        var dayNight = controllers.gameObject.AddComponent<DayNightModeController>();
        dayNight.dayColor = Color.white; dayNight.nightColor = Color.black;
        dayNight.dayBgColor = new Color(0.8f, 0.9f, 1f); dayNight.nightBgColor = new Color(0.1f, 0.1f, 0.2f);
        dayNight.dayModeIcon = new Sprite { name = "day" }; dayNight.nightModeIcon = new Sprite { name = "night" };
        controllers.dayNightModeController = dayNight;

        var cam = Obj("CameraController").AddComponent<CameraController>();
        cam.mainCamera = camera; cam.camParent = camParent.transform; cam.anim = cameraObj.AddComponent<Animator>();
        controllers.cameraController = cam;

        // Player: a rigidbody box on the player layer with two downward ray points.
        var player = Obj("Player");
        player.layer = CONSTANT.PLAYER_LAYER;
        // The box is 0.5 tall and centred at y = 0.5, so its bottom is 0.25 above the start
        // platform's top at y = 0 (centre -0.1, height 0.2). The one-unit ray in Host.State
        // therefore reaches the platform.
        player.transform.position = new Vector3(0, 0.5f, 0);
        var view = player.AddComponent<PlayerView>();
        view.rb = player.AddComponent<Rigidbody>();
        player.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        view.childMesh = Obj("Mesh", player.transform).transform;
        view.rayPos1 = Obj("RayPos1", player.transform).transform;
        // The two ray points sit 0.2 ahead of the centre and 0.2 behind it along z, the axis along
        // which platform cells advance.
        view.rayPos1.localPosition = new Vector3(0, 0, 0.2f);
        view.rayPos2 = Obj("RayPos2", player.transform).transform;
        view.rayPos2.localPosition = new Vector3(0, 0, -0.2f);
        var pc = player.AddComponent<PlayerController>();
        // A one-bit mask that selects only the platform layer, so raycasts using it ignore the
        // player, rubies and every other layer.
        pc.platformMask = 1 << CONSTANT.PLATFORM_LAYER;
        pc.playerView = view; pc.moveSpeed = 4; pc.fallSpeed = 5; pc.rotationSpeed = 200;
        pc.meshRenderer = view.childMesh.gameObject.AddComponent<MeshRenderer>();
        controllers.playerController = pc;
        cam.target = player.transform;

        // The start platform under the player, there before the pool's first platform.
        var start = Obj("StartPlatform");
        start.layer = CONSTANT.PLATFORM_LAYER;
        var startBox = start.AddComponent<BoxCollider>();
        startBox.center = new Vector3(0, -0.1f, 0); startBox.size = new Vector3(1, 0.2f, 1);
        start.AddComponent<PlatformInfo>();

        // Platforms: three or more prefabs of cells in lanes, filled by GetCell in edit mode.
        var platformMaterial = new Material("platform");
        var platforms = Obj("PlatformController");
        var plc = platforms.AddComponent<PlatformController>();
        plc.platformPool = Obj("PlatformPool", platforms.transform).AddComponent<ObjectPool>();
        plc.effectPool = Obj("EffectPool", platforms.transform).AddComponent<ObjectPool>();
        // Each row is one platform prefab, and each entry is the x offset of one cell, with cell i
        // placed at z = i. Row 0 shifts to x = -1 from its fourth cell and row 1 to x = +1, while
        // rows 2 and 3 run straight.
        var lanes = new[] { new[] { 0, 0, 0, -1, -1 }, new[] { 0, 0, 0, 1, 1 }, new[] { 0, 0, 0, 0, 0 }, new[] { 0, 0, 0, 0, 0 } };
        var prefabs = new List<GameObject>();
        for (int p = 0; p < lanes.Length; p++)
        {
            var set = Obj("PlatformSet" + p);
            set.AddComponent<PlatformSetView>().size = lanes[p].Length;
            for (int i = 0; i < lanes[p].Length; i++)
            {
                var cell = Obj("Cell" + i, set.transform);
                cell.layer = CONSTANT.PLATFORM_LAYER;
                cell.transform.localPosition = new Vector3(lanes[p][i], 0, i);
                var box = cell.AddComponent<BoxCollider>();
                // Cells are one unit apart along z, and their collider tops at y = 0 line up with
                // the start platform.
                box.center = new Vector3(0, -0.1f, 0); box.size = new Vector3(1, 0.2f, 1);
                cell.AddComponent<PlatformInfo>();
                cell.AddComponent<MeshRenderer>().material = platformMaterial;
                // The third cell of every set carries a trigger ruby half a unit above it.
                if (i == 2)
                {
                    var ruby = Obj("Ruby", cell.transform);
                    ruby.layer = CONSTANT.RUBY_LAYER;
                    ruby.transform.localPosition = new Vector3(0, 0.5f, 0);
                    var rubyBox = ruby.AddComponent<BoxCollider>();
                    rubyBox.isTrigger = true; rubyBox.size = new Vector3(0.4f, 0.4f, 0.4f);
                    ruby.AddComponent<RubyView>();
                }
                // Only set 3 gets an obstacle, on its fourth cell, and only set 2 gets a speed
                // trigger, on its second cell; both are thin along z.
                if (p == 3 && i == 3)
                {
                    var obstacle = Obj("Obstacle", cell.transform);
                    obstacle.layer = CONSTANT.OBSTACLE_LAYER;
                    obstacle.transform.localPosition = new Vector3(0, 0.5f, 0);
                    var ob = obstacle.AddComponent<BoxCollider>(); ob.isTrigger = true; ob.size = new Vector3(0.6f, 0.6f, 0.2f);
                }
                if (p == 2 && i == 1)
                {
                    var speed = Obj("Speed", cell.transform);
                    speed.layer = CONSTANT.SPEED_LAYER;
                    speed.transform.localPosition = new Vector3(0, 0.5f, 0);
                    var sb = speed.AddComponent<BoxCollider>(); sb.isTrigger = true; sb.size = new Vector3(0.6f, 0.6f, 0.2f);
                    speed.AddComponent<SpeedCollider>().maxSpeed = 6;
                }
            }
            set.AddComponent<GetCell>();
            // OnEnable runs in editor mode so that GetCell fills the set before it is deactivated
            // and turned into a prefab.
            Engine.EditorCall(set, "OnEnable");
            // Deactivated before MakePrefab so the prefab is stored inactive; ObjectPool.Pool
            // activates each instance it hands out.
            set.SetActive(false);
            prefabs.Add(Engine.MakePrefab(set));
        }
        plc.platformPool.prefabs = prefabs.ToArray();
        var effects = new List<GameObject>();
        foreach (var n in new[] { "StarEffect", "NumberEffect", "ObstacleEffect" })
        {
            var e = Obj(n);
            e.AddComponent<ParticleSystem>();
            // Only NumberEffect gets a SpriteRenderer, which is wired into the sr field of its
            // PlusOne.
            if (n == "NumberEffect") { e.AddComponent<SpriteRenderer>(); e.AddComponent<PlusOne>().sr = e.GetComponent<SpriteRenderer>(); }
            e.SetActive(false);
            effects.Add(Engine.MakePrefab(e));
        }
        plc.effectPool.prefabs = effects.ToArray();
        plc.maxPlatform = 6; plc.curveChangeInterval = 5; plc.colorChangeDuration = 1;
        plc.platformMaterial = platformMaterial;
        plc.platformColors = new[] { Color.white, new Color(1, 0.5f, 0.5f), new Color(0.5f, 1, 0.5f) };
        // The first curve is zero, meaning no bend; the other two bend 2 to the side and 1 down,
        // in opposite x directions.
        plc.curves = new[] { Vector3.zero, new Vector3(2, -1, 0), new Vector3(-2, -1, 0) };
        // The platform material here is the same object the cells use, so any change made to it
        // shows on every cell.
        plc.materialsToCurve = new[] { new Material("player"), platformMaterial };
        controllers.platformController = plc;

        // Managers.
        var gm = Obj("GameManager");
        gm.AddComponent<GameManager>();
        var score = gm.AddComponent<ScoreManager>();
        score.rubyParent = Obj("RubyParent", gm.transform);
        score.celebrations = Obj("Celebrations", gm.transform).AddComponent<ParticleSystem>();

        var sounds = Obj("SoundManager").AddComponent<SoundManager>();
        // Every public AudioSource field of SoundManager gets its own source named after the
        // field, so adding an AudioSource field needs no change here.
        foreach (var f in typeof(SoundManager).GetFields())
            if (f.FieldType == typeof(AudioSource)) f.SetValue(sounds, Sound(sounds.transform, f.Name));

        // UI: a screen canvas that follows the camera, with the page prefabs.
        var ui = Obj("UI").AddComponent<UI>();
        var canvas = Add<Canvas>("UICanvas", cameraObj.transform);
        ui.UICanvas = canvas;
        ui.iLoadingPanel = Add<Image>("LoadingPanel", canvas.transform);
        ui.iLoadingPanel.gameObject.SetActive(false);
        var buttons = ui.gameObject.AddComponent<UIButton>();
        ui.menuPrefab = MenuPage(buttons);
        ui.gamePlayPrefab = GamePlayPage(score);
        ui.gameOverPrefab = GameOverPage(buttons);
        ui.purchasePrefab = PurchasePage(buttons);
        // Only the menu page is instantiated at start; the other page prefabs are just stored on
        // UI here.
        ui.currentActivePage = Instantiate(ui.menuPrefab, canvas.transform);

        var nav = Obj("Navigation").AddComponent<Navigation>();
        nav.canvas = Add<Canvas>("NavigationCanvas", cameraObj.transform);
        nav.panel = Add<Image>("Panel", nav.canvas.transform);
        nav.loadingTime = 0.3f;

        var popUp = Obj("PopUp").AddComponent<PopUp>();
        popUp.canvas = Add<Canvas>("PopUpCanvas", cameraObj.transform);
        popUp.panel = Add<Image>("Panel", popUp.canvas.transform);
        popUp.popUpBox = Obj("PopUpBox", popUp.canvas.transform, true);
        popUp.details = Add<Text>("Details", popUp.popUpBox.transform);
        // These call Submit and Cancel on PopUp, and the Revive and Close buttons below reuse the
        // same two methods for the revive box.
        popUp.submit = Btn("Submit", popUp.popUpBox.transform, popUp, "Submit").gameObject;
        popUp.submitTextValue = Add<Text>("Text", popUp.submit.transform);
        popUp.cancel = Btn("Cancel", popUp.popUpBox.transform, popUp, "Cancel").gameObject;
        popUp.cancelTextValue = Add<Text>("Text", popUp.cancel.transform);
        popUp.revivePopUp = Obj("RevivePopUp", popUp.canvas.transform, true);
        popUp.reviveSliceImage = Add<Image>("Slice", popUp.revivePopUp.transform);
        var revive = popUp.revivePopUp.AddComponent<UIRevive>();
        Btn("Revive", popUp.revivePopUp.transform, popUp, "Submit");
        Btn("Close", popUp.revivePopUp.transform, popUp, "Cancel");
        popUp.revivePopUp.SetActive(false);

        var incentive = Obj("IncentivePopUp").AddComponent<IncentivePopUp>();
        incentive.canvas = Add<Canvas>("IncentiveCanvas", cameraObj.transform);
        incentive.panel = Add<Image>("Panel", incentive.canvas.transform);
        incentive.popUpBox = Obj("PopUpBox", incentive.canvas.transform, true);
        incentive.details = Add<Text>("Details", incentive.popUpBox.transform);
        var ok = Btn("Button", incentive.popUpBox.transform, incentive, "ButtonAction");
        incentive.buttonTextValue = Add<Text>("Text", ok.transform);
        incentive.characterHolder = Obj("CharacterHolder", incentive.popUpBox.transform, true);
        incentive.coinPopUpBox = Obj("CoinPopUpBox", incentive.canvas.transform, true);
        incentive.watchAd = Btn("WatchAd", incentive.coinPopUpBox.transform, buttons, "WatchAd").gameObject;
        // This Close button passes false as the argument to Cancel.
        Btn("Close", incentive.coinPopUpBox.transform, incentive, "Cancel", false);

        // Shop: characters priced 100 rubies; char1 is given free.
        var shop = Obj("PurchaseManager");
        var pm = shop.AddComponent<PurchaseManager>();
        pm.lockedColor = Color.black; pm.unlockedColor = Color.white;
        var store = shop.AddComponent<StoreManager>();
        var characters = new List<GameObject>();
        var products = new List<NonConsumableProduct>();
        for (int i = 1; i <= 4; i++)
        {
            // Each character is a UI object whose Buy button calls Select on its ItemInfo. The
            // product id equals the prefab name, which is how State lists owned characters through
            // IsPurchased.
            var item = Obj("char" + i, null, true);
            var info = item.AddComponent<ItemInfo>();
            info.itemParent = item;
            info.itemMeshObject = Obj("Mesh", item.transform, true);
            info.itemMeshObject.AddComponent<MeshRenderer>();
            info.locker = Obj("Locker", item.transform, true);
            info.material = new Material("char" + i);
            Btn("Buy", item.transform, info, "Select");
            characters.Add(Engine.MakePrefab(item));
            // Each character costs 100 of VIRTUAL_CURRENCY, and StoreManager.Buy deducts that only
            // when the balance covers the price.
            products.Add(new NonConsumableProduct { id = "char" + i, currencyType = CurrencyType.VIRTUAL, price = 100, virtualCurrencyID = "VIRTUAL_CURRENCY" });
        }
        // The remove-ads product is priced in real money, so StoreManager.Buy hands it to billing.
        products.Add(new NonConsumableProduct { id = store.removeAdID, currencyType = CurrencyType.REAL });
        pm.itemPrefabs = characters.ToArray();
        store.virtualCurrencies = new[] { new VirtualCurrency { id = "VIRTUAL_CURRENCY" } };
        store.nonConsumableProducts = products.ToArray();
        // Three coin packs, each adding its own amount to VIRTUAL_CURRENCY when given.
        store.consumableProducts = new[] { 1000, 5000, 10000 }.Select(n => new ConsumableProduct
        {
            id = "com.melvevex.twistyrush.coin_pack_" + n, balance = n, virtualCurrencyID = "VIRTUAL_CURRENCY"
        }).ToArray();

        var services = Obj("Services");
        services.AddComponent<IncentiveService>();
        services.AddComponent<SocialService>();
        services.AddComponent<PushNotification>();
        // AdService counts games across scene loads, so it sits on the object NativeActivity keeps.
        var native = Obj("NativeActivity");
        native.AddComponent<NativeActivity>();
        native.AddComponent<AdService>();

        var promo = Obj("CrossPromotion").AddComponent<CrossPromotion>();
        promo.bundleId = "com.example.runner";
        var inter = Add<Canvas>("InterstitialCanvas", promo.transform).transform;
        Add<Image>("BG", inter);
        Btn("DownloadImage", inter, promo, "Open").gameObject.AddComponent<RawImage>();
        // The Image that Btn added is removed, leaving the RawImage as the button's graphic.
        Object.Destroy(inter.Find("DownloadImage").GetComponent<Image>());
        Btn("Close", inter, promo, "Close");
        var thumbs = Add<Canvas>("ThumbnailCanvas", promo.transform).transform;
        var thumbBox = Obj("ThumbnailCrossPromo", thumbs, true).transform;
        Add<Text>("Text", Obj("ThumbnailBG", thumbBox, true).transform);
        var raw = Add<RawImage>("ThumbnailRawImage", thumbBox);
        raw.gameObject.AddComponent<VideoPlayer>();
        raw.gameObject.AddComponent<Button>().onClick.AddPersistentListener(promo, "OpenThumbnailLink");
    }

    static GameObject Instantiate(GameObject prefab, Transform parent)
    {
        // Object.Instantiate adds a "(Clone)" suffix to the copy's name, so the prefab's name is
        // restored; host paths and the page name printed by State then read Menu.
        var go = (GameObject)Object.Instantiate(prefab);
        go.name = prefab.name;
        go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject Page(string name, out Transform root)
    {
        var page = Obj(name, null, true);
        var rt = (RectTransform)page.transform;
        // Anchors spanning 0 to 1 with a zero sizeDelta make the page fill its parent canvas.
        rt.anchorMin = Vector2.zero; rt.anchorMax = Vector2.one; rt.sizeDelta = Vector2.zero;
        root = page.transform;
        return page;
    }

    static GameObject MenuPage(UIButton b)
    {
        var page = Page("Menu", out var t);
        var menu = page.AddComponent<UIMenu>();
        var night = page.AddComponent<UINightModePage>();
        menu.top = Obj("Top", t, true);
        menu.bottom = Obj("Bottom", t, true);
        menu.touchPanel = Obj("TouchPanel", t, true);
        menu.menuButtons = Obj("MenuButtons", menu.bottom.transform, true);
        menu.settingsMoreButton = Obj("SettingsMore", menu.bottom.transform, true);
        menu.gameModePage = Obj("GameModes", t, true);
        menu.classicBestScore = Add<Text>("ClassicBest", menu.gameModePage.transform);
        menu.slideBestScore = Add<Text>("SlideBest", menu.gameModePage.transform);
        menu.gameModePage.SetActive(false);
        Btn("Play", menu.touchPanel.transform, b, "Play");
        Btn("GameModes", menu.top.transform, menu, "ShowGameModes");
        Btn("Settings", menu.bottom.transform, b, "Settings");
        foreach (var m in new[] { "Purchase", "Leaderboard", "Achievements", "Share", "Rate" })
            Btn(m, menu.menuButtons.transform, b, m);
        foreach (var m in new[] { "ToggleSound", "ToggleDayNightMode", "Like", "More", "RestorePurchase" })
            Btn(m, menu.settingsMoreButton.transform, b, m);
        menu.settingsMoreButton.SetActive(false);
        night.texts = new[] { menu.classicBestScore, menu.slideBestScore };
        night.images = new Image[0];
        night.loadingPanels = new Image[0];
        // The icon is looked up by name among the settings buttons, so this must come after the
        // loop that creates ToggleDayNightMode.
        night.icon = menu.settingsMoreButton.transform.Find("ToggleDayNightMode").GetComponent<Image>();
        var removeAd = Btn("RemoveAd", menu.menuButtons.transform, b, "RemoveAd").gameObject;
        page.AddComponent<UIRemoveAd>().button = removeAd;
        var sound = page.AddComponent<UISound>();
        sound.soundImage = menu.settingsMoreButton.transform.Find("ToggleSound").GetComponent<Image>();
        // Both fields point at the ToggleSound image.
        sound.musicImage = sound.soundImage;
        sound.soundOnSprite = new Sprite { name = "sound on" }; sound.soundOffSprite = new Sprite { name = "sound off" };
        return Engine.MakePrefab(page);
    }

    static GameObject GamePlayPage(ScoreManager score)
    {
        var page = Page("GamePlay", out var t);
        var gp = page.AddComponent<UIGamePlay>();
        gp.scoreHolder = Obj("ScoreHolder", t, true);
        gp.rubyHolder = Obj("RubyHolder", t, true);
        gp.ruby = Add<Text>("Ruby", gp.rubyHolder.transform);
        var s = page.AddComponent<UIGamePlayScore>();
        s.currentScoreText = Add<Text>("Score", gp.scoreHolder.transform);
        s.bestScoreText = Add<Text>("Best", gp.scoreHolder.transform);
        page.AddComponent<UIGamePlayCurrency>().currencyText = Add<Text>("Currency", gp.rubyHolder.transform);
        return Engine.MakePrefab(page);
    }

    static GameObject GameOverPage(UIButton b)
    {
        var page = Page("GameOver", out var t);
        var go = page.AddComponent<UIGameOver>();
        go.WaitSeconds = 0.5f;
        go.top = Obj("Top", t, true);
        go.bottom = Obj("Bottom", t, true);
        go.highScoreLabel = Obj("HighScore", go.top.transform, true);
        // The high-score label and all three offers start hidden.
        go.highScoreLabel.SetActive(false);
        var offers = Obj("Offers", go.bottom.transform, true);
        go.incentiveHorizontalGroup = offers.AddComponent<HorizontalLayoutGroup>();
        go.watchAd = Obj("WatchAd", offers.transform, true);
        go.freeGift = Obj("FreeGift", offers.transform, true);
        go.unlockItem = Obj("UnlockItem", offers.transform, true);
        Btn("Button", go.watchAd.transform, b, "WatchAd");
        Btn("Button", go.freeGift.transform, b, "FreeGift");
        Btn("Button", go.unlockItem.transform, b, "UnlockItem");
        foreach (var o in new[] { go.watchAd, go.freeGift, go.unlockItem }) o.SetActive(false);
        var s = page.AddComponent<UIGameOverScore>();
        s.currentScoreText = Add<Text>("Score", go.top.transform);
        s.bestScoreText = Add<Text>("Best", go.top.transform);
        foreach (var m in new[] { "Replay", "Home", "Purchase", "Share", "Leaderboard", "Rate" })
            Btn(m, go.bottom.transform, b, m);
        return Engine.MakePrefab(page);
    }

    static GameObject PurchasePage(UIButton b)
    {
        var page = Page("Purchase", out var t);
        var p = page.AddComponent<UIPurchase>();
        p.canvas = Add<Canvas>("Canvas", t);
        p.currency = Add<Text>("Currency", t);
        p.notEnoughVCAnim = page.AddComponent<Animator>();
        var c = page.AddComponent<UIPurchasePageCurrency>();
        c.currencyText = p.currency; c.anim = p.notEnoughVCAnim;
        Btn("Back", t, b, "Back");
        // Each coin button passes its amount, matching the consumable packs' balances, as the
        // argument to PurchaseCoin.
        foreach (var n in new[] { 1000, 5000, 10000 }) Btn("Coins" + n, t, b, "PurchaseCoin", n);
        Btn("RemoveAd", t, b, "RemoveAd");
        Btn("RestorePurchase", t, b, "RestorePurchase");
        return Engine.MakePrefab(page);
    }
}
