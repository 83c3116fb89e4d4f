// The scenes, as Unity's editor would hold them: each builder creates the objects, paths, components and
// inspector values the scripts look up, and wires every button to the handler its name implies.
using System;
using System.Collections.Generic;
using System.Linq;
using Lean.Localization;
using sk.mimevia.rywo;
using sk.mimevia.rywo.menu;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Holds a builder per scene; when the host calls one, it creates the objects that the game's
    /// scripts and the commands reach by name and path.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Register adds scenes level_01 to level_24, and the menu makes one icon each, with ids 0
        /// to 23.
        /// </summary>
        public const int LevelCount = 24;

        public static void Register()
        {
            Host.AddScene("start", () => Make("Loader").AddComponent<GameStartingLoader>());
            Host.AddScene("scene_menu", Menu);
            Host.AddScene("scene_game", Game);
            Host.AddScene("loading", () => Make("LoadingScreenManager").AddComponent<LoadingScreenManager>());
            for (int id = 0; id < LevelCount; id++)
            {
                // Copied per pass because the for variable is shared by every pass; without the
                // copy each builder would see the final value 24. Id 0 registers "level_01", which
                // builds Level(0).
                int levelId = id;
                Host.AddScene("level_" + (id + 1).ToString("00"), () => Level(levelId));
            }
        }

        /// <summary>
        /// Parents without keeping world position, then sets the local one, so x, y and z are
        /// relative to the parent, or world values for a root.
        /// </summary>
        public static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        private static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

        /// <summary>
        /// With a phrase name, a LeanLocalizedTextMeshPro is added so the label follows the current
        /// language; the given text is its starting content.
        /// </summary>
        private static TextMeshProUGUI Label(GameObject parent, string name, string text = "", string phrase = null)
        {
            var label = Add<TextMeshProUGUI>(Make(name, parent));
            label.text = text;
            if (phrase != null) Add<LeanLocalizedTextMeshPro>(label.gameObject).PhraseName = phrase;
            return label;
        }

        /// <summary>
        /// Listeners are added in the given order and a UnityEvent calls them in that order, so
        /// argument order is the order of effects on a click.
        /// </summary>
        private static Button Button(GameObject parent, string name, params UnityAction[] onClick)
        {
            var button = Add<Button>(Make(name, parent));
            foreach (UnityAction call in onClick) button.onClick.AddListener(call);
            return button;
        }

        /// <summary>
        /// Returns the object, not the Image, since callers add children or reach the image through
        /// it.
        /// </summary>
        private static GameObject Image(GameObject parent, string name)
        {
            GameObject go = Make(name, parent);
            Add<Image>(go);
            return go;
        }

        // A popup or panel that opens and closes through its MenuHandler's Animator.
        private static MenuHandler Dialog(GameObject parent, string name)
        {
            GameObject go = Make(name, parent);
            // The Animator shares the MenuHandler's object, where Program.Click and Show read its
            // isOpen flag.
            Add<Animator>(go);
            return Add<MenuHandler>(go);
        }

        /// <summary>
        /// Often called with the blur layer opened alongside a dialog, such as the buy dialog with
        /// ImageBlurGb.
        /// </summary>
        private static void Close(params MenuHandler[] dialogs)
        {
            foreach (MenuHandler dialog in dialogs) dialog.IsOpen = false;
        }

        private static AudioSource Sound(GameObject go, string clip)
        {
            var source = Add<AudioSource>(go);
            source.clip = new AudioClip { name = clip };
            return source;
        }

        /// <summary>
        /// Builds the menu scene: controllers and music first, then the GUI root with the main
        /// items, level select, shop screens, settings and popups. Many click handlers are lambdas
        /// over locals assigned later in this method; they read them only when clicked, by which
        /// point all are set.
        /// </summary>
        private static void Menu()
        {
            Add<GameController>(Make("GameController"));
            GameObject music = Make("Music");
            Sound(music, "menu_music").loop = true;
            Add<MenuMusic>(music);
            Add<MenuCubeRotation>(Make("MenuCube"));
            BackgroundMoving background = Add<BackgroundMoving>(Make("Background"));

            GameObject gui = Make("GUI");
            MenuHandler blur = Dialog(gui, "ImageBlurGb");
            MenuHandler blur2 = Dialog(gui, "ImageBlurGb2");
            // Outside MainMenu, so hiding the main items leaves the coin count in place.
            Label(gui, "CoinText").gameObject.AddComponent<CoinTextUpdater>();

            GameObject main = Make("MainMenu", gui);
            Label(main, "GameTitle", "Ball Roll");
            Label(main, "TextTip", "Tilt the device to roll the ball");
            // Declared null first so earlier lambdas can capture them; each is assigned further
            // down.
            MenuHandler levelBack = null, levelList = null, settings = null, skills = null, player = null, coins = null;
            GameObject[] mainButtons = null;
            // These read mainButtons when they run, so the array can be filled after the buttons
            // exist.
            Action showMain = () => { foreach (GameObject b in mainButtons) b.SetActive(true); };
            Action hideMain = () => { foreach (GameObject b in mainButtons) b.SetActive(false); };
            // A Play click moves the background to the level select, hides the main items, then
            // opens the back button and the level list.
            Button play = Button(main, "ButtonPlay", background.MoveToLevelSelect, () => hideMain(), () => levelBack.IsOpen = true, () => levelList.IsOpen = true);
            Label(play.gameObject, "Text", "Play", "Play");
            // More listeners join later, so one click toggles settings, saves, calls the three
            // togglers' setters and then sets the Google Play label, in that order.
            Button options = Button(main, "ButtonOptions", () => settings.IsOpen = !settings.IsOpen, () => GameController.controller.Save(false));
            options.gameObject.AddComponent<ClickSound>().sound = new AudioClip { name = "click" };
            // This handler on MainMenu itself serves the four buttons below.
            MenuHandler mainHandler = Add<MenuHandler>(main);
            Button(main, "ButtonFb", mainHandler.OpenFbPage);
            Button(main, "ButtonLike", mainHandler.OpenHomePage).gameObject.AddComponent<LikeButtonAnimation>();
            Button(main, "ButtonAch", mainHandler.ShowAchievments);
            Button(main, "ButtonLead", mainHandler.ShowLeaderboard);
            // Background steps balance: Skills moves it left once and its back button right once;
            // Player moves left twice and its back button right twice.
            Button(main, "ButtonSkills", background.MoveLeft, () => skills.IsOpen = true);
            Button(main, "ButtonPlayer", background.MoveLeft, background.MoveLeft, () => player.IsOpen = true);
            // Coins opens with the second blur layer, ImageBlurGb2, and its cancel button closes
            // that same pair.
            Button(main, "ButtonCoins", () => coins.IsOpen = true, () => blur2.IsOpen = true);
            // Found as direct children by name; ButtonSkills, ButtonPlayer and ButtonCoins aren't
            // listed, so Play leaves them shown.
            mainButtons = new[] { "ButtonPlay", "ButtonOptions", "ButtonFb", "ButtonAch", "ButtonLike", "ButtonLead", "GameTitle", "TextTip" }
                .Select(n => main.transform.Find(n).gameObject).ToArray();

            GameObject levelSelect = Make("LevelSelect", gui);
            // The level select's back button is itself a dialog with an Animator, and a Button is
            // added to that same object.
            levelBack = Dialog(levelSelect, "BackButton");
            levelList = Dialog(levelSelect, "LevelScrollContainer");
            Button levelsBack = Add<Button>(levelBack.gameObject);
            // Going back moves the background right three times, shows the main items, and closes
            // the back button and list together.
            foreach (UnityAction call in new UnityAction[] { background.MoveRight, background.MoveRight, background.MoveRight, () => showMain(), () => Close(levelBack, levelList) }) levelsBack.onClick.AddListener(call);
            for (int id = 0; id < LevelCount; id++)
            {
                // Icons sit 120 units apart on x: id 0 is LevelIcon_01 at x 0, id 23 is
                // LevelIcon_24 at x 2760.
                GameObject icon = Make("LevelIcon_" + (id + 1).ToString("00"), levelList.gameObject, id * 120f);
                icon.tag = "LevelIcon";
                Label(icon, "LevelNumberText");
                Image(icon, "Lock");
                Image(icon, "BuyLevel");
                Image(icon, "Star");
                LevelLoader loader = Add<LevelLoader>(icon);
                loader.levelId = id;
                // The click runs this icon's own loader, which holds its zero-based level id.
                Add<Button>(icon).onClick.AddListener(loader.LoadLevel);
            }

            skills = Dialog(gui, "SkillScreen");
            Button(skills.gameObject, "ButtonBack", background.MoveRight, () => skills.IsOpen = false);
            for (int id = 0; id < 4; id++)
            {
                // Named from the SkillDataHandler.SKILLS value for ids 0 to 3, each with a
                // ShopSkillHandler holding the same id.
                GameObject skill = Make("Skill" + (SkillDataHandler.SKILLS)id, skills.gameObject);
                Label(Make("SkillLevelCicle", skill), "SkillLevelText");
                ShopSkillHandler handler = Add<ShopSkillHandler>(skill);
                handler.ShopItemId = id;
                Add<Button>(skill).onClick.AddListener(handler.ItemClick);
            }

            player = Dialog(gui, "PlayerScreen");
            Button(player.gameObject, "ButtonBack", background.MoveRight, background.MoveRight, () => player.IsOpen = false);
            Label(player.gameObject, "Title", "Shop", "Shop");
            GameObject ring = Make("SelectingRing", player.gameObject);
            Add<ShopItemSelector>(ring);
            TextMeshProUGUI info = Label(player.gameObject, "InfoText");
            Add<InfoTextFix>(info.gameObject);
            // One ShopItem template is fully built and wired, then deactivated and handed to the
            // generator with the same ring and info text.
            GameObject template = Make("ShopItem", player.gameObject);
            ((RectTransform)template.transform).sizeDelta = new Vector2(100, 100);
            Label(template, "BallName");
            Make("PriceTag", template);
            Image(Make("Mask", template), "BallImage");
            ShopItemHandler item = Add<ShopItemHandler>(template);
            item.SelectingRing = ring;
            item.InfoPanelText = info.gameObject;
            Add<Button>(template).onClick.AddListener(item.ItemClick);
            template.SetActive(false);
            GameObject list = Make("List", player.gameObject);
            Add<ShopItemUpdater>(player.gameObject).ShopScroller = list;
            ShopItemGenerator generator = Add<ShopItemGenerator>(list);
            generator.ShopItem = template;
            generator.SelectingRing = ring;
            generator.InfoTextObject = info.gameObject;
            // One sprite per ItemDataHandler item, in the items' order and named after each.
            generator.Images = ItemDataHandler.Items.Select(i => new Sprite { name = i.Name }).ToList();
            GameObject scrollbar = Make("Scrollbar", player.gameObject);
            Add<Scrollbar>(scrollbar);

            settings = Dialog(gui, "SettingsDialog");
            Label(settings.gameObject, "Title", "Settings", "Settings");
            // Each toggle has its own SettingsHandler; a change calls back with it and the new
            // value, and the music toggle also has MenuMusic handle it.
            SettingsHandler musicToggle = Toggle(settings.gameObject, "ToggleMusic", (h, v) => { h.SetMusicOnOff(v); music.GetComponent<MenuMusic>().HandleMusic(); });
            SettingsHandler soundToggle = Toggle(settings.gameObject, "ToggleSound", (h, v) => h.SetSoundOnOff(v));
            SettingsHandler joystickToggle = Toggle(settings.gameObject, "ToggleJoystick", (h, v) => h.SetUseJoystick(v));
            // Added after Options' first listeners, so these run once settings has toggled and the
            // game saved.
            foreach (UnityAction call in new UnityAction[] { musicToggle.SetMusicToggler, soundToggle.SetSoundToggler, joystickToggle.SetUseJoystickToggler }) options.onClick.AddListener(call);
            GameObject connect = Make("ButtonGooglePlay", settings.gameObject);
            Add<Animator>(connect);
            GooglePlayConnectButton label = Add<GooglePlayConnectButton>(connect);
            label.ButtonText = Label(connect, "Text").gameObject;
            Add<Button>(connect).onClick.AddListener(Add<MenuHandler>(connect).ConnectToPlayButtonClick);
            // Includes inactive icons, so a Google Play click refreshes every level icon after the
            // connect call.
            foreach (LevelLoader icon in levelList.GetComponentsInChildren<LevelLoader>(true)) connect.GetComponent<Button>().onClick.AddListener(icon.RefreshLevelIcon);
            options.onClick.AddListener(label.SetGooglePlayButtonLabel);
            LanguageSwitch language = Add<LanguageSwitch>(Make("Language", settings.gameObject));
            // The language switch is given the player screen's Scrollbar.
            language.itemsScrollBar = scrollbar;
            Button(language.gameObject, "ButtonEnglish", () => language.SwitchLanguage("English"));
            Button(language.gameObject, "ButtonSlovak", () => language.SwitchLanguage("Slovak"));
            Add<Text>(Make("VersionText", settings.gameObject));
            // VersionText is looked up again under the dialog to receive GetGameVersion.
            Add<GetGameVersion>(settings.transform.Find("VersionText").gameObject);
            // The save is reset first, then the shop icons refresh.
            Button(settings.gameObject, "ButtonResetSave", settings.DEVEL_ResetSave, player.GetComponent<ShopItemUpdater>().RefreshIcons);

            GameObject quit = Make("QuitGameDialog", gui);
            // This dialog has a MenuHandler but no Animator and is hidden with SetActive; No
            // deactivates it directly.
            Button(quit, "ButtonYes", Add<MenuHandler>(quit).QuitGame);
            Button(quit, "ButtonNo", () => quit.SetActive(false));
            quit.SetActive(false);
            // Given the quit dialog, settings, the blur layer and the buttons leading back from
            // settings, skills, player and level select.
            QuitGameHandler back = Add<QuitGameHandler>(Make("QuitGameHandler", gui));
            back.QuitGameDialog = quit;
            back.SettingsDialog = settings.gameObject;
            back.Blur = blur.gameObject;
            back.ButtonSettings = options.gameObject;
            back.ButtonSkills = skills.transform.Find("ButtonBack").gameObject;
            back.ButtonPlayer = player.transform.Find("ButtonBack").gameObject;
            back.ButtonLevels = levelBack.gameObject;

            MenuHandler buy = Dialog(gui, "BuyDialog");
            foreach (string n in new[] { "Title_BuyLevel", "Title_BuyItem", "Text_BuyLevel", "Text_BuyItem" }) Label(buy.gameObject, n);
            // Both buy buttons close the dialog with ImageBlurGb after the purchase call; the item
            // button refreshes shop icons in between.
            Button(buy.gameObject, "BuyButtonLevel", buy.BuyLevel, () => Close(buy, blur));
            Button(buy.gameObject, "BuyButtonItem", buy.BuyItem, player.GetComponent<ShopItemUpdater>().RefreshIcons, () => Close(buy, blur));
            Label(Make("PriceTag", buy.gameObject), "PriceText");
            Button(buy.gameObject, "CancelButton", () => Close(buy, blur));

            MenuHandler skillDialog = Dialog(gui, "BuyDialog_Skill");
            foreach (string n in new[] { "Jump", "Magnet", "Bonus", "Lives", "_Max" }) Label(skillDialog.gameObject, "Text_SkillUpdate" + n);
            string[] skillButtons = { "BuyButtonJump", "BuyButtonMagnet", "BuyButtonBonus", "BuyButtonMaxLives" };
            for (int id = 0; id < 4; id++)
            {
                // Copied per pass as in Register, so each button keeps its own id, 0 for
                // BuyButtonJump up to 3 for BuyButtonMaxLives.
                int skillId = id;
                Button(skillDialog.gameObject, skillButtons[id], () => skillDialog.BuySkill(skillId), () => Close(skillDialog, blur));
            }
            Label(Make("PriceTag", skillDialog.gameObject), "PriceText");
            Button(skillDialog.gameObject, "CancelButton", () => Close(skillDialog, blur));

            coins = Dialog(gui, "BuyDialog_Coins");
            GameObject shopItems = Make("ShopItems", coins.gameObject);
            Purchaser purchaser = Add<Purchaser>(shopItems);
            GameObject coinList = Make("List", Make("ScrollHorizontal", shopItems));
            UnityAction[] buys = { purchaser.BuyCoinsSmall, purchaser.BuyCoinsMedium, purchaser.BuyCoinsBig };
            string[] items = { "Item_2000", "Item_10000", "Item_100000" };
            // Items, buttons and purchase calls pair by index: Item_2000 gets BuyCoinsSmall,
            // Item_100000 BuyCoinsBig, each through a ButtonBuy with a Text label.
            for (int i = 0; i < 3; i++) Label(Button(Make(items[i], coinList), "ButtonBuy", buys[i]).gameObject, "Text");
            Button free = Button(shopItems, "ButtonFree");
            free.onClick.AddListener(Add<MyUnityAds>(free.gameObject).ShowRewardedVideo);
            Button(coins.gameObject, "CancelButton", () => Close(coins, blur2));

            MenuHandler unlock = Dialog(gui, "UnlockLevelDialog");
            Label(unlock.gameObject, "Text_UnlockLevel");
            Button(unlock.gameObject, "CancelButton", () => Close(unlock, blur));

            MenuHandler infoDialog = Dialog(gui, "InfoDialog");
            foreach (string n in new[] { "Text_Info", "Title_Info", "Title_Error", "Text_Error" }) Add<Text>(Make(n, infoDialog.gameObject));
            // Info closes without a blur layer, unlike the buy dialogs.
            Button(infoDialog.gameObject, "ButtonOk", () => Close(infoDialog));

            MenuHandler daily = Dialog(gui, "DailyBonus");
            GameObject days = Make("Days", daily.gameObject);
            for (int day = 1; day <= 7; day++)
            {
                GameObject d = Image(days, "Day" + day);
                // All seven day images start hidden.
                d.GetComponent<Image>().enabled = false;
                Label(d, "DayText");
            }
            Label(daily.gameObject, "Recieved");
            // Collect adds the daily coins and calls CanceledDoubleDaily; Double adds them, calls
            // ClickedDoubleDaily and shows the rewarded video; both then close with ImageBlurGb.
            Button(daily.gameObject, "ButtonCollect", () => GameController.controller.AddDailyCoins(), daily.CanceledDoubleDaily, () => Close(daily, blur));
            Button collectTwice = Button(daily.gameObject, "ButtonDouble");
            MyUnityAds doubleAd = Add<MyUnityAds>(collectTwice.gameObject);
            foreach (UnityAction call in new UnityAction[] { () => GameController.controller.AddDailyCoins(), daily.ClickedDoubleDaily, doubleAd.ShowRewardedVideo, () => Close(daily, blur) }) collectTwice.onClick.AddListener(call);

            MenuHandler rating = Dialog(gui, "RatingDialog");
            Add<Rater>(rating.gameObject);
            RateApp rate = Add<RateApp>(rating.gameObject);
            // Rate calls RateAppOnMarket before closing; Later only closes.
            Button(rating.gameObject, "ButtonRate", rate.RateAppOnMarket, () => Close(rating));
            Button(rating.gameObject, "ButtonLater", () => Close(rating));

            // Once the shop has made its balls, each gets its id in its name so that a command can reach it.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded = (scene, mode) =>
            {
                // Runs on every scene load but acts only for the menu; the handler is assigned,
                // not added, so each menu build replaces the last one.
                if (scene.name != "scene_menu") return;
                // Renamed by key, so the item with key 3 becomes Ball3 and commands can name it.
                foreach (var pair in ShopItemGenerator.items) pair.Value.name = "Ball" + pair.Key;
            };
        }

        private static SettingsHandler Toggle(GameObject parent, string name, Action<SettingsHandler, bool> changed)
        {
            GameObject go = Make(name, parent);
            Image(go, "Background");
            var toggle = Add<Toggle>(go);
            SettingsHandler handler = Add<SettingsHandler>(go);
            // The listener captures the handler made on the same object.
            toggle.onValueChanged.AddListener(v => changed(handler, v));
            return handler;
        }

        /// <summary>
        /// Builds the play scene: the PlayController and its references, the ball, the in-game GUI,
        /// and the start, pause, finished and failed popups.
        /// </summary>
        private static void Game()
        {
            GameObject controllerObject = Make("PlayController");
            Sound(controllerObject, "level");
            Add<GoogleMobileAdsScript>(controllerObject);
            PlayController play = Add<PlayController>(controllerObject);
            play.soundWin = new AudioClip { name = "win" };
            play.soundLose = new AudioClip { name = "lose" };
            play.prefabCoinPreLoad = Make("CoinPreload");
            Sound(play.prefabCoinPreLoad, "coin");
            play.MainCamera = Make("Main Camera", null, 0, 8, -10);
            play.lastCheckPoint = Make("StartPoint", null, 0, 1, 0);

            GameObject ball = Make("Ball", null, 0, 1, 0);
            // The Player tag lets the landing step, touch and leave commands, and CoinHandler find
            // the ball.
            ball.tag = "Player";
            Add<MeshRenderer>(ball);
            Add<SphereCollider>(ball).radius = 0.5f;
            Add<Rigidbody>(ball);
            Sound(ball, "jump");
            RollBall roll = Add<RollBall>(ball);
            roll.speed = 10f;
            roll.JumpForce = 10f;
            // One material per item, in the items' order.
            roll.Materials = ItemDataHandler.Items.Select(i => new Material { name = i.Name }).ToArray();
            play.playerGO = ball;

            Add<SpriteRenderer>(Make("BG", Make("Background")));

            GameObject gui = Make("GUI");
            play.ScoreText = Label(gui, "ScoreText").gameObject;
            play.LivesText = Label(gui, "LivesText").gameObject;
            Add<ParticleSystem>(Make("PsWin", gui));
            Add<ParticleSystem>(Make("PsLose", gui));
            Image(gui, "Joystick");
            Button(gui, "Button", () => CnControls.CnInputManager.PressButton("Jump"));

            MenuHandler pause = Dialog(gui, "PauseMenu");
            // Pause only sets the pause flag; Continue closes the popup and clears the flag.
            Button(gui, "PauseButton", () => pause.IsOpenPauseMenu = true);
            Button(pause.gameObject, "ButtonContinue", () => pause.IsOpen = false, () => pause.IsOpenPauseMenu = false);
            Button(pause.gameObject, "ButtonMenu", pause.BackToMainMenu);
            Button(pause.gameObject, "ButtonLevels", pause.BackToMainMenuLevel);
            Button(pause.gameObject, "ButtonRestart", pause.RestartLevelWithSave);

            MenuHandler start = Dialog(gui, "LevelStartPopup");
            play.levelStartupPopup = start.gameObject;
            Label(start.gameObject, "Text_Body");
            Button(start.gameObject, "ButtonStart", () => start.IsOpen = false, () => pause.IsOpenPauseMenu = false);
            // Opened while the scene is built, so ButtonStart must close it and clear the pause
            // flag.
            start.IsOpen = true;

            MenuHandler finished = Dialog(gui, "LevelFinishedPopup");
            GameObject bonus = Make("BonusCoinsSection", finished.gameObject);
            foreach (string n in new[] { "PlayerCollectedValue", "PlayerBonusValue", "SkillBonusValue" }) Label(bonus, n);
            Label(Make("starLevel", finished.gameObject), "Text_LevelValue");
            Button(finished.gameObject, "ButtonMenu", finished.BackToMainMenu);
            Button(finished.gameObject, "ButtonLevels", finished.BackToMainMenuLevel);
            Button(finished.gameObject, "ButtonRestart", finished.RestartLevel);
            Button(finished.gameObject, "ButtonNext", finished.NextLevel);
            Button share = Button(finished.gameObject, "ButtonShare");
            share.onClick.AddListener(Add<NativeShareScript>(share.gameObject).ShareBtnPress);
            // Finished and failed popups are built inactive.
            finished.gameObject.SetActive(false);

            MenuHandler failed = Dialog(gui, "LevelFailedPopup");
            // Countdown finds ReviveSection and GameButtons as direct children by name, and when
            // time runs out hides the first and shows the second.
            Countdown countdown = Add<Countdown>(failed.gameObject);
            GameObject revive = Make("ReviveSection", failed.gameObject);
            countdown.label = Label(revive, "CountdownText");
            Button(revive, "ButtonPayForIt", failed.PayForRevive);
            Button watch = Button(revive, "ButtonWatchVideo");
            watch.onClick.AddListener(Add<MyUnityAds>(watch.gameObject).ShowRewardedVideo);
            GameObject buttons = Make("GameButtons", failed.gameObject);
            Button(buttons, "ButtonMenu", failed.BackToMainMenu);
            Button(buttons, "ButtonRestart", failed.RestartLevelWithSave);
            failed.gameObject.SetActive(false);
        }

        private static void Level(int id)
        {
            // The root Level with child Ground forms the path Step polls to time the ball's
            // landing.
            GameObject level = Make("Level");
            GameObject ground = Make("Ground", level);
            ground.tag = "Ground";
            // A 200 by 200 box one unit high, centred at y -0.5, so its top face is at y 0.
            Add<BoxCollider>(ground).size = new Vector3(200, 1, 200);
            ground.transform.localPosition = new Vector3(0, -0.5f, 0);

            CoinHandler.Size[] sizes = { CoinHandler.Size.Small, CoinHandler.Size.Medium, CoinHandler.Size.Big };
            for (int i = 0; i < 3; i++)
            {
                // Small, Medium and Big coins at x 4, 6 and 8, height 1.
                GameObject coin = Make("Coin" + sizes[i], level, 4 + 2 * i, 1, 0);
                Add<SphereCollider>(coin).isTrigger = true;
                Sound(coin, "coin");
                Add<CoinHandler>(coin).size = sizes[i];
            }
            // CoinFar keeps the default Small size and has no AudioSource, so its pickup is
            // silent. At distance 30 from the start point, magnet range 1.5 per level first
            // reaches it at skill level 20.
            GameObject far = Make("CoinFar", level, 0, 1, 30);
            Add<SphereCollider>(far).isTrigger = true;
            Add<CoinHandler>(far);

            GameObject falling = Make("FallingPanel", level, 0, 0, 10);
            falling.AddComponent<MeshRenderer>().materials = new[] { new Material { name = "panel" }, new Material { name = "edge" } };
            Add<MeshCollider>(falling);
            Add<FallingPanel>(falling);

            MovingPanel moving = Add<MovingPanel>(Make("MovingPanel", level, 0, 0, 20));
            // Waypoints at x 0 and x 6 on row z 20, with Time set to 2.
            moving.waypoint1 = Make("Waypoint1", level, 0, 0, 20);
            moving.waypoint2 = Make("Waypoint2", level, 6, 0, 20);
            moving.Time = 2f;

            GameObject hint = Make("HintTrigger", level, 0, 1, 5);
            Add<BoxCollider>(hint).isTrigger = true;
            Add<BoxGizmo>(hint);
            ShowHide showHide = Add<ShowHide>(hint);
            // The hint label starts hidden and goes to the ShowHide on the trigger at z 5.
            showHide.Object = Label(Make("Hints", level), "Hint", "Tap to jump").gameObject;
            showHide.Object.SetActive(false);

            Add<RotateObject>(Make("Spinner", level, -4, 1, 8)).Y = true;
            Add<RectangleRotate>(Make("Rectangle", level, -4, 1, 12));
            Add<BeatingObject>(Make("Beater", level, -4, 1, 16));
            GameObject obstacle = Make("Obstacle", level, 2, 1, 16);
            obstacle.tag = "Obstacle";
            Add<Animator>(obstacle);
            Add<BoxCollider>(obstacle);

            // Checkpoint, death zone and finish triggers, the death zone 10 units below the
            // ground.
            Trigger(level, "Checkpoint", LevelTrigger.Kind.Checkpoint, 0, 1, 25);
            Trigger(level, "DeathZone", LevelTrigger.Kind.DeathZone, 0, -10, 0);
            Trigger(level, "Finish", LevelTrigger.Kind.Finish, 0, 1, 40);
        }

        private static void Trigger(GameObject level, string name, LevelTrigger.Kind kind, float x, float y, float z)
        {
            GameObject go = Make(name, level, x, y, z);
            Add<BoxCollider>(go).isTrigger = true;
            Add<LevelTrigger>(go).kind = kind;
        }
    }
}
