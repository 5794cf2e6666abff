// Stand-in for the game's Unity scenes, which are engine files and are not written here: each scene is built in code
// with just the objects, components and references that the scripts look up. Art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Scenes
{
    /// <summary>Survey mode: New Game goes through the pre-test survey.</summary>
    public static bool surveyMode;
    /// <summary>The REDCap API address the submitters post to (null: the scripts' own default).</summary>
    public static string redcapUrl;

    public static readonly string[] Rooms = { "Garage", "Living Room", "Kitchen", "Bedroom", "Bathroom" };

    public static void Register()
    {
        Engine.RegisterScene("SplashScene", Splash);
        Engine.RegisterScene("MenuScene", Menu);
        Engine.RegisterScene("PreTestScene", PreTest);
        Engine.RegisterScene("HouseScene", House);
        Engine.RegisterScene("InfoScene", Info);
        Engine.RegisterScene("PostTestScene", PostTest);
    }

    // ---- helpers ----

    public static GameObject Obj(string name, Transform parent = null, Vector3 position = default, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = position;
        g.SetActive(active);
        return g;
    }

    public static GameObject UI(string name, Transform parent, bool active = true)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }

    public static TextMeshProUGUI Label(string name, Transform parent, string text = "", bool active = true)
    {
        TextMeshProUGUI t = UI(name, parent, active).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    public static Image Img(string name, Transform parent, bool active = true) => UI(name, parent, active).AddComponent<Image>();

    public static Button Btn(string name, Transform parent, Action onClick)
    {
        GameObject g = UI(name, parent);
        g.AddComponent<Image>();
        Button b = g.AddComponent<Button>();
        Label("Text", g.transform, name);
        if (onClick != null) b.onClick.AddListener(() => onClick());
        return b;
    }

    public static BoxCollider Box(string name, Vector3 center, Vector3 size, bool trigger = false, string tag = "Untagged", Transform parent = null)
    {
        GameObject g = Obj(name, parent, center);
        g.tag = tag;
        BoxCollider c = g.AddComponent<BoxCollider>();
        c.size = size;
        c.isTrigger = trigger;
        return c;
    }

    static void EventSystemObject() => Obj("EventSystem").AddComponent<EventSystem>();

    static Camera UICamera()
    {
        GameObject cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        return cam.AddComponent<Camera>();
    }

    static Toggle Tgl(string name, Transform parent, ToggleGroup group)
    {
        Toggle t = UI(name, parent).AddComponent<Toggle>();
        t.group = group;
        return t;
    }

    static Questions Question(string varName, QuestionFormat format, Transform parent, string text)
    {
        Questions q = UI(varName, parent).AddComponent<Questions>();
        q.REDCAP_VAR_NAME = varName;
        q.format = format;
        Label("Question", q.transform, text);
        return q;
    }

    static ToggleGroup Choices(Questions q, params string[] options)
    {
        ToggleGroup g = UI("Answers", q.transform).AddComponent<ToggleGroup>();
        foreach (string o in options) Tgl(o, g.transform, g);
        return g;
    }

    static TMP_InputField Field(Questions q)
    {
        TMP_InputField f = UI("Answer", q.transform).AddComponent<TMP_InputField>();
        f.placeholder = Label("Placeholder", f.transform, "Enter text...");
        return f;
    }

    static (GameObject panel, TextMeshProUGUI text, Button close) SurveyPopup(Transform canvas)
    {
        GameObject panel = UI("Popup", canvas);
        TextMeshProUGUI text = Label("PopupText", panel.transform);
        return (panel, text, Btn("Close", panel.transform, null));
    }

    // ---- scene 0: the splash ----

    static void Splash()
    {
        UICamera();
        Obj("Splash").AddComponent<SplashScreen>();
        Label("Title", UI("Canvas", null).transform, "Flood Evacuation");
    }

    // ---- the main menu ----

    static void Menu()
    {
        UICamera();
        EventSystemObject();
        Transform canvas = UI("Canvas", null).transform;
        MainMenu menu = Obj("MainMenu").AddComponent<MainMenu>();
        menu.NewGameScene = "HouseScene";
        menu.surveyMode = surveyMode;
        GameObject main = UI("MainPanel", canvas);
        GameObject options = UI("OptionsPanel", canvas, false);
        Btn("NewGame", main.transform, menu.NewGame);
        Btn("Options", main.transform, () => { main.SetActive(false); options.SetActive(true); });
        Btn("Quit", main.transform, menu.QuitGame);

        // on an active object, so that its Start sets the starting preferences when the menu loads
        OptionsPlayerPrefs prefs = menu.gameObject.AddComponent<OptionsPlayerPrefs>();
        Slider tv = UI("TvVolume", options.transform).AddComponent<Slider>();
        Slider weather = UI("WeatherVolume", options.transform).AddComponent<Slider>();
        Toggle tvMute = UI("TvMute", options.transform).AddComponent<Toggle>();
        Toggle weatherMute = UI("WeatherMute", options.transform).AddComponent<Toggle>();
        Toggle minimap = UI("Minimap", options.transform).AddComponent<Toggle>();
        (prefs.tvVolumeSlider, prefs.weatherVolumeSlider, prefs.tvVolumeMuteObject, prefs.weatherVolumeMuteObject, prefs.minimapToggleObject) =
            (tv.gameObject, weather.gameObject, tvMute.gameObject, weatherMute.gameObject, minimap.gameObject);
        // the controls start at the preferences' defaults
        (tv.value, weather.value, minimap.isOn) = (0.5f, 0.5f, true);
        tv.onValueChanged.AddListener(_ => prefs.SaveTvNumber());
        weather.onValueChanged.AddListener(_ => prefs.SaveWeatherNumber());
        tvMute.onValueChanged.AddListener(_ => prefs.tvMuted());
        weatherMute.onValueChanged.AddListener(_ => prefs.weatherMuted());
        minimap.onValueChanged.AddListener(_ => prefs.minimapEnabled());
        Btn("Back", options.transform, () => { options.SetActive(false); main.SetActive(true); });
    }

    // ---- the pre-test survey ----

    static void PreTest()
    {
        UICamera();
        EventSystemObject();
        Transform canvas = UI("Canvas", null).transform;
        Analytics();
        PreTestSubmit submit = Obj("PreTestSubmit").AddComponent<PreTestSubmit>();
        if (redcapUrl != null) submit.API_PATH = redcapUrl;
        Questions yesNo = Question("pretestyesno", QuestionFormat.YesNoToggle, canvas, "Have you ever prepared for a flood?");
        ToggleGroup yesNoGroup = Choices(yesNo, "Yes", "No");
        submit.preTestQuestions = new List<Questions> { yesNo };
        List<TMP_InputField> fields = new List<TMP_InputField>();
        string[] asks = { "What would you take with you?", "Where would you go?", "Who would you call?" };
        for (int i = 1; i <= 3; i++)
        {
            Questions q = Question("pretestopenended_" + i, QuestionFormat.OpenEndedText, canvas, asks[i - 1]);
            fields.Add(Field(q));
            submit.preTestQuestions.Add(q);
        }
        PreTestValidator validator = Obj("PreTestValidator").AddComponent<PreTestValidator>();
        validator.inputFields = fields.ToArray();
        validator.likertToggleGroups = new[] { yesNoGroup };
        validator.continueButton = Btn("Continue", canvas, null);
        validator.preTestSubmit = submit;
        (validator.popupPanel, validator.popupText, validator.popupCloseButton) = SurveyPopup(canvas);
    }

    // ---- the post-test survey ----

    static void PostTest()
    {
        UICamera();
        EventSystemObject();
        Transform canvas = UI("Canvas", null).transform;
        PostTestSubmit submit = Obj("PostTestSubmit").AddComponent<PostTestSubmit>();
        if (redcapUrl != null) submit.API_PATH = redcapUrl;
        PageController pages = Obj("Pages").AddComponent<PageController>();
        GameObject page1 = UI("Page1", canvas), page2 = UI("Page2", canvas);
        pages.pages = new[] { page1, page2 };

        Questions open1 = Question("posttestopenended_1", QuestionFormat.OpenEndedText, page1.transform, "What did you learn?");
        Questions likert1 = Question("likert1", QuestionFormat.LikertToggle, page1.transform, "The game was easy to play.");
        ToggleGroup likertGroup = Choices(likert1, "Strongly agree", "Agree", "Neutral", "Disagree", "Strongly disagree");
        Questions yesNo1 = Question("posttestyesno1", QuestionFormat.YesNoToggle, page2.transform, "Will you build a kit?");
        ToggleGroup yesNoGroup = Choices(yesNo1, "Yes", "No");
        Questions dropdown = Question("posttestdropdown", QuestionFormat.Dropdown, page2.transform, "How old are you?");
        UI("Answer", dropdown.transform).AddComponent<TMP_Dropdown>();
        Questions open2 = Question("posttestopenended_2", QuestionFormat.OpenEndedText, page2.transform, "What would you change?");
        TMP_InputField field1 = Field(open1), field2 = Field(open2);
        submit.postTestQuestions = new List<Questions> { open1, likert1, yesNo1, dropdown, open2 };

        PostTestValidator validator = Obj("PostTestValidator").AddComponent<PostTestValidator>();
        validator.inputFields = new[] { field1, field2 };
        validator.likertToggleGroups = new[] { likertGroup, yesNoGroup };
        validator.nextButton = Btn("Next", canvas, null);
        validator.previousButton = Btn("Previous", canvas, null);
        validator.pageController = pages;
        validator.postTestSubmit = submit;
        (validator.popupPanel, validator.popupText, validator.popupCloseButton) = SurveyPopup(canvas);
    }

    // ---- the info slides ----

    static void Info()
    {
        UICamera();
        EventSystemObject();
        Transform canvas = UI("Canvas", null).transform;
        string[] slides = { "Floods are the most common natural disaster.", "Keep an emergency supplies kit ready.", "Leave early: turn off the power and go." };
        List<CanvasGroup> groups = slides.Select((s, i) =>
        {
            CanvasGroup g = UI("Slide" + (i + 1), canvas).AddComponent<CanvasGroup>();
            g.alpha = 0;
            Label("Text", g.transform, s);
            return g;
        }).ToList();
        FadeScript fade = Obj("FadeScript").AddComponent<FadeScript>();
        Button next = Btn("Next", canvas, fade.NextSlide);
        CanvasGroup buttonGroup = next.gameObject.AddComponent<CanvasGroup>();
        buttonGroup.alpha = 0;
        Set(fade, "myUIGroups", groups);
        Set(fade, "button", buttonGroup);
        ReturnToMenu back = Obj("ReturnToMenu").AddComponent<ReturnToMenu>();
        Btn("MainMenu", canvas, () => back.LoadScene("MenuScene"));
    }

    // Sets a [SerializeField] private field, as Unity's scene data does.
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)
            .SetValue(target, value);

    // ---- the house ----

    // The action log and its uploader, which keep themselves across scenes.
    static Actions Analytics()
    {
        GameObject analytics = Obj("Analytics");
        Actions actions = analytics.AddComponent<Actions>();
        actions.timeStampRecorder = analytics.AddComponent<TimeStamp>();
        TrueSubmit submit = analytics.AddComponent<TrueSubmit>();
        if (redcapUrl != null) submit.API_PATH = redcapUrl;
        return actions;
    }

    /// <summary>Where a room's shelf slot is: shelves run along the back wall (z 9 to 10), their top at 1.5 m.</summary>
    public static Vector3 Spot(string room, int slot) => new Vector3(RoomX(room) + 1 + slot, 1.75f, 9.5f);
    public static float RoomX(string room) => -10 + 10 * Array.IndexOf(Rooms, room);

    /// <summary>
    /// Unity's AudioClip has no public constructor, since clips come from assets or
    /// AudioClip.Create; this stub's constructor builds one directly.
    /// </summary>
    static readonly AudioClip blip = new AudioClip("blank", 1);
    /// <summary>
    /// Unity's Sprite has no public constructor, since Sprite.Create builds one from a texture;
    /// this stub makes one from a name alone.
    /// </summary>
    static Sprite Icon(string name) => new Sprite(name);

    static GrabbableObject Grabbable(string name, float weight, GrabbableObject.GrabbableObjectPriority importance, Vector3 at, Actions actions)
    {
        GameObject g = Obj(name, null, at);
        g.tag = "Selectable";
        g.AddComponent<Rigidbody>();
        g.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        GrabbableObject o = g.AddComponent<GrabbableObject>();
        o.objectName = name;
        o.weight = weight;
        o.importance = importance;
        o.icon = Icon(name);
        o.dropSound = blip;
        o.actionsRecorder = actions;
        Obj("Model", g.transform);
        return o;
    }

    static T Fixture<T>(string name, Vector3 at) where T : Component
    {
        GameObject g = Obj(name, null, at);
        g.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        g.AddComponent<AudioSource>();
        return g.AddComponent<T>();
    }

    static void House()
    {
        const GrabbableObject.GrabbableObjectPriority Important = GrabbableObject.GrabbableObjectPriority.Important,
            Useful = GrabbableObject.GrabbableObjectPriority.Useful, Optional = GrabbableObject.GrabbableObjectPriority.Optional;

        EventSystemObject();

        Actions actions = Analytics();

        // the house: a floor, outside walls, five rooms side by side (x from -10 to 40), a shelf along each back wall
        Box("Floor", new Vector3(15, -0.5f, 5), new Vector3(50, 1, 10), tag: "Floor");
        foreach ((Vector3 c, Vector3 s) in new[] { (new Vector3(15, 1.5f, -0.5f), new Vector3(52, 3, 1)), (new Vector3(15, 1.5f, 10.5f), new Vector3(52, 3, 1)),
                                                   (new Vector3(-10.5f, 1.5f, 5), new Vector3(1, 3, 10)), (new Vector3(40.5f, 1.5f, 5), new Vector3(1, 3, 10)) })
            Box("OutsideWall", c, s).gameObject.layer = LayerMask.NameToLayer("OutsideWall");
        Dictionary<string, Light> lights = new Dictionary<string, Light>();
        foreach (string room in Rooms)
        {
            Box(room, new Vector3(RoomX(room) + 5, 1.5f, 5), new Vector3(10, 3, 10), true, room);
            Box(room + " Shelf", new Vector3(RoomX(room) + 5, 0.75f, 9.5f), new Vector3(10, 1.5f, 1));
            lights[room] = Obj(room + " Light", null, new Vector3(RoomX(room) + 5, 2.9f, 5)).AddComponent<Light>();
        }

        // the HUD
        Transform canvas = UI("Canvas", null).transform;
        HUDComponents hud = canvas.gameObject.AddComponent<HUDComponents>();
        hud.Popup = UI("Popup", canvas, false);
        hud.Popup.AddComponent<Image>();
        Popup popup = hud.Popup.AddComponent<Popup>();
        popup.tutorialComponent = Label("Tutorial", hud.Popup.transform);
        popup.thoughtBubble = UI("ThoughtBubble", hud.Popup.transform, false);
        popup.dialogueComponent = Label("Dialogue", popup.thoughtBubble.transform);
        popup.textSpeed = 0.01f;

        hud.Crosshair = UI("Crosshair", canvas, false);
        Crosshair crosshair = hud.Crosshair.AddComponent<Crosshair>();
        crosshair.hand = Img("Hand", hud.Crosshair.transform);
        (crosshair.openhand, crosshair.closehand) = (Icon("open hand"), Icon("closed hand"));

        hud.ToolTipSystem = UI("ToolTipSystem", canvas, false);
        TooltipSystem tooltips = hud.ToolTipSystem.AddComponent<TooltipSystem>();
        GameObject tooltipObject = UI("Tooltip", hud.ToolTipSystem.transform, false);
        Tooltip tooltip = tooltipObject.AddComponent<Tooltip>();
        tooltip.headerField = Label("Header", tooltipObject.transform);
        tooltip.contentField = Label("Content", tooltipObject.transform);
        tooltip.layoutElement = tooltipObject.AddComponent<LayoutElement>();
        tooltip.characterWrapLimit = 80;
        (tooltips.tooltip, tooltips.tp) = (tooltip, tooltipObject);

        hud.InventoryBar = UI("InventoryBar", canvas, false);
        hud.InventoryBar.AddComponent<MoveIcon>().xAxisTranslate = -50;
        Image[] slots = Enumerable.Range(1, 6).Select(i => Img("Slot" + i, hud.InventoryBar.transform, i <= 4)).ToArray();

        hud.Weight = UI("Weight", canvas, false);
        Img("Pointer", hud.Weight.transform).gameObject.AddComponent<WeightClockUI>().rotateChange = -6;
        WeightColorChange weightColor = hud.Weight.AddComponent<WeightColorChange>();
        weightColor.myImage = Img("Dial", hud.Weight.transform);
        (weightColor.colorLight, weightColor.colorModerate, weightColor.colorHeavy) = (new Color(0, 1, 0), new Color(1, 1, 0), new Color(1, 0, 0));
        WeightRadialProgress weightBar = hud.Weight.AddComponent<WeightRadialProgress>();
        weightBar.WeightLoadingBar = Img("Fill", hud.Weight.transform);

        hud.Minimap = UI("Minimap", canvas, false);
        Dictionary<string, GameObject> minimapRooms = Rooms.ToDictionary(r => r, r => Img(r, hud.Minimap.transform).gameObject);
        TextMeshProUGUI roomName = Label("RoomName", hud.Minimap.transform);

        float round1Time = 180;
        hud.Timer = UI("Timer", canvas, false);
        RadialProgress radial = hud.Timer.AddComponent<RadialProgress>();
        radial.speed = 100 / round1Time;
        radial.LoadingBar = Img("Ring", hud.Timer.transform);
        Img("Hand", hud.Timer.transform).gameObject.AddComponent<ClockUI>().rotateChange = new Vector3(0, 0, -360 / round1Time);
        TimerBar_Red red = hud.Timer.AddComponent<TimerBar_Red>();
        (red.bar1, red.time1) = (Img("RedBar", hud.Timer.transform).gameObject, (int)round1Time);
        TimerBar_Yellow yellow = hud.Timer.AddComponent<TimerBar_Yellow>();
        (yellow.bar2, yellow.time2) = (Img("YellowBar", hud.Timer.transform).gameObject, (int)round1Time);
        ImageColorChange flicker = hud.Timer.AddComponent<ImageColorChange>();
        Set(flicker, "myImage", Img("Water", hud.Timer.transform));
        Set(flicker, "myColor", new Color(0, 0.4f, 1));
        Set(flicker, "originalColor", Color.white);
        flicker.time = round1Time;
        GameObject clockIcon = UI("ClockIcon", hud.Timer.transform);
        clockIcon.AddComponent<SpriteRenderer>();
        IconChangeColor iconColor = clockIcon.AddComponent<IconChangeColor>();
        (iconColor.redClock, iconColor.time) = (Icon("red clock"), round1Time);

        GameObject flashFloodWarning = Label("FlashFloodWarning", canvas, "FLASH FLOOD WARNING", false).gameObject;
        GameObject checklist = UI("Checklist", canvas, false);
        GameObject floodKitSign = UI("FloodKitSign", canvas, false);
        GameObject powerSwitchSign = UI("PowerSwitchSign", canvas, false);
        GameObject leverPrompt = UI("LeverPrompt", canvas, false);
        Label("Text", leverPrompt.transform);
        GameObject rain = UI("RainOverlay", canvas);

        // the pause menu and its options
        GameObject pausePanel = UI("PauseMenu", canvas, false);
        GameObject optionsPanel = UI("OptionsMenu", canvas, false);
        Slider tv = UI("TvVolume", optionsPanel.transform).AddComponent<Slider>();
        Slider weather = UI("WeatherVolume", optionsPanel.transform).AddComponent<Slider>();
        Toggle tvMute = UI("TvMute", optionsPanel.transform).AddComponent<Toggle>();
        Toggle weatherMute = UI("WeatherMute", optionsPanel.transform).AddComponent<Toggle>();
        Toggle minimapToggle = UI("Minimap", optionsPanel.transform).AddComponent<Toggle>();

        // the player and its camera
        Camera camera = UICamera();
        GameObject player = Obj("Player", null, new Vector3(5, 1.05f, 5));
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        PlayerComponents components = player.AddComponent<PlayerComponents>();
        CharacterController controller = player.AddComponent<CharacterController>();
        (controller.radius, controller.height) = (0.4f, 2f);
        AudioSource steps = player.AddComponent<AudioSource>();
        PlayerControl control = player.AddComponent<PlayerControl>();
        player.AddComponent<PlayerInteract>();
        PlayerFootsteps footsteps = player.AddComponent<PlayerFootsteps>();
        footsteps.audioSource = steps;
        footsteps.categories = new[] { new PlayerFootsteps.FootstepCategory { tag = "Floor", clips = new[] { new AudioClip("step 1", 0.3f), new AudioClip("step 2", 0.3f) } } };
        InventorySystem inventory = player.AddComponent<InventorySystem>();
        (inventory.images, inventory.popup) = (slots, popup);
        MinimapCollision minimap = player.AddComponent<MinimapCollision>();
        (minimap.livingRoomUI, minimap.bedroomUI, minimap.kitchenUI, minimap.garageUI, minimap.bathroomUI, minimap.roomName) =
            (minimapRooms["Living Room"], minimapRooms["Bedroom"], minimapRooms["Kitchen"], minimapRooms["Garage"], minimapRooms["Bathroom"], roomName);
        player.AddComponent<OutlineSelection>();
        FloodKit floodKit = player.AddComponent<FloodKit>();
        floodKit.enabled = false;
        PauseMenu pause = player.AddComponent<PauseMenu>();
        GameObject tracker = Obj("RoomTracker", player.transform);
        tracker.layer = player.layer;
        tracker.AddComponent<BoxCollider>().isTrigger = true;
        tracker.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        tracker.AddComponent<Rigidbody>().useGravity = false;
        tracker.AddComponent<RoomTimeTracker>().actionsRecorder = actions;
        tracker.AddComponent<PlayTimeTR>();

        // what can be picked up
        Grabbable("Photo Album", 2, Useful, Spot("Living Room", 6), actions);
        Grabbable("Laptop", 5, Important, Spot("Living Room", 7), actions);
        Grabbable("Board Game", 3, Optional, Spot("Kitchen", 7), actions);
        Grabbable("Canned Food", 6, Important, Spot("Kitchen", 8), actions);
        Grabbable("Pillow", 2, Optional, Spot("Bedroom", 7), actions);
        Grabbable("Dumbbell", 25, Optional, Spot("Bedroom", 8), actions);
        GrabbableObject keys = Grabbable("Keys", 1, Important, Spot("Living Room", 0), actions);
        GrabbableObject catCarrier = Grabbable("Cat Carrier", 20, Important, Spot("Living Room", 1), actions);
        GameObject backpackObject = Obj("Backpack", null, Spot("Bedroom", 1));
        backpackObject.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        CarryingMethod backpack = backpackObject.AddComponent<CarryingMethod>();
        (backpack.objectName, backpack.actionsRecorder) = ("Backpack", actions);

        string[] kitNames = { "Flashlight", "Batteries", "First Aid Kit", "Water Bottles", "Protein Bars", "Can Opener", "Medications",
                              "Documents", "Cash", "Phone Charger", "Blanket", "Toothbrush", "Soap", "Face Masks", "Whistle" };
        string[] kitRooms = { "Living Room", "Living Room", "Living Room", "Kitchen", "Kitchen", "Kitchen", "Bedroom", "Bedroom",
                              "Bedroom", "Bedroom", "Bedroom", "Bathroom", "Bathroom", "Bathroom", "Garage" };
        List<GrabbableObject> kitObjects = kitNames.Select((n, i) =>
            Grabbable(n, 1, Important, Spot(kitRooms[i], kitRooms[i] == "Garage" ? 7 : 2 + kitRooms.Take(i).Count(r => r == kitRooms[i])), actions)).ToList();
        inventory.buildKitDialogue = kitNames.Select(n => n.ToLower() + " for the emergency kit").ToList();

        GrabbableObject plasticContainer = Grabbable("Plastic Container", 2, Optional, Spot("Garage", 6), actions);
        KitContainer kitContainer = plasticContainer.gameObject.AddComponent<KitContainer>();
        (kitContainer.enabled, kitContainer.actionsRecorder) = (false, actions);

        // household things
        Door door = Fixture<Door>("Bathroom Door", Spot("Bathroom", 6));
        Animation doorAnimation = Obj("Door Hinge", door.transform).AddComponent<Animation>();
        // Unity's AnimationClip.length is read-only and comes from the clip's curves; this stub
        // lets it be set.
        doorAnimation.AddClip(new AnimationClip { length = 1 }, "Door_Open");
        doorAnimation.AddClip(new AnimationClip { length = 1 }, "Door_Close");
        (door.doorObject, door.doorOpened, door.doorClosed) = (doorAnimation.gameObject, new AudioClip("door opened", 1), new AudioClip("door closed", 1));
        InteractableSwitch lightSwitch = Fixture<InteractableSwitch>("Light Switch", Spot("Living Room", 8));
        (lightSwitch._object, lightSwitch.tooltip, lightSwitch.actionsRecorder) = (lights["Living Room"].gameObject, "Click to flip the switch.", actions);
        Sink sink = Fixture<Sink>("Sink", Spot("Kitchen", 6));
        (sink.stream, sink.water, sink.sinkFillingSound, sink.actionsRecorder) = (Obj("Stream", sink.transform), Obj("Water", sink.transform), new AudioClip("sink filling", 5), actions);
        Toilet toilet = Fixture<Toilet>("Toilet", Spot("Bathroom", 7));
        (toilet.flushSound, toilet.cloggedSound, toilet.actionsRecorder) = (new AudioClip("flush", 3), new AudioClip("clogged", 2), actions);
        SingleUseInteraction radio = Fixture<SingleUseInteraction>("Radio", Spot("Kitchen", 5));
        (radio.tooltip, radio.message) = ("Click to turn off the radio.", "");

        // the weather and the cat: thunder around the house, the rain by the walls nearest the player, a cat in the living room
        GameObject thunder = Obj("Thunder", null, new Vector3(15, 0, 5));
        thunder.AddComponent<AudioSource>();
        thunder.AddComponent<RandomThunder>().clips = Enumerable.Range(1, 3).Select(i => new AudioClip("thunder " + i, 4)).ToArray();
        foreach (AreaAudio.Direction direction in Enum.GetValues<AreaAudio.Direction>())
        {
            GameObject rainSound = Obj("Rain " + direction);
            AudioSource source = rainSound.AddComponent<AudioSource>();
            (source.clip, source.loop) = (new AudioClip("rain", 10), true);
            source.Play();
            rainSound.AddComponent<AreaAudio>().direction = direction;
        }
        GameObject cat = Obj("Cat", null, new Vector3(5, 0.15f, 8.6f));
        cat.tag = "Cat";
        cat.AddComponent<Rigidbody>();
        cat.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        cat.AddComponent<AudioSource>();
        cat.AddComponent<CatAI>().meowSound = new AudioClip("meow", 1);

        // the car, the lever and the living room trigger
        GameObject car = Box("Car", new Vector3(-7, 1, 9), new Vector3(4, 2, 2)).gameObject;
        InteractableCar interactableCar = car.AddComponent<InteractableCar>();
        GameObject lever = Box("Lever", Spot("Garage", 8), new Vector3(0.5f, 0.5f, 0.5f)).gameObject;
        LeverController leverControl = lever.AddComponent<LeverController>();
        (leverControl.lightBedroom, leverControl.lightGarage, leverControl.lightKitchen, leverControl.lightBathroom, leverControl.lightLivingRoom) =
            (lights["Bedroom"], lights["Garage"], lights["Kitchen"], lights["Bathroom"], lights["Living Room"]);
        leverControl.interactableUI_prompt = leverPrompt;
        (interactableCar.Lever, interactableCar.hud, interactableCar.actionsRecorder) = (lever, hud, actions);
        components._playerCamera = camera;
        components._car = car;
        player.AddComponent<SingleObjectHighlighter>().objectToHighlight = car;
        GameObject triggerPoint = Box("LivingRoomTrigger", new Vector3(1, 1.5f, 5), new Vector3(2, 3, 10), true).gameObject;
        triggerPoint.SetActive(false);
        triggerPoint.AddComponent<LivingRoomTrigger>().flashFloodWarning = flashFloodWarning;

        // the game's parts, which GameManager switches on and off
        GameObject introVideo = Obj("IntroVideo", null, default, false);
        // Unity's VideoPlayer.length is read-only and comes from the loaded video; this stub lets
        // it be set, as it is for the intro, the other video here and the kit video.
        introVideo.AddComponent<VideoPlayer>().length = 5;
        IntroVideo intro = introVideo.AddComponent<IntroVideo>();
        (intro.playerControl, intro.pauseMenu) = (control, pausePanel);
        GameObject monocascene = Obj("Monocascene", null, default, false);
        monocascene.AddComponent<VideoPlayer>().length = 5;

        GameObject parts = Obj("GameParts");
        GameTutorial tutorial = parts.AddComponent<GameTutorial>();
        tutorial.enabled = false;
        (tutorial.playerControl, tutorial.hud, tutorial.keys, tutorial.catCarrier) = (control, hud, keys, catCarrier);
        (tutorial.keyParticles, tutorial.catCarrierParticles) = (Obj("KeyParticles", keys.transform, default, false), Obj("CatCarrierParticles", catCarrier.transform, default, false));
        (tutorial.carComponenets, tutorial.triggerPoint) = (Obj("CarArrow", car.transform, default, false), triggerPoint);
        foreach (GameObject particles in new[] { tutorial.keyParticles, tutorial.catCarrierParticles })
        {
            particles.tag = "Particles";
            particles.AddComponent<Outline>().enabled = false;
        }
        Round1 round1 = parts.AddComponent<Round1>();
        (round1.enabled, round1.hud, round1.round1Time) = (false, hud, round1Time);
        Round2 round2 = parts.AddComponent<Round2>();
        (round2.enabled, round2.hud, round2.round2Time, round2.plasticContainer) = (false, hud, round1Time, plasticContainer.gameObject);
        (round2.plasticContainerIcon, round2.PowerSwitchSign, round2.LeverParticle) = (Icon("kit"), powerSwitchSign, Obj("LeverParticle", lever.transform, default, false));
        leverControl.round2Script = round2;

        floodKit.dreamCam = Obj("DreamCamera", null, new Vector3(5, 5, 5), false);
        floodKit.dreamCam.AddComponent<Camera>();
        (floodKit.checklist, floodKit.hud, floodKit.kitObjects, floodKit.plasticContainer) = (checklist, hud, kitObjects, plasticContainer.gameObject);
        floodKit.checks = kitNames.Select(n => UI(n + " Check", checklist.transform, false)).ToList();
        floodKit.checklistHighlight = kitNames.Select(n => UI(n + " Highlight", checklist.transform, false)).ToArray();
        floodKit.particles = new[] { plasticContainer }.Concat(kitObjects).Select(o => Obj("Particles", o.transform, default, false)).ToList();
        floodKit.video = Obj("KitVideo", null, default, false);
        floodKit.video.AddComponent<VideoPlayer>().length = 5;
        (floodKit.playerControl, floodKit.triggerPoint, floodKit.FloodKitSign) = (control, triggerPoint, floodKitSign);

        GameObject feedbackObject = UI("FeedbackCanvas", null);
        Feedback feedback = feedbackObject.AddComponent<Feedback>();
        feedback.enabled = false;
        GameObject card1 = UI("Card1", feedbackObject.transform, false), card2 = UI("Card2", feedbackObject.transform, false);
        feedback.Cards = new List<GameObject> { card1, card2 };
        Card1Components c1 = card1.AddComponent<Card1Components>();
        c1.Stars = Enumerable.Range(1, 5).Select(i => Img("Star" + i, card1.transform, false).gameObject).ToList();
        c1.Fractions = new[] { "Important", "Useful", "Optional" }.Select(n => Label(n + "Fraction", card1.transform)).ToList();
        c1.NumStarsText = Label("NumStars", card1.transform);
        c1.ClickToContinueObject = Label("ClickToContinue", card1.transform, "Click to continue", false).gameObject;
        c1.YellowBars = new[] { "Important", "Useful", "Optional" }.Select(n => Img(n + "Bar", card1.transform).gameObject).ToList();
        Card2Components c2 = card2.AddComponent<Card2Components>();
        c2.TopText = Label("TopText", card2.transform);
        c2.ItemLists = new[] { "Important", "Useful", "Optional" }.Select(n => Label(n + "Items", card2.transform)).ToList();
        c2.Fractions = new[] { "Important", "Useful", "Optional" }.Select(n => Label(n + "Fraction", card2.transform)).ToList();
        c2.ClickToContinue = Label("ClickToContinue", card2.transform, "Click to continue", false).gameObject;
        (feedback.card1Components, feedback.card2Components) = (c1, c2);
        feedback.countdownText = Label("Countdown", feedbackObject.transform, "", false);
        feedback.countdownText1 = Label("Countdown2", feedbackObject.transform, "", false);
        feedbackObject.AddComponent<HideInFeedbackState>().objectToHide = rain;

        GameObject managerObject = Obj("GameManager");
        GameManager manager = managerObject.AddComponent<GameManager>();
        managerObject.AddComponent<SceneLoader>();
        (manager.introVideo, manager.gameTutorial, manager.round1, manager.feedback, manager.floodKit, manager.round2) =
            (introVideo, tutorial, round1, feedback, floodKit, round2);

        (pause.PauseMenuObject, pause.OptionsMenuObject, pause.monocasceneObject, pause.introRound, pause.playerController) =
            (pausePanel, optionsPanel, monocascene, introVideo, player);
        (pause.tvVolumeSliderObject, pause.weatherVolumeSliderObject, pause.tvVolumeMuteSwitchObject, pause.weatherVolumeMuteSwitchObject, pause.minimapToggleObject) =
            (tv.gameObject, weather.gameObject, tvMute.gameObject, weatherMute.gameObject, minimapToggle.gameObject);
        Btn("Resume", pausePanel.transform, pause.Resume);
        Btn("Options", pausePanel.transform, pause.EnterOptionsMenu);
        Btn("MainMenu", pausePanel.transform, pause.MainMenu);
        Btn("Quit", pausePanel.transform, pause.QuitGame);
        Btn("Back", optionsPanel.transform, pause.ExitOptionsMenu);

        camera.transform.position = player.transform.position + new Vector3(0, 0.8f, 0);
    }
}
