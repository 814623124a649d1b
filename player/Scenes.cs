// The host's part of the four scenes: builds in code the objects that each scene holds, with the
// game's own components and their fields set as the Inspector would set them. Art is blank
// placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder runs inside Engine.Load while the engine is building, so no Awake or OnEnable fires
/// until the whole scene is wired, and every field set here is in place before any game script
/// wakes.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.Register("Splash", BuildSplash);
        Engine.Register("MainMenu", BuildMainMenu);
        Engine.Register("Loading", BuildLoading);
        Engine.Register("GamePlay", BuildGamePlay);
    }

    /// <summary>
    /// Any types given are added as components by the GameObject constructor; the object starts as
    /// a root and is then moved under parent, and its active state is set last.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, bool active = true, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// With a RectTransform the object counts as UI: Look lists it as "screen" when it carries none
    /// of the widget components.
    /// </summary>
    static GameObject Ui(string name, GameObject parent, bool active = true)
    {
        return Obj(name, parent, active, typeof(RectTransform));
    }

    /// <summary>
    /// Made as a root and then taken out of the scene: it is never updated, seen or hit by rays,
    /// and only copies made from it with Instantiate take part in play.
    /// </summary>
    static GameObject Prefab(string name)
    {
        GameObject go = Obj(name, null);
        Engine.MakePrefab(go);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Picture(string name, GameObject parent, Sprite sprite)
    {
        Image i = Ui(name, parent).AddComponent<Image>();
        i.sprite = sprite;
        return i;
    }

    static Sprite[] Sprites(string name, int count)
    {
        // Names count from 0: Sprites("lives", 6) gives lives0 to lives5.
        return Enumerable.Range(0, count).Select(i => new Sprite(name + i)).ToArray();
    }

    /// <summary>A button whose click hands its own name to the handler, as the scene's event bindings do.</summary>
    static Button Btn(string name, GameObject parent, Action<string> handler)
    {
        // Every button also carries an Image, which is why Look must test Button before Image.
        GameObject go = Picture(name, parent, new Sprite("button")).gameObject;
        Button b = go.AddComponent<Button>();
        // The lambda captures name, so one handler can serve many buttons and tell them apart,
        // e.g. "Play" from "Score".
        b.onClick.AddListener(() => handler(name));
        return b;
    }

    static void Buttons(GameObject parent, Action<string> handler, params string[] names)
    {
        foreach (string name in names) Btn(name, parent, handler);
    }

    static Toggle Switch(string name, GameObject parent, Action<string> handler)
    {
        Toggle t = Ui(name, parent).AddComponent<Toggle>();
        // The handler gets the toggle's name; the new on or off value is dropped here.
        t.onValueChanged.AddListener(on => handler(name));
        return t;
    }

    /// <summary>An active "PoPup" whose first child, hidden, holds the message and its OK.</summary>
    static void PoPup()
    {
        // The inner call runs first and makes "PoPup" an active root; "Message" is created under
        // it hidden.
        GameObject panel = Ui("Message", Ui("PoPup", null), false);
        PoPupEvents events = panel.AddComponent<PoPupEvents>();
        events.poPupText = Label("Text", panel);
        // OK sends "OK" to the same poPupEvents handler.
        Btn("OK", panel, events.poPupEvents);
    }

    static void BuildSplash()
    {
        GameObject sound = Obj("SoundManager", null);
        // MainMenu and GamePlay build no SoundManager, so music and effects there rely on this
        // one.
        SoundManager manager = sound.AddComponent<SoundManager>();
        // Two AudioSources on one object: GetComponent<AudioSource> would give only the first, so
        // the two fields are what tell music from effects.
        manager.BGSource = sound.AddComponent<AudioSource>();
        manager.SFXSource = sound.AddComponent<AudioSource>();
        manager.BGClips = new[] { new AudioClip("music") };
        // Array order sets the index PlaySound takes; "none" fills index 0 so that click is 1,
        // slice 2 and bomb 3.
        manager.SFXClips = new[] { "none", "click", "slice", "bomb" }.Select(n => new AudioClip(n)).ToArray();

        GameObject root = Ui("Splash", null);
        Splash splash = root.AddComponent<Splash>();
        splash.SplashScreen = Ui("SplashScreen", root);
        // Only SplashScreen shows when the scene loads; the other three screens start hidden.
        splash.TitleScreen = Ui("TitleScreen", root, false);
        splash.PrivacyPolicy = Ui("PrivacyPolicy", root, false);
        // Accept and OK ignore the name they are handed and call one method each.
        Btn("Accept", splash.PrivacyPolicy, name => splash.privacyPolicy());
        splash.DialogBox = Ui("DialogBox", root, false);
        Btn("OK", splash.DialogBox, name => splash.dialogBok());
    }

    static void BuildMainMenu()
    {
        GameObject root = Ui("Menu", null);
        MenuUIEvents menu = root.AddComponent<MenuUIEvents>();
        // One object, two fields: MainMenuScreen and PanelObj both refer to it.
        menu.MainMenuScreen = menu.PanelObj = Ui("MainMenuScreen", root);
        Buttons(menu.PanelObj, menu.mainMenuClickEvents, "Play", "Score", "Help", "More Game", "FaceBook", "Twitter", "Google", "Setting", "Store");
        menu.helpScreen = Ui("HelpScreen", root, false);
        Btn("Back", menu.helpScreen, menu.helpClickEvents);

        menu.SettingScreen = Ui("SettingScreen", root, false);
        // SoundSetting sits on the hidden SettingScreen, so its Awake and OnEnable wait until that
        // screen is first shown.
        SoundSetting setting = menu.SettingScreen.AddComponent<SoundSetting>();
        setting.SoundButton = Switch("Sound", menu.SettingScreen, setting.settingClickEvent);
        setting.SFXButton = Switch("SFX", menu.SettingScreen, setting.settingClickEvent);
        // OK shares the toggles' handler and is told apart by name: "OK" against "Sound" and
        // "SFX".
        Btn("OK", menu.SettingScreen, setting.settingClickEvent);

        // Load destroys every object that is not kept, so each scene that needs a PluginHandler
        // and a PoPup builds its own.
        Obj("PluginHandler", null).AddComponent<PluginHandler>();
        PoPup();
    }

    static void BuildLoading()
    {
        GameObject root = Ui("Loading", null);
        // Look prints this slider's value as "slider Loading/ProgressBar".
        root.AddComponent<SceneLoading>().progressBar = Ui("ProgressBar", root).AddComponent<Slider>();
    }

    /// <summary>Pooled items wait hidden; the spawner throws them up from below the view.</summary>
    static List<GameObject> Items(string name, string tag, int count, int points)
    {
        // All copies share one name, so Find and Look cannot tell them apart.
        List<GameObject> items = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            GameObject item = Obj(name, null, false);
            item.tag = tag;
            // Kinematic: the stub's Move leaves them where they are and AddForce does nothing to
            // them while the flag stays set.
            item.AddComponent<Rigidbody>().isKinematic = true;
            // Radius 0.8 is the sphere a ray from the pointer must meet to hit the item.
            item.AddComponent<Collider>().radius = 0.8f;
            item.AddComponent<DestroyFood>().SlicePoints = points;
            items.Add(item);
        }
        return items;
    }

    /// <summary>Spawn points on one side, just below the camera's view.</summary>
    static List<GameObject> Points(string name, int side)
    {
        // x of 3, 5 and 7 times side gives -3, -5, -7 on the left. The camera at z -50 with a 20
        // degree view sees about 5.3 units above and below centre and about 8.8 to each side at z
        // -20, 30 units away, so y -6.5 is just out of sight while every x lies within the width.
        return new[] { 3, 5, 7 }.Select(x =>
        {
            GameObject point = Obj(name + x, null);
            point.transform.position = new Vector3(side * x, -6.5f, -20);
            return point;
        }).ToList();
    }

    /// <summary>The Magic Pot, with its hidden ring "boarder" behind it, wider than the pot, so that
    /// the ring can be touched apart from the pot.</summary>
    static GameObject MagicPot()
    {
        GameObject pot = Prefab("Magic Pot");
        pot.tag = "food";
        pot.AddComponent<Rigidbody>();
        pot.AddComponent<Collider>().radius = 1;
        PizzaController controller = pot.AddComponent<PizzaController>();
        controller.SlicePoints = 50;
        controller.TextPrefab = Prefab("Tap Count");
        // TextMesh makes copies of this prefab show in Look as labels.
        controller.TextPrefab.AddComponent<TextMesh>();
        controller.effectPrefab = Prefab("Magic Effect");
        // A hidden child is left out of Objects and so of every ray until it is activated.
        GameObject ring = Obj("boarder", pot, false);
        // The pot sits at the origin, so the offset is (0, 0, 3): 3 units further from the camera
        // than the pot, and the ring follows the pot as it moves.
        ring.transform.position = new Vector3(0, 0, 3);
        // Radius 2 against the pot's 1 leaves a band between 1 and 2 units from the centre where
        // only the ring is hit.
        ring.AddComponent<Collider>().radius = 2;
        return pot;
    }

    static void BuildGamePlay()
    {
        GameObject cameraObj = Obj("Main Camera", null);
        cameraObj.transform.position = new Vector3(0, 0, -50);
        Camera camera = cameraObj.AddComponent<Camera>();
        camera.fieldOfView = 20;

        GameObject holder = Obj("ScriptsHolder", null);
        // All game-play scripts share this one object, so any of them can reach the others with
        // GetComponent on it.
        MainClass main = holder.AddComponent<MainClass>();
        SwipeController swipe = holder.AddComponent<SwipeController>();
        FoodSpawner spawner = holder.AddComponent<FoodSpawner>();
        InGameUI ui = holder.AddComponent<InGameUI>();
        holder.AddComponent<LevelManager>();

        swipe.gameCamera = camera;
        swipe.TrailPrefab = Prefab("Trail");
        swipe.cutEffectPrefab = Prefab("Cut Effect");
        swipe.CutMarkPrefab = Prefab("Cut Mark");
        swipe.powerEffectPref = Prefab("Power Effect");
        swipe.ExplosionPrefab = Prefab("Explosion");

        spawner.LeftSpawnPoint = Points("Left Point ", -1);
        spawner.RightSpawnPoint = Points("Right Point ", 1);
        // Each side has its own pool of 8 pots worth 25 points; bombs score 0 and are tagged
        // "bomb", which DestroyFood handles apart from food.
        spawner.LeftSidePots = Items("pot", "food", 8, 25);
        spawner.RightSidePots = Items("pot", "food", 8, 25);
        spawner.BombsList = Items("bomb", "bomb", 3, 0);
        spawner.SlowPotList = Items("turtle", "food", 1, 0);
        spawner.StopWatchList = Items("stopwatch", "food", 1, 0);
        spawner.SpecialPotList = new List<GameObject>();
        spawner.pizzaPrefab = MagicPot();

        GameObject hud = Ui("HUD", null);
        main.TimerText = Label("Timer", hud);
        ui.ScoreText = Label("Score", hud);
        ui.BestText = Label("Best", hud);
        ui.LevelText = Label("Level", hud);
        ui.LifeImages = Sprites("lives", 6);
        // Six sprites, indexed 0 to 5; the picture starts on the last, lives5.
        ui.LifeImgae = Picture("Lives", hud, ui.LifeImages[5]);
        ui.timerImages = Sprites("timer", 3);
        ui.timerLabel = Picture("Timer Label", hud, ui.timerImages[0]);
        ui.pointImages = Sprites("points", 3);
        ui.pointLabel = Picture("Points Label", hud, ui.pointImages[0]);
        Btn("Pause", hud, ui.pauseClickEvents);
        // Only Shield is kept in a field; Stop Watch and Slow Motion are told apart only by the
        // name the handler gets.
        ui.PowerUpObj = Btn("Shield", hud, ui.powerUpClickEvents).gameObject;
        Buttons(hud, ui.powerUpClickEvents, "Stop Watch", "Slow Motion");

        ui.PauseScreen = Ui("PauseScreen", hud, false);
        Buttons(ui.PauseScreen, ui.pauseClickEvents, "Resume", "Menu", "Help", "More Game", "Setting", "FaceBook", "Twitter", "Google");
        ui.helpScreen = Ui("HelpScreen", hud, false);
        Btn("Back", ui.helpScreen, ui.helpClickEvents);

        ui.GameWin = Ui("GameWin", hud, false);
        // Labels keep the array order: winText[0] is Level and winText[5] is Total.
        ui.winText = new[] { "Level", "Pots", "Score", "Time", "Time Bonus", "Total" }.Select(n => Label(n, ui.GameWin)).ToArray();
        Buttons(ui.GameWin, ui.gameOverClickEvents, "Play Again", "Next", "Menu", "FaceBook", "Twitter", "Google");
        // GameLose and GameOverScreen name the same object.
        ui.GameLose = ui.GameOverScreen = Ui("GameLose", hud, false);
        // loseText[0] is Total Points and loseText[1] is Level.
        ui.loseText = new[] { Label("Total Points", ui.GameLose), Label("Level", ui.GameLose) };
        Buttons(ui.GameLose, ui.gameOverClickEvents, "Play Again", "V4VC", "Points", "Store", "Menu");
        ui.ContinueScreen = Ui("ContinueScreen", hud, false);
        Label("Text", ui.ContinueScreen);
        Btn("Continue", ui.ContinueScreen, ui.gameOverClickEvents);

        Obj("PluginHandler", null).AddComponent<PluginHandler>();
        PoPup();
    }
}
