/*
 * Builds in code a scene of managers and screens, wires each named button to a public handler by
 * reflection, and drives it by text commands one frame at a time. The constructor routes Unity's
 * log and quit events into the output buffer and loads the preferences. It then builds everything
 * under an inactive root and activates the root once every field is assigned. Run parses one
 * command and then clicks, taps, sends a message, advances frames, prints state or quits. It
 * returns and clears everything logged meanwhile. Once Quit is set, from the command or from
 * Application.quitting, each Run saves the preferences.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using com.unity3d.player;
using Sys;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the host's part that Unity does for the game: builds in code the scene it would load (the
/// managers, the screens with the children, buttons and inspector values their fields name), runs
/// its frames at 60 a second and carries out typed commands, printing what the stand-ins reported.
/// </summary>
public class Scene
{
    /// <summary>
    /// One frame's time step; wait turns seconds into frames at this rate, so wait 0.5 runs 30
    /// frames.
    /// </summary>
    const float FrameSeconds = 1f / 60f;

    /// <summary>
    /// Collects log lines and Say lines until Run returns them and clears the buffer, so each Run
    /// reports only what happened during it.
    /// </summary>
    readonly StringBuilder output = new StringBuilder();
    /// <summary>
    /// Buttons keyed by the target object's name, a space and the handler name, e.g. "StartUI
    /// OnPlayBtnClick"; a later Bind with the same key replaces the earlier button.
    /// </summary>
    readonly Dictionary<string, Button> handlers = new Dictionary<string, Button>();
    /// <summary>
    /// Top-level objects that Show prints, in the order they were built, skipping any that are
    /// inactive.
    /// </summary>
    readonly List<GameObject> shown = new List<GameObject>();
    readonly GameObject root;
    /// <summary>
    /// Inactive holder for the ball, tile and task row templates, so the templates stay out of the
    /// shown hierarchy and only their copies appear.
    /// </summary>
    readonly GameObject prefabs;

    /// <summary>
    /// Program stops reading input as soon as this is true.
    /// </summary>
    public bool Quit { get; private set; }

    /// <param name="prefsPath">the file that keeps the saved data</param>
    public Scene(string prefsPath)
    {
        // Exceptions are printed with their stack trace; every other log type is printed as the
        // message alone.
        Application.logMessageReceived += (text, stack, type) => output.AppendLine(type == LogType.Exception ? text + "\n" + stack : text);
        // Game code that quits the application ends the session the same way the quit command
        // does.
        Application.quitting += () => Quit = true;
        // Preferences are loaded before anything is built, so components that read them while
        // being set up see the saved values.
        PlayerPrefs.Load(prefsPath);
        Screen.SetResolution(1080, 1920, true);
        UnityPlayer.currentActivity = new UnityPlayerActivity();
        root = new GameObject("Scene");
        // The root stays inactive while Build fills in every field and is activated only
        // afterwards, so no component runs with its references still unset.
        root.SetActive(false);
        prefabs = Make(root, "Prefabs", false);
        Build();
        root.SetActive(true);
        // The first frame runs here, and its output is returned by the Run("") call Program makes
        // before it reads any input.
        Time.RunFrame(FrameSeconds);
    }

    /// <summary>
    /// Creates the managers and the shared templates, then each screen with its labels and bound
    /// buttons, and finally UIManager, which receives every screen once they all exist.
    /// </summary>
    void Build()
    {
        Make(root, "Main Camera").AddComponent<Camera>().orthographicSize = 640f;
        Make(root, "SDKManager").AddComponent<SDKManager>();
        ShopManager shop = Make(root, "ShopManager").AddComponent<ShopManager>();
        shop.removeAdsForAdndroid = "remove_ads";
        shop.priceForAndroid = 12f;
        shop.removeAdsForIos = "remove_ads_ios";
        shop.priceForIos = 12f;
        shop.giftDiamondPurchase = new GiftPurchase { sku = "gift_pack", value = 600, price = 6f, skuName = "超值礼包", skuDesc = "600颗钻石" };
        shop.diamondPurchase = new[] { Pack("diamond_100", 100, 1f), Pack("diamond_600", 600, 6f), Pack("diamond_1500", 1500, 12f) };
        shop.useMoneyBalls = new[] { Ball(2001, "ball_2001", "火焰球", 6f), Ball(2002, "ball_2002", "闪电球", 12f) };
        // Diamond balls get an empty sku, which Ball turns into payType 0; 1001 is the free one at
        // price 0.
        shop.useDiamondBalls = new[] { Ball(1001, "", "", 0f), Ball(1002, "", "", 200f), Ball(1003, "", "", 500f) };
        Make(root, "ScoreManager").AddComponent<ScoreManager>();
        SoundManager sound = Make(root, "SoundManager").AddComponent<SoundManager>();
        sound.gameObject.AddComponent<AudioSource>();
        sound.btnClickSound = Audio(sound.gameObject, "btn_click");
        sound.selectBallSound = Audio(sound.gameObject, "select_ball");
        sound.overSound = Audio(sound.gameObject, "game_over");
        BallManager balls = Make(root, "BallManager").AddComponent<BallManager>();
        balls.ballsText = Label(balls.gameObject, "BallsText").gameObject.AddComponent<Node>();
        // The ball count text starts fully transparent.
        balls.ballsText.SetFade(0f);
        // The ball template lives under the inactive Prefabs object, so only BallManager.Create's
        // copies enter play.
        balls.ballPrefab = Make(prefabs, "Ball");
        GameObject shapes = Make(root, "ShapeManager");
        shapes.AddComponent<ShapeManager>();
        Controller controller = Make(root, "Controller").AddComponent<Controller>();
        // PinBall and Tip are created inactive, unlike the other Controller children.
        controller.pinBall = Make(controller.gameObject, "PinBall", false);
        controller.pinBall.AddComponent<GameController>();
        controller.tip = Make(controller.gameObject, "Tip", false).AddComponent<Tip>();
        controller.tip.gameObject.AddComponent<Image>();
        controller.environment = Make(controller.gameObject, "Environment").AddComponent<Environment>();
        controller.ballMaterial = new PhysicsMaterial2D { name = "BallMaterial", bounciness = 0.8f };
        // Controller, BallManager and ShapeManager join the screens in Show's listing.
        shown.AddRange(new[] { controller.gameObject, balls.gameObject, shapes });

        // One tile template with its four child images is shared by both shop screens as
        // ballBuyPrefab.
        GameObject tile = Make(prefabs, "BallTile");
        tile.AddComponent<Button>();
        foreach (string part in new[] { "DescribleImg", "BallUnlockImg", "BallLockedImg", "BallSelectImg" })
        {
            Make(tile, part).AddComponent<Image>();
        }

        // The start screen is the only screen created active; Panel hides all the others.
        StartUI start = Panel<StartUI>(true);
        start.diamondLabel = Label(start.gameObject, "DiamondLabel");
        start.musicOnBtn = Bind(start, "OnMusicOnBtnClick", "MusicOnBtn");
        start.musicOffBtn = Bind(start, "OnMusicOffBtnClick", "MusicOffBtn");
        start.vibratorOnBtn = Bind(start, "OnVibratorOnBtnClick", "VibratorOnBtn");
        start.vibratorOffBtn = Bind(start, "OnVibratorOffBtnClick", "VibratorOffBtn");
        start.restoreBtn = Bind(start, "OnRestoreBtnClick", "RestoreBtn");
        // The red dot is a child of the daily button, so hiding the button hides the dot too.
        start.dailyRedPoint = Make(Bind(start, "OnDailyBtnClick", "DailyBtn"), "DailyRedPoint");
        Bind(start, "OnPlayBtnClick", "PlayBtn");
        Bind(start, "OnLuckBtnClick", "LuckBtn");
        Bind(start, "OnShopBtnClick", "ShopBtn");

        GameUI game = Panel<GameUI>();
        game.bestScoreLabel = Label(game.gameObject, "BestScoreLabel");
        game.scoreLabel = Label(game.gameObject, "ScoreLabel");
        game.scoreLabelNode = game.scoreLabel.gameObject.AddComponent<Node>();
        game.diamondLabel = Label(game.gameObject, "DiamondLabel");
        game.videoClearTimeLabel = Label(game.gameObject, "VideoClearTimeLabel");
        game.speedUpBtn = Bind(game, "OnSpeedUpBtnClick", "SpeedUpBtn");
        game.bombBtn = Bind(game, "OnBombBtnClick", "BombBtn");
        Bind(game, "OnPauseBtnClick", "PauseBtn");

        PauseUI pause = Panel<PauseUI>();
        pause.musicOnBtn = Bind(pause, "OnMusicOnBtnClick", "MusicOnBtn");
        pause.musicOffBtn = Bind(pause, "OnMusicOffBtnClick", "MusicOffBtn");
        pause.vibratorOnBtn = Bind(pause, "OnVibratorOnBtnClick", "VibratorOnBtn");
        pause.vibratorOffBtn = Bind(pause, "OnVibratorOffBtnClick", "VibratorOffBtn");
        Bind(pause, "OnContinueBtnClick", "ContinueBtn");
        Bind(pause, "OnRestartBtnClick", "RestartBtn");
        Bind(pause, "OnMainMenuBtnClick", "MainMenuBtn");

        NewShopUI newShop = Panel<NewShopUI>();
        newShop.diamondLabel = Label(newShop.gameObject, "DiamondLabel");
        // Three diamond pack objects, Pack1 to Pack3, each given a Button.
        newShop.diamondPurchase = new[] { "Pack1", "Pack2", "Pack3" }.Select(n => Make(newShop.gameObject, n)).ToArray();
        foreach (GameObject pack in newShop.diamondPurchase)
        {
            pack.AddComponent<Button>();
        }
        newShop.scrollGrid = Grid(newShop.gameObject);
        newShop.ballBuyPrefab = tile;
        GameObject buyInitBall = Bind(newShop, "OnBuyInitBallBtnClick", "BuyInitBallBtn");
        newShop.BuyInitBallBtn = buyInitBall.GetComponent<Button>();
        // The price label sits two levels down, under Price inside the button.
        newShop.buyInitBallNeedDiamondLabel = Label(Make(buyInitBall, "Price"), "PriceLabel");
        newShop.buyInitBallFg = InitBallMarks(buyInitBall);
        Bind(newShop, "OnBackBtnClick", "BackBtn");

        OverUI over = Panel<OverUI>();
        over.musicOnBtn = Bind(over, "OnMusicOnBtnClick", "MusicOnBtn");
        over.musicOffBtn = Bind(over, "OnMusicOffBtnClick", "MusicOffBtn");
        over.dailyRedPoint = Make(Bind(over, "OnDailyBtnClick", "DailyBtn"), "DailyRedPoint");
        over.bestScoreLabel = Label(over.gameObject, "BestScoreLabel");
        over.scoreLable = Label(over.gameObject, "ScoreLabel");
        over.medalImg = Make(over.gameObject, "MedalImg").AddComponent<Image>();
        over.medalLabel = Label(over.gameObject, "MedalLabel");
        over.anim = over.gameObject.AddComponent<Animator>();
        over.medalInfo = new[] { Medal(50f, "medal_bronze"), Medal(90f, "medal_silver"), Medal(100f, "medal_gold") };
        Bind(over, "OnRePlayBtnclick", "RePlayBtn");
        Bind(over, "OnMainMenuBtnClick", "MainMenuBtn");
        Bind(over, "OnShopBtnClick", "ShopBtn");

        MarketUI market = Panel<MarketUI>();
        // MarketUI and ShopUI share one object, so the buttons of both start their keys with
        // MarketUI, e.g. click MarketUI OnWatchRewardBtnClick.
        ShopUI marketShop = market.gameObject.AddComponent<ShopUI>();
        marketShop.diamondLabel = Label(market.gameObject, "DiamondLabel");
        marketShop.scrollGrid = Grid(market.gameObject);
        marketShop.ballBuyPrefab = tile;
        GameObject marketInitBall = Bind(marketShop, "OnBuyInitBallBtnClick", "BuyInitBallBtn");
        marketShop.BuyInitBallBtn = marketInitBall.GetComponent<Button>();
        marketShop.buyInitBallNeedDiamondLabel = Label(Make(marketInitBall, "Price"), "PriceLabel");
        marketShop.buyInitBallFg = InitBallMarks(marketInitBall);
        Bind(marketShop, "OnWatchRewardBtnClick", "WatchRewardBtn");
        Bind(market, "OnClosedBtnClick", "CloseBtn");

        WaitUI wait = Panel<WaitUI>();
        wait.waitImg = Make(wait.gameObject, "WaitImg").transform;
        wait.waitImg.gameObject.AddComponent<Image>();

        PinBallUI pin = Panel<PinBallUI>();
        pin.diamondLabel = Label(pin.gameObject, "DiamondLabel");
        pin.freeBtn = Bind(pin, "OnFreeBtnClick", "FreeBtn").AddComponent<Node>();
        pin.pannel = Make(pin.gameObject, "Pannel").AddComponent<Node>();
        Bind(pin, "OnBackBtnClick", "BackBtn");

        TipUI tipUI = Panel<TipUI>();
        tipUI.image = Make(tipUI.gameObject, "Image").AddComponent<Node>();
        tipUI.image.gameObject.AddComponent<Image>();
        tipUI.text = Label(tipUI.gameObject, "Text").gameObject.AddComponent<Node>();

        GuardUI guard = Panel<GuardUI>();
        guard.guardSpeed = Make(guard.gameObject, "GuardSpeed");
        // Guard buttons are children of their guard objects rather than of the screen, but their
        // keys still begin with GuardUI.
        Bind(guard, "OnSpeedBtnClick", "SpeedBtn", guard.guardSpeed);
        guard.guardBomb = Make(guard.gameObject, "GuardBomb");
        Bind(guard, "OnbombBtnClick", "BombBtn", guard.guardBomb);

        ReliveUI relive = Panel<ReliveUI>();
        relive.bestScoreLabel = Label(relive.gameObject, "BestScoreLabel");
        relive.scoreLable = Label(relive.gameObject, "ScoreLabel");
        relive.reliveByAdsBtnNode = Bind(relive, "OnReliveByAdsBtnClick", "ReliveByAdsBtn").AddComponent<Node>();
        relive.relivebyDiamondBtnNode = Bind(relive, "OnReliveByDiamondBtnClick", "ReliveByDiamondBtn").AddComponent<Node>();
        Bind(relive, "OnNothanksBtnClick", "NoThanksBtn");

        DailyTaskUI daily = Panel<DailyTaskUI>();
        daily.scrollGrid = Grid(daily.gameObject);
        daily.ItemPool = daily.gameObject.AddComponent<Pool>();
        // The pool's template is the task row built under Prefabs.
        daily.ItemPool.prefab = TaskRow();
        Bind(daily, "OnCloseBtnClick", "CloseBtn");

        GiftUI gift = Panel<GiftUI>();
        // Handler names are passed exactly as the scripts spell them, e.g. onBtnClose or
        // OnRePlayBtnclick, because GetMethod matches names exactly.
        Bind(gift, "onBtnClose", "CloseBtn");
        Bind(gift, "onBtnSureClick", "SureBtn");

        PayTipUI pay = Panel<PayTipUI>();
        pay.desLabel = Label(pay.gameObject, "DesLabel");
        pay.priceLabel = Label(pay.gameObject, "PriceLabel");
        pay.animator = pay.gameObject.AddComponent<Animator>();
        pay.payTipAnimObj = Make(pay.gameObject, "PayTipAnim", false);
        // One inactive animation object per money ball, named from its id, e.g. Ball2001 and
        // Ball2002, under the inactive PayTipAnim.
        pay.animObj = shop.useMoneyBalls.Select(b => new PayTipUI.PayAnimObject { id = b.id, animObj = Make(pay.payTipAnimObj, "Ball" + b.id, false) }).ToArray();
        Bind(pay, "OnCloseBtnClick", "CloseBtn");
        Bind(pay, "OnPayBtnClick", "PayBtn");

        // UIManager is built last, so every screen and script it is given already exists.
        UIManager ui = Make(root, "UIManager").AddComponent<UIManager>();
        ui.startUI = start.gameObject;
        ui.gameUI = game.gameObject;
        ui.pauseUI = pause.gameObject;
        ui.shopUI = newShop.gameObject;
        ui.overUI = over.gameObject;
        ui.marketUI = market.gameObject;
        ui.waitUI = wait.gameObject;
        ui.pinBallUI = pin.gameObject;
        ui.tipUI = tipUI.gameObject;
        ui.guardUI = guard.gameObject;
        ui.reliveUI = relive.gameObject;
        ui.DailyTaskUI = daily.gameObject;
        ui.giftUI = gift;
        ui.guardUIScript = guard;
        ui.payTipUIScript = pay;
    }

    /// <summary>The daily-task row that the pool copies.</summary>
    DailyTaskNode TaskRow()
    {
        // The row is built under the inactive Prefabs object and holds the eight references
        // DailyTaskNode exposes.
        GameObject row = Make(prefabs, "TaskRow");
        DailyTaskNode node = row.AddComponent<DailyTaskNode>();
        node.bg01 = Make(row, "Bg01").AddComponent<Image>();
        node.bg02 = Make(row, "Bg02").AddComponent<Image>();
        node.slider = Make(row, "Slider").AddComponent<Image>();
        node.getBtn = Make(row, "GetBtn").AddComponent<Button>();
        node.gotImg = Make(row, "GotImg");
        node.decribeLabel = Label(row, "DescribeLabel");
        node.processLabel = Label(row, "ProcessLabel");
        node.rewardLable = Label(row, "RewardLabel");
        return node;
    }

    static GameObject Make(GameObject parent, string name, bool active = true)
    {
        // Every object gets a RectTransform. Its own active flag is set before it is parented, and
        // children default to active, so whether they show depends on their ancestors.
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.SetActive(active);
        go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>A screen, named after its script; all but the start screen start hidden.</summary>
    T Panel<T>(bool active = false) where T : MonoBehaviour
    {
        // The screen is named after its script type, so GameObject.Find, tap paths and click keys
        // all use names like PauseUI.
        GameObject panel = Make(root, typeof(T).Name, active);
        shown.Add(panel);
        return panel.AddComponent<T>();
    }

    static Text Label(GameObject parent, string name)
    {
        return Make(parent, name).AddComponent<Text>();
    }

    static Transform Grid(GameObject parent)
    {
        // The grid has three columns of 200 by 200 cells with gaps of 20 in both directions.
        GameObject grid = Make(parent, "Grid");
        GridLayoutGroup layout = grid.AddComponent<GridLayoutGroup>();
        layout.cellSize = new Vector2(200f, 200f);
        layout.spacing = new Vector2(20f, 20f);
        layout.constraintCount = 3;
        return grid.transform;
    }

    static GameObject[] InitBallMarks(GameObject parent)
    {
        // Children named InitBall1 to InitBall4, in that order.
        return Enumerable.Range(1, 4).Select(i => Make(parent, "InitBall" + i)).ToArray();
    }

    static AudioSource Audio(GameObject parent, string clip)
    {
        AudioSource source = Make(parent, clip).AddComponent<AudioSource>();
        // The clip is named after the child object that plays it.
        source.clip = new AudioClip { name = clip };
        return source;
    }

    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    static DiamondPurchase Pack(string sku, int value, float price)
    {
        // The product name and the description are both built from the diamond count.
        return new DiamondPurchase { sku = sku, value = value, price = price, skuName = value + "颗钻石", skuDesc = value + "颗钻石" };
    }

    static BallProducts Ball(int id, string sku, string name, float price)
    {
        // payType is 0 for an empty sku and 1 otherwise. Sprite names come from the id, e.g. 2001
        // gives ball2001, ball2001_locked and ball2001_describe.
        return new BallProducts
        {
            id = id, payType = sku == "" ? 0 : 1, sku = sku, skuName = name, skuDesc = name, price = price,
            lockedSprite = Art("ball" + id + "_locked"), unlockedSprite = Art("ball" + id), describleSprite = Art("ball" + id + "_describe"),
        };
    }

    static OverUI.MedalInfo Medal(float rate, string sprite)
    {
        return new OverUI.MedalInfo { rate = rate, img = Art(sprite) };
    }

    /// <summary>A button that the scene binds to the handler, as the inspector's On Click list does.</summary>
    GameObject Bind(MonoBehaviour target, string handler, string name, GameObject parent = null)
    {
        // The button becomes a child of parent if one is given, otherwise of the target's object.
        // The handler is looked up once among the public methods and invoked by reflection with no
        // arguments on each click.
        GameObject go = Make(parent ?? target.gameObject, name);
        Button button = go.AddComponent<Button>();
        MethodInfo method = target.GetType().GetMethod(handler);
        button.onClick.AddListener(() => method.Invoke(target, null));
        handlers[target.gameObject.name + " " + handler] = button;
        return go;
    }

    /// <summary>Carries out one command and returns what it printed, with what the game reported meanwhile.</summary>
    public string Run(string line)
    {
        // Runs of spaces collapse, so "  wait   1" splits into two words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // An empty or blank line has command "", which does nothing but still returns the pending
        // output; Program uses this to flush the startup output.
        string command = words.Length > 0 ? words[0] : "";
        if (command == "click" && words.Length == 3)
        {
            Button button;
            // The key is rebuilt exactly as Bind stored it, so click takes the object name and the
            // handler name.
            if (handlers.TryGetValue(words[1] + " " + words[2], out button)) Press(button, words[1] + " " + words[2]);
            else Say("no button is bound to " + words[1] + " " + words[2]);
        }
        else if (command == "tap" && words.Length == 2)
        {
            // Find may return null, and Press reports that as a missing button.
            Press(Find(words[1]), words[1]);
        }
        else if (command == "send" && words.Length >= 3)
        {
            // Words after the method are rejoined with single spaces into one argument; with none
            // the argument is null, so only methods callable without an argument qualify.
            Send(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
        }
        else if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // Seconds are rounded to whole frames: wait 0.5 runs 30, wait 0.01 rounds 0.6 up to 1,
            // and zero or a negative value runs none.
            for (int i = 0; i < (int)System.Math.Round(seconds * 60); i++) Time.RunFrame(FrameSeconds);
        }
        else if (command == "show")
        {
            Show();
        }
        else if (command == "quit")
        {
            Quit = true;
        }
        else if (command != "")
        {
            // Any other word is answered with the usage line, and so is a known command with the
            // wrong word count or an unparsable wait.
            Say("commands: click <object> <method> | tap <path> | send <object> <method> [arg] | wait <seconds> | show | quit");
        }
        if (command == "click" || command == "tap" || command == "send")
        {
            // Actions get one frame afterwards, so what that frame does in response appears in the
            // same output.
            Time.RunFrame(FrameSeconds);
        }
        if (Quit)
        {
            // The save runs on every Run once Quit is set, including the Run that set it.
            PlayerPrefs.Save();
        }
        string text = output.ToString();
        output.Clear();
        return text;
    }

    void Say(string text)
    {
        output.AppendLine(text);
    }

    /// <summary>A button by its path from the screen: names, or indexes among the children.</summary>
    static Button Find(string path)
    {
        // The first part names a top-level object, looked up with GameObject.Find. Each later part
        // is a child index if it parses as an integer and a child name otherwise, e.g.
        // NewShopUI/Grid/0 reaches the grid's first child. An out-of-range index or an unknown
        // name ends in null.
        string[] parts = path.Split('/');
        GameObject screen = GameObject.Find(parts[0]);
        Transform t = screen ? screen.transform : null;
        foreach (string part in parts.Skip(1))
        {
            if (t == null) break;
            t = int.TryParse(part, out int i) ? (i < t.childCount ? t.GetChild(i) : null) : t.Find(part);
        }
        return t == null ? null : t.GetComponent<Button>();
    }

    void Press(Button button, string name)
    {
        // The checks follow what a player could do: a missing button, a hidden one, and a disabled
        // or non-interactable one are each reported instead of invoked.
        if (button == null)
        {
            Say("no button " + name);
        }
        else if (!button.gameObject.activeInHierarchy)
        {
            Say("refused: " + name + " is not shown");
        }
        else if (!button.enabled || !button.interactable)
        {
            Say("refused: " + name + " cannot be pressed");
        }
        else
        {
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                // Handlers run through MethodInfo.Invoke, which wraps their exceptions in
                // TargetInvocationException. The inner one is logged, so the output shows the
                // handler's own error and stack, and the session goes on.
                Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
            }
        }
    }

    /// <summary>A message from outside the scripts, the argument turned into the parameter's type.</summary>
    void Send(string name, string method, string arg)
    {
        // These two purchase completion messages are turned away by name, before any object is
        // looked up.
        if (method == "M2U_Buycompleted" || method == "M2U_RestoreCompelete")
        {
            Say("refused: only billing completes a purchase, and billing here answers unpaid");
            return;
        }
        GameObject go = GameObject.Find(name);
        // Searches every script on the object and each public method, taking the first match by
        // name that fits the argument count. With no argument a method must have no required
        // parameters; with one it needs at least one parameter and at most one required.
        var found = go == null ? default : go.GetComponents<MonoBehaviour>()
            .SelectMany(s => s.GetType().GetMethods().Select(x => (target: s, method: x)))
            .FirstOrDefault(c => c.method.Name == method && c.method.GetParameters().Count(p => !p.IsOptional) <= (arg == null ? 0 : 1) && c.method.GetParameters().Length >= (arg == null ? 0 : 1));
        MethodInfo m = found.method;
        if (m == null)
        {
            Say("no active object " + name + " takes " + method + (arg == null ? "" : " with an argument"));
            return;
        }
        try
        {
            // The argument goes to the first parameter, converted with the invariant culture, e.g.
            // "2.5" to a float; every other parameter takes its default value.
            object[] args = m.GetParameters().Select((p, i) => i == 0 && arg != null ? Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray();
            object result = m.Invoke(found.target, args);
            // Methods that return a value have the result printed, e.g. "GetX = 3".
            if (m.ReturnType != typeof(void)) Say(method + " = " + result);
        }
        catch (FormatException)
        {
            // The conversion runs inside the try, so an argument such as "abc" for an int
            // parameter is reported here instead of being logged as an exception.
            Say("refused: " + arg + " is not a " + m.GetParameters()[0].ParameterType.Name);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
        }
    }

    void Show()
    {
        // The summary line reads the static Instance of five managers and the current time scale.
        Say(string.Format(CultureInfo.InvariantCulture, "state {0}  diamonds {1}  score {2}  best {3}  speed {4}  pinball balls {5}",
            Controller.Instance.GameState, DiamondManager.Instance.DiamondAmont, ScoreManager.Instance.Score,
            ScoreManager.Instance.BestScore, Time.timeScale, PinBallManager.Instance.PinBallCounter));
        foreach (GameObject go in shown)
        {
            // An inactive top-level object is skipped together with all of its children.
            if (go.activeInHierarchy) Print(go.transform, 0, 0);
        }
    }

    /// <summary>One line an object: text, sprite, fill, fade, button state, scale, rotation, scripts switched off; then its shown children.</summary>
    void Print(Transform t, int depth, int index)
    {
        // Each depth level adds two spaces of indent.
        StringBuilder line = new StringBuilder(new string(' ', depth * 2) + t.name);
        // Copies, whose names end in (Clone), are tagged with their index among their siblings,
        // e.g. #0, which is the index a tap path uses to reach them.
        if (t.name.EndsWith("(Clone)")) line.Append(" #" + index);
        Text text = t.GetComponent<Text>();
        if (text) line.Append(" \"" + text.text + "\"");
        Image image = t.GetComponent<Image>();
        if (image && image.sprite) line.Append(" <" + image.sprite.name + ">");
        // Only partial fills and alphas below 1 are printed; full values add nothing to the line.
        if (image && image.fillAmount < 1f) line.Append(" fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
        Graphic graphic = t.GetComponent<Graphic>();
        if (graphic && graphic.color.a < 1f) line.Append(" alpha " + graphic.color.a.ToString("0.##", CultureInfo.InvariantCulture));
        Button button = t.GetComponent<Button>();
        // A button is marked unpressable when it is disabled or not interactable, the same test
        // Press uses.
        if (button) line.Append(button.enabled && button.interactable ? " [button]" : " [button: cannot be pressed]");
        if (t.localScale.x != 1f || t.localScale.y != 1f) line.Append(" scale " + t.localScale);
        if (t.localEulerAngles.z != 0f) line.Append(" rotation " + t.localEulerAngles.z.ToString("0.#", CultureInfo.InvariantCulture));
        // Each disabled Behaviour on the object is named, e.g. (GameController off).
        foreach (Behaviour b in t.gameObject.GetComponents<Behaviour>().Where(b => !b.enabled)) line.Append(" (" + b.GetType().Name + " off)");
        Say(line.ToString());
        for (int i = 0; i < t.childCount; i++)
        {
            // Only children active in themselves are printed; the parent being printed means it is
            // already shown.
            if (t.GetChild(i).gameObject.activeSelf) Print(t.GetChild(i), depth + 1, i);
        }
    }
}
