/*
 * Builds every scene of the game in code and registers each builder under its scene name, together
 * with the game data asset that lasts for the whole run. Register must run before any scene loads:
 * it fills GameData with nine levels and replaces the engine's scene table with these builders.
 * The helpers Obj, Add, Label, Btn and PopUp create RectTransform objects under a parent and wire
 * buttons to public methods of the project's managers. A tap therefore reaches the same code that
 * saved listeners would. BuildMap also creates the managers kept across loads, while the other
 * builders make only their own Canvas and level objects.
 */
using System;
using System.Collections.Generic;
using AdvancedMobilePaint;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandIn;

/// <summary>
/// The scenes and the game data asset, built in code as their files would hold them: objects,
/// components, field values and buttons wired to the project's public methods.
/// </summary>
public static class Scenes
{
    public const string Map = "Map";
    /// <summary>The game data asset: changes to it last while the program runs.</summary>
    public static GameDataScriptableObj GameData;

    static readonly string[] levelNames = { "PackingBags", "CarWash", "RoadTrip", "Fishing", "ArtSchool", "TentAssembly", "LevelSelect", "PackUp", "GoingHome" };

    public static void Register()
    {
        // Levels are added in levelNames order, so a level's index here matches its Level button
        // on the map.
        GameData = new GameDataScriptableObj { name = "GameData", gameProgressType = EGameProgress.OneByOne };
        for (int i = 0; i < levelNames.Length; i++)
        {
            // Index 6 is the only level-select entry and index 0 the only level unlocked at start.
            // Every other level is locked for progress. Only index 8 gets a swap button, 0; all
            // others use -1.
            GameData.levels.Add(new LevelDataClass
            {
                levelName = levelNames[i],
                miniGameType = i == 6 ? EMiniGameType.LevelSelect : EMiniGameType.MiniGame,
                miniGameLockType = i == 0 ? EMiniGameLockType.Unlocked : EMiniGameLockType.LockedForProgress,
                // Going home takes the place of the packing level's button, at the house.
                swapWithButton = i == 8 ? 0 : -1,
            });
        }
        // Only the first level has a sub-level, DressKids, which also gets its own scene below.
        GameData.levels[0].subLevelNames = new[] { "DressKids" };

        // Clearing first means a second Register call leaves only these builders, with no scene
        // from an earlier call.
        Engine.Scenes.Clear();
        Engine.Scenes[Map] = BuildMap;
        Engine.Scenes["TentAssembly"] = BuildTent;
        Engine.Scenes["LevelSelect"] = BuildLevelSelect;
        // The levels with no script in src/: their Canvas alone; the space key finishes them.
        foreach (string level in new[] { "PackingBags", "DressKids", "CarWash", "RoadTrip", "Fishing", "ArtSchool", "PackUp", "GoingHome", GlobalVariables.sceneToLoad })
        {
            // Each builder keeps its own title, and the scene is a fresh Canvas with one Title
            // label naming the level. GlobalVariables.sceneToLoad is read during this call, so a
            // later change to it registers no new scene.
            string title = level;
            Engine.Scenes[level] = () => Label("Title", BuildCanvas().transform, title);
        }
    }

    static GameObject Obj(string name, Component parent, float x = 0, float y = 0, bool active = true)
    {
        // Every object gets a RectTransform. x and y are local to the parent, or world coordinates
        // when there is no parent.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Makes a new object with the given name and position and returns the component of type T
    /// added to it.
    /// </summary>
    static T Add<T>(string name, Component parent, float x = 0, float y = 0) where T : Component
    {
        return Obj(name, parent, x, y).AddComponent<T>();
    }

    static Text Label(string name, Component parent, string text)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// The listener is the first on the click event; callers may add more, as the colour buttons
    /// do.
    /// </summary>
    static Button Btn(string name, Component parent, UnityAction onClick, float x = 0, float y = 0)
    {
        Button button = Add<Button>(name, parent, x, y);
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>A pop-up, closed until a MenuManager opens it; its Close button ends as its animation would.</summary>
    static Menu PopUp(string name, Component parent)
    {
        // Starts inactive, with an Animator next to its Menu.
        GameObject go = Obj(name, parent, 0, 0, false);
        go.AddComponent<Animator>();
        Menu menu = go.AddComponent<Menu>();
        // Closing clears IsOpen and resets the object in one step, with no wait for a closing
        // animation.
        Btn("Close", menu, () => { menu.IsOpen = false; menu.ResetObject(); });
        return menu;
    }

    static MenuManager BuildCanvas()
    {
        // Each scene's Canvas is a root object with its own MenuManager. The Millers pop-up, its
        // Text and the loading and transition screens are children of it. The last two start
        // inactive, and MenuManager shows them only through ShowHideLoading and the scene-load
        // coroutine.
        MenuManager menu = new GameObject("Canvas", typeof(RectTransform)).AddComponent<MenuManager>();
        menu.millersPopUp = PopUp("MillersPopUp", menu).gameObject;
        menu.millersText = Label("Text", menu.millersPopUp.transform, "");
        menu.millersText.gameObject.AddComponent<TranslateObject_enable>();
        menu.loadingScreen = Obj("Loading", menu, 0, 0, false);
        menu.transitionScreen = Obj("Transition", menu, 0, 0, false);
        return menu;
    }

    static void BuildMap()
    {
        // The kept managers: a second copy from a reloaded map destroys itself.
        MiniGameManager miniGames = new GameObject("MiniGameManager").AddComponent<MiniGameManager>();
        // The manager gets the same GameData object that Register filled, so changes made to it
        // are seen on every later map load.
        miniGames.mapSceneName = Map;
        miniGames.gameData = GameData;
        ADManager ads = new GameObject("ADManager").AddComponent<ADManager>();
        // These are the values the ad components read: ggtype, the interstitial threshold
        // startAdtime, and the China-build flag isGuoNei.
        ads.ggtype = 1;
        ads.startAdtime = 3;
        ads.isGuoNei = false;
        // isChinese true marks the texts built here as Chinese. changeTextPart translates them
        // only when the device language is not Chinese.
        new GameObject("LanguageManager").AddComponent<LanguageManager>().isChinese = true;
        PayManager pay = new GameObject("PayManager").AddComponent<PayManager>();
        GameObject payCanvas = Obj("Canvas", pay);
        Obj("PayTest", payCanvas.transform);
        // The pay button is wired to click_showpay and then hidden. The remove-ads tip below
        // starts inactive with its buy and close buttons.
        pay.adbtn = Btn("adbtn", payCanvas.transform, pay.click_showpay).gameObject;
        pay.adbtn.SetActive(false);
        pay.noadtip = Obj("noadtip", payCanvas.transform, 0, 0, false);
        Label("Text", pay.noadtip.transform, "去除广告");
        Btn("Buy", pay.noadtip.transform, pay.clickbtn_noad);
        Btn("Close", pay.noadtip.transform, pay.click_colsepaytip);

        MapManager map = new GameObject("MapManager").AddComponent<MapManager>();
        // The same MenuManager is the Canvas's and the MapManager's.
        MenuManager menu = map.menuManager = BuildCanvas();
        menu.millersPopUp.AddComponent<InertEnable>();
        map.scrollRect = Add<ScrollRect>("Map", menu, 0, 400);
        // The Levels object is the scroll content, so the level buttons and the car are its
        // children and scroll together.
        map.scrollRect.content = (RectTransform)Obj("Levels", map.scrollRect).transform;
        map.levelButtons = new List<Transform>();
        for (int i = 0; i < levelNames.Length; i++)
        {
            // The copy gives each listener its own index; without it every listener would see the
            // loop's final value, 9. Level i sits 250 units above Level i-1, so Level 3 is at y
            // 750.
            int index = i;
            Button level = Btn("Level" + i, map.scrollRect.content, () => map.StartLevel(index), 0, 250 * i);
            map.levelButtons.Add(level.transform);
            GameObject flag = Obj("FlagLevel", level);
            Obj("Point", level);
            Transform flagImage = Add<Image>("Flag", flag.transform).transform;
            Obj("Lock", flagImage);
            Text timer = Label("Timer", flagImage, "");
            timer.gameObject.SetActive(false);
            Obj("AnimationHolder", Obj("LevelUnlocked", flag.transform).transform).AddComponent<Animator>();
            // Only level 4, Fishing, gets a one-hour wait timer, which shows through that button's
            // hidden Timer label.
            if (i == 4)
            {
                MapButtonTimer buttonTimer = level.gameObject.AddComponent<MapButtonTimer>();
                buttonTimer.hoursToWait = 1;
                buttonTimer.timerText = timer;
            }
        }
        // Shown in place of the packing level's button while going home is the newest level.
        map.levelButtons[8].gameObject.SetActive(false);
        // The car is a child of the scrolled content too, so it moves with the level buttons.
        map.carAnimator = Add<Animator>("Car", map.scrollRect.content);
        Btn("MillersButton", menu, map.ShowMillersPopUp);
        Btn("RewardButton", menu, () => map.RewardTimeForVideo(4));
        // The manager is looked up through Instance at tap time rather than through the local
        // variable, so the tap reaches whichever manager is current after reloads.
        Btn("ResetButton", menu, () => MiniGameManager.Instance.ResetGameData());

        // Texts: the scenes are written in Chinese.
        GameObject topBar = Obj("TopBar", menu);
        topBar.AddComponent<TranslateObject>();
        topBar.AddComponent<BindPayBtnActive>();
        Label("Player", topBar.transform, "玩家");
        // The title carries its English text, Camping Trip, on the component beside it.
        Label("Title", menu, "露营之旅").gameObject.AddComponent<ItemTransalte>().transstr = "Camping Trip";
        Label("HealthNotice", menu, "抵制不良游戏，拒绝盗版游戏。").gameObject.AddComponent<Chinese_show>();
        Label("EnglishNotice", menu, "Have a great camping trip!").gameObject.AddComponent<Chinese_show>().chinaShow = Chinese_show.showType.english_show;
        GameObject splash = Obj("Splash", menu, 0, 0, false);
        splash.AddComponent<loadingEnable>();
        Label("AgeNotice", menu, "适龄提示：本游戏适合3岁以上的儿童。").gameObject.AddComponent<guoneishow>().loading = splash;

        // Ads and the remove-ads purchase.
        Obj("AdBanner", menu).AddComponent<ADGGType>();
        MoreScript moreGames = Add<MoreScript>("More", menu);
        // More, Privacy and NoAds each get a Button on the same object whose listener calls that
        // object's own script.
        moreGames.gameObject.AddComponent<Button>().onClick.AddListener(moreGames.clickMore);
        YszcScripte privacy = Add<YszcScripte>("Privacy", menu);
        privacy.gameObject.AddComponent<Button>().onClick.AddListener(privacy.clickMore);
        noads_pay noAds = Add<noads_pay>("NoAds", menu);
        noAds.gameObject.AddComponent<Button>().onClick.AddListener(noAds.Pay);
        Label("NoAdsBanner", menu, "去广告").gameObject.AddComponent<bingOtherNoadBtn>();
    }

    static void BuildLevelSelect()
    {
        BuildCanvas();
        LevelSelectManager select = new GameObject("LevelSelectManager").AddComponent<LevelSelectManager>();
        select.pinkFlag = new Sprite("PinkFlag", new Texture2D(1, 1));
        select.grayFlag = new Sprite("GrayFlag", new Texture2D(1, 1));
        // Levels is a root object, not a child of the Canvas.
        select.scrollRectHolder = Obj("Levels", null);
        select.levelParticle = Obj("LevelParticle", select.scrollRectHolder.transform);
        select.listOfLevels = new List<GameObject>();
        // There is one level per badge. With three badges, Level0 to Level2 sit at x 0, 200 and
        // 400, and levelPositions records each flag's world position at build time.
        select.levelPositions = new Vector3[GlobalVariables.badges.Length];
        for (int i = 0; i < GlobalVariables.badges.Length; i++)
        {
            // Copied so each LevelSelect button passes its own index.
            int index = i;
            GameObject flag = Obj("FlagLevel", Obj("Level" + i, select.scrollRectHolder.transform, 200 * i, 0).transform);
            Btn("LevelSelect", flag.transform, () => select.SelectLevel(index));
            // Every flag starts with the pink sprite.
            Add<Image>("Flag", flag.transform).sprite = select.pinkFlag;
            select.listOfLevels.Add(flag.transform.parent.gameObject);
            select.levelPositions[i] = flag.transform.position;
        }
    }

    static void BuildTent()
    {
        MenuManager menu = BuildCanvas();
        TentAssemblyManager tent = new GameObject("TentAssemblyManager").AddComponent<TentAssemblyManager>();
        tent.menuManager = menu;
        // The AudioSource is added with the object, so Play_LevelFinished finds it through
        // GetComponent.
        new GameObject("SoundManager", typeof(AudioSource)).AddComponent<SoundManager>().levelFinished = new AudioClip { name = "LevelFinished" };
        GameObject mainMenu = Obj("MainMenu", menu);
        mainMenu.AddComponent<Animator>();
        GameObject gameplay = Obj("Gameplay", mainMenu.transform);
        tent.tentBaseGO = Obj("TentBase", gameplay.transform, 400, 300);
        tent.tentBase = tent.tentBaseGO.AddComponent<Image>();

        // Four phases: the parts of each under child 0, their targets beside them.
        string[][] parts = { new[] { "Ground" }, new[] { "PoleOne", "PoleTwo" }, new[] { "Tent", "Blanket" }, new[] { "Package" } };
        // There is one Phase object per entry of parts, in play order: ground, poles, tent and
        // blanket, then package.
        tent.gamePhases = new Transform[parts.Length];
        TutorialController tutorial = tent.tutorialController = Add<TutorialController>("Tutorial", menu);
        tutorial.hand = Obj("Hand", tutorial, 0, 0, false);
        tutorial.dragItems = new Transform[parts.Length];
        tutorial.dragTargets = new Transform[parts.Length];
        List<Image> images = new List<Image>();
        for (int p = 0; p < parts.Length; p++)
        {
            GameObject phase = Obj("Phase" + p, gameplay.transform);
            phase.AddComponent<Animator>();
            tent.gamePhases[p] = phase.transform;
            GameObject items = Obj("Items", phase.transform), targets = Obj("Targets", phase.transform);
            for (int i = 0; i < parts[p].Length; i++)
            {
                // Items sit at x 100 and their targets at x 500, stacked 100 apart. PoleTwo starts
                // at (100, 200) with its target at (500, 200), so a drag must end within the
                // part's snapDistance of that point.
                OtherBasicEffects part = Add<OtherBasicEffects>(parts[p][i], items.transform, 100, 100 + 100 * i);
                part.target = Obj(parts[p][i], targets.transform, 500, 100 + 100 * i).transform;
                // Phase 1's poles wait until their phase arrives.
                part.isDragable = p != 1;
                // Every placed part reports to ItemDoneInPhase.
                part.onItemPlaced.AddListener(tent.ItemDoneInPhase);
                // Images are collected in parts order, six in all, which the assignments below
                // rely on. Index 0 is Ground, 1 PoleOne, 2 PoleTwo, 3 Tent, 4 Blanket and 5
                // Package.
                images.Add(part.gameObject.AddComponent<Image>());
            }
            // The hint for phase p runs from its first item to that item's target. GetChild(0)
            // pairs them because items and targets are added in the same order.
            tutorial.dragItems[p] = items.transform.GetChild(0);
            tutorial.dragTargets[p] = targets.transform.GetChild(0);
        }
        tent.tentGround = images[0];
        tent.vertOne = images[1];
        tent.vertTwo = images[2];
        tent.tentAssambled = images[3];
        tent.blanket = images[4];
        tent.tentPackage = images[5];

        // The painting screen.
        GameObject gameplay2 = Obj("Gameplay2", mainMenu.transform);
        // tapTargets has one entry, so TapTheTarget works only with index 0.
        tutorial.tapTargets = new[] { Btn("PaintFlag", gameplay2.transform, tent.SetUpFlagForPainting).transform };
        GameObject paint = Obj("Paint", gameplay2.transform);
        // The class name is qualified because the namespace and the class share the name
        // AdvancedMobilePaint.
        tent.paintEngine = paint.AddComponent<AdvancedMobilePaint.AdvancedMobilePaint>();
        TentPaintHelper helper = paint.AddComponent<TentPaintHelper>();
        helper.colorButtonsHolder = Obj("Colors", gameplay2.transform).transform;
        // Red's check starts on. A colour tap calls ChangeDrawingColor, then
        // DisableColorCheckMarks, then turns its own check on, in the order the listeners were
        // added, so the tapped colour's check is the one left on.
        foreach (KeyValuePair<string, Color> colour in new Dictionary<string, Color> { { "Red", Color.red }, { "Green", new Color(0, 1, 0) }, { "Blue", new Color(0, 0, 1) } })
        {
            Button button = Add<Button>(colour.Key, helper.colorButtonsHolder);
            button.gameObject.AddComponent<Image>().color = colour.Value;
            GameObject check = Obj("Check", button, 0, 0, colour.Key == "Red");
            button.onClick.AddListener(() => tent.ChangeDrawingColor(button.gameObject));
            button.onClick.AddListener(helper.DisableColorCheckMarks);
            button.onClick.AddListener(() => check.SetActive(true));
        }
        Btn("Fill", gameplay2.transform, tent.SetFloodFill);
        Btn("Brush", gameplay2.transform, tent.SetVectorBrush);
        Btn("Clear", gameplay2.transform, tent.ClearAll);
        Btn("Apply", gameplay2.transform, tent.ApplyDrawingToFlag);
        Btn("Done", gameplay2.transform, tent.NextPhase);
        // The flag's shape on the 256 x 256 canvas: opaque inside, clear outside.
        tent.flagMask = new Texture2D(256, 256, TextureFormat.ARGB32, false);
        // The opaque rectangle spans x 32 to 223 and y 64 to 191: 192 by 128 pixels, centred on
        // the 256 by 256 canvas.
        for (int y = 64; y < 192; y++)
            for (int x = 32; x < 224; x++)
                tent.flagMask.SetPixel(x, y, Color.black);

        tent.flag = Obj("Flag", mainMenu.transform, 400, 500);
        tent.flagDrawing = Add<RawImage>("Drawing", tent.flag.transform);
        tent.flagDrawing.gameObject.SetActive(false);

        Menu selection = PopUp("TentSelection", menu);
        tent.tentSelection = selection.gameObject;
        // Each of the two colour buttons passes its index to ChoseTentColor, then closes the
        // pop-up at once, as PopUp's Close button does.
        for (int i = 0; i < 2; i++)
        {
            int index = i;
            Btn("Color" + i, selection, () => { tent.ChoseTentColor(index); selection.IsOpen = false; selection.ResetObject(); });
        }
        // Back ends the level through TentAssemblyFinished.
        Btn("Back", menu, tent.TentAssemblyFinished);
    }
}
