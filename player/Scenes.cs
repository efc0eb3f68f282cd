// The player's scenes and prefabs. Unity builds these from its scene and prefab files, which can't be
// had here; each builds the objects, names and links that the game's scripts look up or bind, and
// nothing else. Sprites and sounds are blank placeholders.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each clip is created with its path as its name, which AudioManager.StopMusicByPath compares
    /// against the playing clip.
    /// </summary>
    public static readonly string[] Sounds =
    {
        "Click", "BottomButton", "SpinEnd", "scrollBGM", "winning", "line", "gem-1", "gem-2", "gem-3", "gem-4", "gem-5",
        "LevelUp", "FreeSpinPop", "RemoveFreeSpin", "FreeSpinOver"
    };

    /// <summary>
    /// The cost of slot n is at index n - 1. The 0 belongs to slot1, the only slot that starts
    /// open, so its cost label stays hidden. There are six entries, one per slot scene and home
    /// item.
    /// </summary>
    private static readonly int[] SlotCosts = { 0, 3000, 8000, 12000, 15000, 20000 };

    public static void Register()
    {
        Host.RegisterScene("Intro", Intro);
        Host.RegisterScene("HomePage", HomePage);
        // All six slot scenes use one builder, so they differ only by name.
        for (int n = 1; n <= 6; n++)
            Host.RegisterScene("Slot_" + n, Slot);
        Host.RegisterPrefab("Loading", Loading);
        Host.RegisterPrefab("AlertPopUp", AlertPopUp);
        Host.RegisterPrefab("PayTablePopUp", PayTablePopUp);
        Host.RegisterPrefab("FreeSpinPopUp", FreeSpinPopUp);
        Host.RegisterPrefab("FreeSpinOverPopUp", FreeSpinOverPopUp);
        Host.RegisterPrefab("LevelUpPopUp", LevelUpPopUp);
        // Resources.Load checks resources before prefabs, so a sound named like a prefab path
        // would shadow that prefab.
        foreach (var sound in Sounds)
            Host.RegisterResource(sound, AudioClip.Create(sound, 1, 1, 44100, false));
    }

    private static void Intro()
    {
        var canvas = Add<Canvas>("Canvas", null).transform;
        var progress = Make("Progress", canvas);
        var bar = Add<Image>("Bar", progress.transform);
        bar.fillAmount = 0;
        var info = Make("Info", canvas);
        info.SetActive(false);
        // These roots wake only once the whole scene is built, so each Awake can find objects made
        // after it.
        Add<InternetValidator>("InternetValidator", null);
        Add<Core>("Core", null);
        Add<GameManager>("GameManager", null);
        var flurry = Add<FlurryMono>("FlurryMono", null);
        Set(flurry, "_iosApiKey", "ios-api-key");
        Set(flurry, "_androidApiKey", "android-api-key");
        var intro = Add<Intro>("Intro", null);
        intro.fillProgress = bar;
        Set(intro, "_progress", progress);
        Set(intro, "tf_Info", info);
    }

    private static void HomePage()
    {
        var canvas = Add<Canvas>("Canvas", null).transform;
        var ui = canvas.gameObject.AddComponent<HomePageUIController>();
        ui.topBar = Rect("TopBar", canvas);
        Label("TxtCoin", Make("BgCoins", ui.topBar).transform);
        Label("TextLv", Add<Image>("LvProbar", Make("BgLevel", ui.topBar).transform).transform);
        ui.btnBuyCoin = Btn("ButtonBuyCoin", ui.topBar);
        // CenterView.Awake reads content and its items. It runs only after the scene is built, so
        // content can still be set after AddComponent.
        ui.centerView = Add<CenterView>("CenterView", canvas);
        ui.centerView.content = Rect("Content", ui.centerView.transform);
        for (int n = 1; n <= 6; n++)
        {
            var item = Add<CenterViewItem>("slot" + n, ui.centerView.content);
            // Items sit 400 apart on x. GotoPage puts content at minus an item's position, so
            // slot3 at 800 is centred with content at -800.
            item.transform.localPosition = new Vector3((n - 1) * 400, 0, 0);
            item.open = n == 1;
            item.cost = SlotCosts[n - 1];
            item.CostGO = Make("Cost", item.transform);
            item.CostGO.SetActive(!item.open);
            // N0 groups thousands in the current culture and shows no decimals, e.g. 12000 as
            // 12,000 under en-US.
            Label("Text", item.CostGO.transform, item.cost.ToString("N0"));
        }
        ui.centerView.onSelect.AddListener(ui.OnSelectedCenterViewItem);
    }

    private static void Slot()
    {
        var canvas = Add<Canvas>("Canvas", null).transform;
        var ui = canvas.gameObject.AddComponent<GameUIController>();
        ui.topBar = Rect("TopBar", canvas);
        Label("TxtCoin", ui.topBar);
        Label("TextLv", Add<Image>("LvProbar", ui.topBar).transform);
        ui.btnHome = Btn("ButtonHome", ui.topBar);
        ui.btnMusic = Add<Toggle>("ToggleMusic", ui.topBar);
        ui.btnBuyCoin = Btn("ButtonBuyCoin", ui.topBar);
        ui.slotScrollPanel = Rect("SlotPanel", canvas);
        ui.baseGame = Reels(ui.slotScrollPanel);
        ui.bottomBar1 = Rect("BottomBar1", canvas);
        foreach (var button in new[] { "ButtonLine-", "ButtonLine+", "ButtonBet-", "ButtonBet+", "ButtonPayTable", "ButtonMaxLines", "ButtonSpin" })
            Btn(button, ui.bottomBar1);
        // Find needs the exact name from the list above.
        ui.bottomBar1.Find("ButtonPayTable").gameObject.AddComponent<UITouchScale>();
        ui.bottomBar2 = Rect("BottomBar2", canvas);
        // Both bars get the same four label names, so a lookup by name must start from the right
        // bar.
        foreach (var bar in new[] { ui.bottomBar1, ui.bottomBar2 })
            foreach (var label in new[] { "TextLines (1)", "TextBet (1)", "TextTotalBet (1)", "TextWin (1)" })
                Label(label, bar);
        ui.autoSpinTopBar = Rect("AutoSpinTopBar", canvas);
        Label("Text", ui.autoSpinTopBar);
        ui.popCanvas = Add<Canvas>("PopCanvas", canvas);
        // The first Resources.Load builds the prefab's template and keeps it. Load returns the
        // template's component of the asked type, which must sit on its root.
        ui.payTablePopPrefab = Resources.Load<PayTablePopUp>("PayTablePopUp");
        ui.freeSpinPopPrefab = Resources.Load<FreeSpinPopUp>("FreeSpinPopUp");
        ui.freeSpinPopOverPrefab = Resources.Load<FreeSpinOverPopUp>("FreeSpinOverPopUp");
        ui.levelUpPopPrefab = Resources.Load<LevelUpPopUp>("LevelUpPopUp");
    }

    // Five columns of twelve icons (0 wild, 11 scatter), the cells "reel-row" and forty paylines.
    private static BaseGame Reels(Transform panel)
    {
        var game = Add<Row3Game>("Game", panel);
        var reels = Make("Reels", game.transform).transform;
        // One icon array is shared by all five columns, so a change to it shows in every column.
        var icons = new Sprite[12];
        for (int i = 0; i < icons.Length; i++)
            icons[i] = new Sprite { name = "icon" + i };
        game.cols = new Column[5];
        for (int c = 0; c < game.cols.Length; c++)
        {
            game.cols[c] = Add<Column>("Column" + c, reels);
            game.cols[c].icons = icons;
        }
        game.linesContainer = Make("Lines", game.transform).transform;
        // Lines are numbered from 1 and cells from 0: Line1 to Line40, then 0-0 to 4-2, fifteen
        // cells in all.
        for (int i = 1; i <= 40; i++)
            Add<UILineRenderer>("Line" + i, game.linesContainer);
        game.rectContainer = Make("Rects", game.transform).transform;
        for (int c = 0; c < 5; c++)
            for (int r = 0; r < 3; r++)
                Add<UILineRenderer>(c + "-" + r, game.rectContainer);
        return game;
    }

    private static GameObject Loading()
    {
        var loading = Add<Loading>("Loading", null);
        loading.block = Add<Image>("Block", loading.transform);
        return loading.gameObject;
    }

    private static GameObject AlertPopUp()
    {
        var pop = PopUp<AlertPopUp>("AlertPopUp");
        pop.txtInfo = Label("TxtInfo", pop.container);
        pop.btnNo = Btn("ButtonNo", pop.container, "No");
        pop.btnYes = Btn("ButtonYes", pop.container, "Yes");
        return pop.gameObject;
    }

    private static GameObject PayTablePopUp()
    {
        var pop = PopUp<PayTablePopUp>("PayTablePopUp");
        pop.pageView = Add<PageView>("PageView", pop.container);
        pop.pageView.content = Rect("Content", pop.pageView.transform);
        for (int i = 1; i <= 3; i++)
            Add<Image>("Page" + i, pop.pageView.content);
        pop.btnBackGame = Btn("ButtonBack", pop.container);
        pop.btnPrevPage = Btn("ButtonPrev", pop.container);
        pop.btnNextPage = Btn("ButtonNext", pop.container);
        return pop.gameObject;
    }

    private static GameObject FreeSpinPopUp()
    {
        var pop = PopUp<FreeSpinPopUp>("FreeSpinPopUp");
        pop.txtFreeSpin = Label("TxtFreeSpin", pop.container);
        pop.btnStart = Btn("ButtonStart", pop.container);
        pop.lights = Lights(pop.container);
        return pop.gameObject;
    }

    private static GameObject FreeSpinOverPopUp()
    {
        var pop = PopUp<FreeSpinOverPopUp>("FreeSpinOverPopUp");
        pop.txtFreeSpin = Label("TxtFreeSpin", pop.container);
        pop.txtInfo = Label("TxtInfo", pop.container, "Won in {0} free spins");
        pop.btnBack = Btn("ButtonBack", pop.container);
        pop.lights = Lights(pop.container);
        return pop.gameObject;
    }

    private static GameObject LevelUpPopUp()
    {
        var pop = PopUp<LevelUpPopUp>("LevelUpPopUp");
        pop.lighting = Make("Lighting", pop.container).transform;
        pop.center = Rect("Center", pop.container);
        Label("TextBet", pop.center, "Max bet {0}");
        Label("TextCoin", pop.center, "Reward {0}");
        pop.top = Rect("Top", pop.container);
        Label("TextVal", pop.top, "{0}");
        pop.btnBack = Btn("ButtonBack", pop.container);
        return pop.gameObject;
    }

    // A pop-up root with its half-transparent mask and its container.
    private static T PopUp<T>(string name) where T : Component
    {
        var pop = Add<T>(name, null);
        var mask = Add<Image>("Mask", pop.transform);
        mask.color = new Color(0, 0, 0, 0.6f);
        // Set finds a private mask or container only if T itself declares it.
        Set(pop, "mask", mask);
        Set(pop, "container", Rect("Container", pop.transform));
        return pop;
    }

    private static Transform[] Lights(Transform parent)
    {
        return new[] { Make("Light1", parent).transform, Make("Light2", parent).transform };
    }

    private static GameObject Make(string name, Transform parent)
    {
        var go = new GameObject(name);
        // With no parent the object stays a root of the scene.
        if (parent)
            go.transform.SetParent(parent);
        return go;
    }

    private static T Add<T>(string name, Transform parent) where T : Component => Make(name, parent).AddComponent<T>();

    private static RectTransform Rect(string name, Transform parent) => (RectTransform)Make(name, parent).transform;

    private static Text Label(string name, Transform parent, string text = "")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    private static Button Btn(string name, Transform parent, string title = null)
    {
        var button = Add<Image>(name, parent).gameObject.AddComponent<Button>();
        // A null title adds no child; an empty string still adds an empty Text.
        if (title != null)
            Label("Text", button.transform, title);
        return button;
    }

    // Fills a serialized field, public or not, as the engine does from a scene file.
    public static void Set(object target, string field, object value)
    {
        // GetField sees the type's own fields and its non-private inherited ones, not private
        // fields of a base class. When no field matches it returns null and SetValue throws
        // NullReferenceException. A value that doesn't fit the field's type makes SetValue throw
        // ArgumentException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
