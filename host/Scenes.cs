// Builds the two scenes as the Unity editor would have them: the objects the scripts find by name, the fields they
// read, the scripts on their objects, blank art and sounds, and the prefabs as assets.
using System.Reflection;
using Assets.Plugins.SmartLevelsMap.Scripts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Number of map levels; BuildGame names them Level01 to Level75 with two digits, which
    /// Commands.ShowMap relies on when it parses the number from the sixth character.
    /// </summary>
    public const int LevelCount = 75;
    /// <summary>
    /// One letter per item color; its length sizes the item sprites, the score color arrays and,
    /// plus three, the target, pre-play and pre-fail sprite arrays.
    /// </summary>
    public static readonly string[] ColorNames = { "R", "G", "B", "Y", "P", "O" };

    /// <summary>
    /// Made once by Register and handed to the LevelManager each time BuildGame runs, so every
    /// built game scene shares the same assets.
    /// </summary>
    static GameObject itemPrefab, squarePrefab, blockPrefab, wirePrefab, wirePrefab1, solidPrefab, popupPrefab, stripesPrefab;

    public static void Register()
    {
        // The builders are passed by name, not run here; Register's own work is the shared assets
        // below.
        Player.AddScene("main", BuildMain);
        Player.AddScene("game", BuildGame);
        // The item prefab carries the Item tag, a sprite renderer, a 2D collider, an Item with its
        // Animator and one sprite per color, plus a child named Sprite with its own renderer.
        itemPrefab = Asset("Item");
        itemPrefab.tag = "Item";
        itemPrefab.AddComponent<SpriteRenderer>();
        itemPrefab.AddComponent<BoxCollider2D>();
        Item item = itemPrefab.AddComponent<Item>();
        item.anim = itemPrefab.AddComponent<Animator>();
        item.items = Sprites("item", ColorNames.Length);
        Make("Sprite", itemPrefab.transform).AddComponent<SpriteRenderer>();
        squarePrefab = Asset("Square");
        squarePrefab.AddComponent<SpriteRenderer>();
        squarePrefab.AddComponent<Square>();
        // Each block and effect asset gets one SpriteRenderer holding a blank sprite of its own
        // name.
        blockPrefab = SpriteAsset("Block");
        wirePrefab = SpriteAsset("WireBlock");
        wirePrefab1 = SpriteAsset("WireBlock1");
        solidPrefab = SpriteAsset("SolidBlock");
        stripesPrefab = SpriteAsset("Stripes");
        popupPrefab = Asset("PopupScore");
        GameObject popupText = Make("Text", popupPrefab.transform);
        popupText.AddComponent<Text>();
        popupText.AddComponent<Outline>();
        GameObject expl = SpriteAsset("ItemExpl");
        expl.AddComponent<Animator>();
        // The explosion is kept in no field; it is reachable only through this Resources path.
        Resources.Register("Prefabs/Effects/ItemExpl", expl);
    }

    static void BuildMain()
    {
        // Camera also adds the EventSystem root, so each scene gets one.
        Camera();
        GameObject canvas = Make("Canvas");
        GameObject settingButton = Make("SettingBtn", canvas.transform);
        GameObject music = Make("Music", canvas.transform);
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicBase>().music = Clips("music", 2);
        music.AddComponent<MusicOnStart>();
        GameObject gui = Make("GUIEvents");
        gui.AddComponent<GUIEvents>();
        Make("loading_panel", gui.transform, false);
        // Global builds CanvasGlobal with its panels and the scripts that drive them, given this
        // scene's setting button.
        Global global = new Global(settingButton);
        // isStarts is set only on the main scene's PanelScript; the game scene's Global leaves it
        // at its default.
        global.Panel.isStarts = true;
        Make("TargetHolder").AddComponent<TargetHolder>();
    }

    static void BuildGame()
    {
        GameObject camera = Camera();
        // LevelManager sits on the camera object rather than on a root of its own.
        LevelManager lm = camera.AddComponent<LevelManager>();
        GameObject music = Make("Music");
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicBase>().music = Clips("music", 2);

        // The name starts with Canvas, so Commands.Show lists this tree as UI.
        GameObject map = Make("CanvasMap");
        GameObject lifePanel = Make("Life_Pan", map.transform);
        GameObject lives = Make("Lifes", map.transform);
        lives.AddComponent<Text>();
        lives.AddComponent<LIFESAddCounter>();
        // Global is built here, before the level UI, because later steps look up its panels
        // through Menu and Find.
        Global global = new Global(Make("SettingBtn", map.transform));
        PanelScript panel = global.Panel;
        panel.Life_Pan = lifePanel;
        panel.Banner = Make("Banner", map.transform);
        panel.TopPane = Make("TopPane", map.transform);
        panel.CoinStore = Make("CoinStore", map.transform, false);

        GameObject levelsMap = Make("LevelsMap");
        LevelsMap levels = levelsMap.AddComponent<LevelsMap>();
        GameObject levelsParent = Make("Levels", levelsMap.transform);
        // Map levels stand 2 units apart on y, Level01 at 0 and Level75 at 148, each with a
        // Label/Number text that MapLevelNumber drives.
        for (int i = 1; i <= LevelCount; i++)
        {
            GameObject mapLevel = Make(string.Format("Level{0:00}", i), levelsParent.transform);
            mapLevel.transform.localPosition = new Vector3(0, 2f * (i - 1));
            mapLevel.AddComponent<MapLevel>();
            GameObject number = Make("Number", Make("Label", mapLevel.transform).transform);
            number.AddComponent<Text>();
            number.AddComponent<MapLevelNumber>();
        }
        levels.Character = Make("Character", levelsMap.transform).transform;
        panel.LevelMaps = levelsMap;
        panel.CallOnLevelsMap = levels;

        // The level UI root starts hidden; Level is one of the root names Commands.Show lists.
        GameObject level = Make("Level", null, false);
        GameObject background = Make("Background", level.transform);
        background.AddComponent<Image>();
        background.AddComponent<Background>().pictures = Sprites("background", 5);
        Transform canvas = Make("Canvas", level.transform).transform;
        Transform targets = Make("Panel", canvas).transform;
        lm.ingrObject = Make("TargetIngr", targets);
        // Four target slots, each with an Item entry in both the MenuPlay and PreFailed panels,
        // kept here in order for the PrePlayItem and PreFailItem fields.
        GameObject[] preplay = new GameObject[4], prefail = new GameObject[4];
        for (int i = 1; i <= 4; i++)
        {
            // Slots are named foodReq01_img to foodReq04_img, each with an Ingr image, a
            // TargetIngr holder under its slot object and a check mark.
            GameObject slot = Make("foodReq0" + i + "_img", lm.ingrObject.transform);
            slot.AddComponent<Animation>();
            Make("Ingr" + i, slot.transform).AddComponent<Image>();
            Make("TargetIngr" + i, Make("slot0" + i, slot.transform).transform);
            Make("check" + i, slot.transform);
            preplay[i - 1] = Make("Item" + i, global.Menu("MenuPlay"));
            preplay[i - 1].AddComponent<Image>();
            prefail[i - 1] = Make("Item" + i, global.Menu("PreFailed"));
            prefail[i - 1].AddComponent<Image>();
        }
        lm.blocksObject = Make("TargetBlocks", targets);
        lm.scoreTargetObject = Make("TargetScore", targets);
        GameObject moves = Make("Moves", targets);
        moves.AddComponent<Image>();
        moves.AddComponent<MovesLabel>().sprites = Sprites("limit", 2);
        // The three star objects start hidden.
        lm.star1Anim = Make("Star1", targets, false);
        lm.star2Anim = Make("Star2", targets, false);
        lm.star3Anim = Make("Star3", targets, false);
        Label("CompleteLabel", canvas, "LEVEL COMPLETE").SetActive(false);
        Label("NoMoreMatches", canvas, "NO MORE MATCHES").SetActive(false);
        // The three praise words are made active by Label and hidden right after, like the two
        // labels above.
        lm.gratzWords = new[] { Label("Gratz1", canvas, "GOOD!"), Label("Gratz2", canvas, "GREAT!"), Label("Gratz3", canvas, "EXCELLENT!") };
        foreach (GameObject word in lm.gratzWords) word.SetActive(false);
        panel.xMark = Make("Pause", canvas);
        panel.xMark.AddComponent<GUIEvents>();
        lm.lifes = Make("Lifes", canvas).AddComponent<Text>();
        GameObject boosters = Make("Boosters", canvas);
        ChangeColor change = boosters.AddComponent<ChangeColor>();
        // Images makes three images per booster under Boosters, such as Bawang1 to Bawang3.
        change.BawangBtn = Images(boosters.transform, "Bawang");
        change.SukaBtn = Images(boosters.transform, "Suka");
        change.KalamansiBtn = Images(boosters.transform, "Kalamansi");
        GameObject mapButton = Make("MapBtn", canvas);

        // GameField is an active root; Commands.OnBoard treats the board as shown only while it is
        // active in the hierarchy.
        GameObject field = Make("GameField");
        field.AddComponent<Animation>();
        field.AddComponent<GameFieldAnim>();
        Make("CanvasScore");
        lm.snowParticle = Make("Snow");
        lm.snowParticle.AddComponent<ParticleSystem>();
        lm.snowParticle.AddComponent<ParticleSystemRenderer>();
        lm.snowParticle.AddComponent<ParticleSorting>();

        lm.itemPrefab = itemPrefab;
        // Both square prefab fields share one asset; the two square sprites differ only by name.
        lm.squarePrefab = lm.squarePrefab1 = squarePrefab;
        lm.squareSprite = new Sprite { name = "square" };
        lm.squareSprite1 = new Sprite { name = "square1" };
        lm.blockPrefab = blockPrefab;
        lm.wireBlockPrefab = wirePrefab;
        lm.wireBlockPrefab1 = wirePrefab1;
        lm.solidBlockPrefab = solidPrefab;
        lm.popupScore = popupPrefab;
        lm.stripesEffect = stripesPrefab;
        lm.showPopupScores = true;
        // One score color per item color, left at their default values.
        lm.scoresColors = new Color[ColorNames.Length];
        lm.scoresColorsOutline = new Color[ColorNames.Length];
        lm.GameField = field.transform;
        lm.Level = level;
        lm.LevelsMap = levelsMap;
        lm.lifeShop = global.Shop;
        // Three plus one per color makes nine sprites for each of these arrays.
        lm.ingrediendSprites = Sprites("target", 3 + ColorNames.Length);
        lm.PreplayItemsSprites = Sprites("preplay", 3 + ColorNames.Length);
        lm.PreFailedItemsSprites = Sprites("prefail", 3 + ColorNames.Length);
        lm.PrePlayItem1 = preplay[0];
        lm.PrePlayItem2 = preplay[1];
        lm.PrePlayItem3 = preplay[2];
        lm.PrePlayItem4 = preplay[3];
        lm.PreFailItem1 = prefail[0];
        lm.PreFailItem2 = prefail[1];
        lm.PreFailItem3 = prefail[2];
        lm.PreFailItem4 = prefail[3];
        // A second AnimationManager, on a root of its own, gets the same TutorialScript and is the
        // one handed to LevelManager.
        AnimationManager menus = Make("AnimationManager").AddComponent<AnimationManager>();
        menus.tutorial = global.Tutorial;
        lm.CallOn_AnimationManager = menus;
        Make("AI").AddComponent<AI>();
        Make("Boosters").AddComponent<Boosters>();
        // PlayBtn already exists in MenuPlay from Global; RetryBtn and the map button get their
        // Button components here.
        _DisableMenuPlay disable = Make("_DisableMenuPlay").AddComponent<_DisableMenuPlay>();
        disable.MenuPlayButton = global.Menu("MenuPlay").Find("PlayBtn").GetComponent<Button>();
        disable.MenuFailedButton = Make("RetryBtn", global.Menu("MenuFailed")).AddComponent<Button>();
        disable.MapButton = mapButton.AddComponent<Button>();

        InitScript init = Make("InitScript").AddComponent<InitScript>();
        init.FirstGems = 2000;
        // Timer is the label Global put in the LifeShop panel, reached through the shop's
        // life_panel.
        init.StartTimer = global.Shop.life_panel.transform.Find("Timer").GetComponent<Text>();

        APICalls api = Make("APICalls").AddComponent<APICalls>();
        // These forms come from Global; their Mobile, Password, Retype, Code and Prompt children
        // are looked up by name.
        Transform register = global.Menu("Register_Panel"), forgot = global.Menu("forgot_Panel"), code = global.Menu("Reg_Confirm");
        api.txtMobile = register.Find("Mobile").GetComponent<InputField>();
        api.txtPassword = register.Find("Password").GetComponent<InputField>();
        api.txtReTypePassword = register.Find("Retype").GetComponent<InputField>();
        api.txtMobileF = forgot.Find("Mobile").GetComponent<InputField>();
        api.txtPasswordF = forgot.Find("Password").GetComponent<InputField>();
        api.txtReTypePasswordF = forgot.Find("Retype").GetComponent<InputField>();
        api.txtVerifyCode = code.Find("Code").GetComponent<InputField>();
        api.TextPrompt = register.Find("Prompt").gameObject;
        api.txtValidationPrompt = api.TextPrompt.GetComponent<Text>();
        api.txtValidationPromptForgot = forgot.Find("Prompt").GetComponent<Text>();
        api.TextCodePrompt = code.Find("Prompt").gameObject;
        api.txtValidationPromptOnCode = api.TextCodePrompt.GetComponent<Text>();
        api.txtLogInORLogOut = panel.LoginORLogOutTxt;
        api.RegisterPanel = panel.Register_Panel;
        api.EnterCodePanel = panel.Reg_Confirm;
        api.SuccessfulRegistrationPanel = panel.Reg_Success;
        api.ForgotPassword = forgot.gameObject;
        // DataLoading starts hidden as a child of CanvasGlobal, with a message, a bar image and an
        // OK label.
        GameObject loading = Make("DataLoading", global.Canvas, false);
        api.DataLoadingPanel = loading;
        api.LoadingMessage = Label("Message", loading.transform).GetComponent<Text>();
        api.LoadingBar = Make("Bar", loading.transform).transform;
        api.LoadingBar.gameObject.AddComponent<Image>();
        api.loadingOKBtn = Label("OK", loading.transform, "OK");
        api.CallOnPanelScript = panel;
        api.callOnApp42_StorageScripts = global.Storage;
        // speed is non-public, so SetPrivate writes it by reflection; Global gives Storage the
        // same value.
        SetPrivate(api, "speed", 40f);
        // One APICalls serves both the PanelScript and the Login, through a chained assignment.
        panel.CallOnAPICalls = global.Login.callONScriptAPICalls = api;
    }

    /// <summary>CanvasGlobal, with every panel the scripts open, and the scripts of the start screen and the map that drive it.</summary>
    class Global
    {
        /// <summary>
        /// Field initializers run in order before the constructor body, so the canvas and these
        /// script roots exist when the panels are built and wired to them.
        /// </summary>
        public readonly Transform Canvas = Make("CanvasGlobal").transform;
        public readonly PanelScript Panel = Make("PanelScript").AddComponent<PanelScript>();
        public readonly Login Login = Make("Login").AddComponent<Login>();
        public readonly App42_Storage Storage = Make("App42_Storage").AddComponent<App42_Storage>();
        public readonly LifeShop Shop = Make("LifeShop").AddComponent<LifeShop>();
        public readonly TutorialScript Tutorial = Make("TutorialScript").AddComponent<TutorialScript>();

        /// <summary>
        /// Finds a panel by its plain name among the canvas's direct children; returns null if
        /// there is none.
        /// </summary>
        public Transform Menu(string name) { return Canvas.Find(name); }

        public Global(GameObject settingButton)
        {
            // One EventLogging is handed to both PanelScript and Login below.
            EventLogging logging = Make("EventLogging").AddComponent<EventLogging>();
            GameObject sound = Make("SoundBase");
            sound.AddComponent<AudioSource>();
            SoundBase clips = sound.AddComponent<SoundBase>();
            // Four single sounds; the other sound fields take arrays from Clips, such as gratz0 to
            // gratz2.
            clips.click = new AudioClip { name = "click" };
            clips.cash = new AudioClip { name = "cash" };
            clips.noMatch = new AudioClip { name = "noMatch" };
            clips.getStarIngr = new AudioClip { name = "getStarIngr" };
            clips.destroy = Clips("destroy", 1);
            clips.gameOver = Clips("gameOver", 1);
            clips.complete = Clips("complete", 1);
            clips.gratzWords = Clips("gratz", 3);
            Make("SettingAnim").AddComponent<SettingAnim>();

            Transform settings = NewPanel("Settings");
            Panel.LoginORLogOutTxt = Label("LoginBtn", settings, "LOGIN").GetComponent<Text>();
            Panel.enSoundPanel = Label("SoundOn", settings, "SOUND ON");
            Panel.desSoundPanel = Label("SoundOff", settings, "SOUND OFF");
            Panel.SettingButton = settingButton;
            Panel.CallOnEventLogging = Login.CallOnEventLogging = logging;
            Panel.CallOnApp42Storage = Login.callOnApp42_StorageScripts = Storage;

            // MenuPlay holds its own AnimationManager, tied to the same TutorialScript, and the
            // PlayBtn that BuildGame later finds by name.
            Transform play = NewPanel("MenuPlay");
            play.gameObject.AddComponent<AnimationManager>().tutorial = Tutorial;
            play.gameObject.AddComponent<Offlineleadboard>();
            Label("level_txt", play).AddComponent<SampleFuck>();
            Label("Score", Make("Slot", play).transform);
            Make("PlayBtn", play).AddComponent<Button>();
            Transform complete = NewPanel("MenuComplete");
            Label("level_txt", complete);
            Label("Score", complete);
            for (int i = 1; i <= 3; i++) Label("Star" + i, complete, "*").SetActive(false);
            Label("Score", NewPanel("MenuFailed"));
            NewPanel("MenuPause");
            NewPanel("PreFailed");
            Transform boosters = NewPanel("BuyBoosters");
            Label("noCoinText", Make("AboutTxtLayout", NewPanel("NoMoreCoinsPanel")).transform);

            // The login form has its own Mobile and Password fields, apart from the register and
            // forgot forms made further down.
            Transform login = NewPanel("Login_Panel");
            Login.txtMobileNum = Field("Mobile", login);
            Login.txtPassword = Field("Password", login);
            Login.PrompForValidation = Label("Prompt", login);
            Login.txtPromptValidate = Login.PrompForValidation.GetComponent<Text>();
            Login.SubmitBtnObject = Make("SubmitBtn", login);
            Login.SubmitBtnObject.AddComponent<Button>();
            // One login panel object serves as both Login.LoginPanel and PanelScript.Login_Panel.
            Login.LoginPanel = Panel.Login_Panel = login.gameObject;
            Transform forgot = NewPanel("forgot_Panel");
            Login.txtPromptValidateForgot = Label("Prompt", forgot).GetComponent<Text>();
            Transform success = NewPanel("SuccessLogin");
            Login.LoginSuccessfulPanelTXT1 = Label("Text1", success, "LOGIN SUCCESSFUL").GetComponent<Text>();
            Login.LoginSuccessfulPanelTXT2 = Label("Text2", success).GetComponent<Text>();
            Login.LoginSuccessfulPanelTXT3 = Label("Text3", success).GetComponent<Text>();
            Login.LoginSuccessfulPanel = Panel.Login_Success = success.gameObject;
            Storage.SuccessBtn = Label("SuccessBtn", success, "OK");
            Storage.SuccessBtn.SetActive(false);
            // The login button text made in Settings is shared by PanelScript and Login.
            Login.txtLogInORLogOut = Panel.LoginORLogOutTxt;
            NewPanel("NoteYetRegisterPanel");
            Transform register = NewPanel("Register_Panel");
            Panel.Register_Panel = register.gameObject;
            Transform code = NewPanel("Reg_Confirm");
            Panel.Reg_Confirm = code.gameObject;
            // The register and forgot forms get the same three fields, which APICalls in the game
            // scene reads; the forgot form's Prompt was already made above for Login.
            foreach (Transform form in new[] { register, forgot })
            {
                Field("Mobile", form);
                Field("Password", form);
                Field("Retype", form);
            }
            Label("Prompt", register);
            Field("Code", code);
            Label("Prompt", code);
            // Reg_Success and About are texts placed straight on the canvas rather than through
            // NewPanel, so they are hidden by hand.
            Panel.Reg_Success = Label("Reg_Success", Canvas, "REGISTRATION SUCCESSFUL");
            Panel.Reg_Success.SetActive(false);

            Transform mechanics = NewPanel("Mechanics");
            Panel.Mechanics_Panel = mechanics.gameObject;
            // global:: names the top-level Tutorial type, not the TutorialScript field named
            // Tutorial.
            global::Tutorial howTo = mechanics.gameObject.AddComponent<global::Tutorial>();
            howTo.sprites = Sprites("howto", 3);
            howTo.image = Make("Page", mechanics).AddComponent<Image>();
            // The first of the three pages is shown at the start.
            howTo.image.sprite = howTo.sprites[0];
            Panel.About_Panel = Label("About", Canvas, "ABOUT THE GAME");
            Panel.About_Panel.SetActive(false);
            Transform subscribe = NewPanel("Subscribe");
            Panel.regs = subscribe.gameObject;
            Panel.TextOnSubs = Label("Message", subscribe).GetComponent<Text>();
            Panel.OKBtnText = Label("OKBtn", subscribe).GetComponent<Text>();
            Panel.AccessTokenInvalidPanel = NewPanel("AccessTokenInvalid").gameObject;
            Panel.NoCoinsMessage = NewPanel("NoCoinsMessage").gameObject;

            // PullData gives App42_Storage its panel, message text, bar image and exit label.
            Transform pull = NewPanel("PullData");
            Storage.ShowPullDataPanel = pull.gameObject;
            Storage.LoadingMessage = Label("Message", pull).GetComponent<Text>();
            Storage.LoadingBar = Make("Bar", pull).transform;
            Storage.LoadingBar.gameObject.AddComponent<Image>();
            Storage.ShowPullDataPanelExitBtn = Label("Exit", pull, "EXIT");
            SetPrivate(Storage, "speed", 40f);

            Transform shop = NewPanel("LifeShop");
            Shop.life_panel = shop.gameObject;
            Shop.price = new[] { 1000, 9000, 10000 };
            Label("Timer", shop);

            Transform reward = NewPanel("Reward");
            // Reward gets three sprites and an Icon image to show them on.
            Reward icon = reward.gameObject.AddComponent<Reward>();
            icon.sprites = Sprites("reward", 3);
            icon.icon = Make("Icon", reward).AddComponent<Image>();

            Transform tutorial = NewPanel("TutorialPanel");
            Tutorial.TutorialPanel = tutorial.gameObject;
            // Each booster gets a hidden tutorial grid image and hidden step objects, such as
            // BawangTuts, BawangGroupOne, GridBawangMatch and StepOneBawang.
            foreach (string part in new[] { "Bawang", "Suka", "Kalamansi" })
            {
                Make("Grid" + part, tutorial, false).AddComponent<Image>();
                foreach (string step in new[] { "Tuts", "GroupOne", "GroupTwo" }) Make(part + step, tutorial, false);
                Make("Grid" + part + "Match", tutorial, false);
                Make("StepOne" + part, tutorial, false);
            }
            Make("GridSili", tutorial, false).AddComponent<Image>();
            foreach (string step in new[] { "SiliTuts", "SiliGroupOne", "arrowSili", "GridSiliMatch", "Swap", "Poof", "StepTwo" })
                Make(step, tutorial, false);
        }

        /// <summary>
        /// Every panel made here starts hidden as a direct child of CanvasGlobal, so Menu can find
        /// it by name.
        /// </summary>
        Transform NewPanel(string name) { return Make(name, Canvas, false).transform; }
    }

    /// <summary>
    /// The MainCamera tag lets Camera.main find this camera, which Commands.ShowMap reads; an
    /// EventSystem root is made with every camera, so each scene has one.
    /// </summary>
    static GameObject Camera()
    {
        GameObject camera = Make("MainCamera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<MapCamera>();
        Make("EventSystem").AddComponent<EventSystem>();
        return camera;
    }

    /// <summary>
    /// Parenting keeps local values because worldPositionStays is false, and active is applied
    /// after parenting; with no parent, the object is a scene root.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static GameObject Label(string name, Transform parent, string text = "")
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Text>().text = text;
        return go;
    }

    static InputField Field(string name, Transform parent) { return Make(name, parent).AddComponent<InputField>(); }

    static Image[] Images(Transform parent, string name)
    {
        Image[] images = new Image[3];
        for (int i = 0; i < 3; i++) images[i] = Make(name + (i + 1), parent).AddComponent<Image>();
        return images;
    }

    /// <summary>
    /// Asset objects are passed through Player.MakeAsset, unlike those from Make.
    /// </summary>
    static GameObject Asset(string name) { return Player.MakeAsset(new GameObject(name)); }

    static GameObject SpriteAsset(string name)
    {
        GameObject go = Asset(name);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        return go;
    }

    static Sprite[] Sprites(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        // Sprites are named by prefix and index, as item0 to item5.
        for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = name + i };
        return sprites;
    }

    static AudioClip[] Clips(string name, int count)
    {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++) clips[i] = new AudioClip { name = name + i };
        return clips;
    }

    // A [SerializeField] private field, as the editor's inspector sets it.
    static void SetPrivate(object target, string field, object value)
    {
        // Only a non-public instance field is looked up, by its exact name.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
