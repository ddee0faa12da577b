// The host's part: the scenes that Unity would load from its scene files, built in code with the
// components, inspector values and references that the scripts read, and the prefabs that
// Resources.Load asks for, as blank placeholders (silent clips, empty meshes, named children).
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Voice step names, 27 in all. Register makes one silent clip prefab for each step under each
    /// of three folders, for example Process1/07_.
    /// </summary>
    public static readonly string[] Steps =
    {
        "00", "01", "02", "03", "04", "05", "06", "07", "07_", "08", "08_", "09", "10", "11", "12", "13", "14", "14_",
        "15", "16", "16_", "17", "18", "19", "20", "21", "22"
    };

    /// <summary>Seconds each placeholder voice clip lasts.</summary>
    public const float VoiceLength = 3f;

    /// <summary>
    /// Shared by the progress colour, the calibration button's sprite and the eight EEG bars.
    /// </summary>
    static readonly Color Blue = new Color(0.23529412f, 0.66666667f, 1f);

    public static void Register()
    {
        // The shader is added first. Material looks it up with Shader.Find, which gives null for a
        // name the host does not know, and TargetScene below already builds a material during
        // Register.
        Host.AddShader("Unlit/Texture");
        Host.RegisterScene(0, BuildLogo);
        Host.RegisterScene(1, BuildMain);
        Host.RegisterScene(2, BuildWheel);
        // Three folders times 27 steps gives 81 voice prefabs.
        foreach (var folder in new[] { "Process", "Process1", "Process2" })
            foreach (var step in Steps)
                Voice(folder + "/" + step);
        foreach (var voice in new[] { "070", "071", "072" }) Voice(voice);
        TargetScene();
        // Six targets, indices 0 to 2 for each mode, matching the three entries each of
        // attDifficulty and medDifficulty in BuildMain.
        for (int i = 0; i < 3; i++)
        {
            Target("target/att/" + i);
            Target("target/med/" + i);
        }
    }

    /// <summary>
    /// The parent is set before the active flag, so a child made with active false is hidden under
    /// its parent from the start.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// An extension method, so it can be chained after Make and still hand back the object; z is
    /// always set to 0.
    /// </summary>
    static GameObject At(this GameObject go, float x, float y)
    {
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static UILabel Label(string name, GameObject parent, string text, bool active = true)
    {
        var label = Make(name, parent, active).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A fill of 1 is full, and Print only reports fills below 1.
    /// </summary>
    static UISprite Sprite(string name, GameObject parent, Color color, float fill = 1f)
    {
        var sprite = Make(name, parent).AddComponent<UISprite>();
        sprite.color = color;
        sprite.fillAmount = fill;
        return sprite;
    }

    /// <summary>A button whose tap sends the function to the target.</summary>
    static GameObject Button(string name, GameObject parent, GameObject target, string function, bool active = true, bool collider = true)
    {
        var go = Make(name, parent, active);
        var button = go.AddComponent<UIButton>();
        button.target = target;
        button.functionName = function;
        // With collider false, the BoxCollider is present but disabled, which Print reports as not
        // tappable.
        go.AddComponent<BoxCollider>().enabled = collider;
        return go;
    }

    static Material Material(string name)
    {
        // Each call makes a new material and names it for the caller, replacing the shader's name,
        // so no two renderers built here share one.
        return new Material(Shader.Find("Unlit/Texture")) { name = name };
    }

    /// <summary>An empty mesh drawn with its own material.</summary>
    static MeshRenderer Mesh(GameObject go, string material)
    {
        // The filter starts with an empty vertex array, so Print shows no line heights until a
        // script fills it.
        go.AddComponent<MeshFilter>();
        var renderer = go.AddComponent<MeshRenderer>();
        renderer.sharedMaterial = Material(material);
        return renderer;
    }

    static AudioClip Clip(string name, float seconds)
    {
        // Mono at 44100 samples a second, so the sample count divides back to the length: 3
        // seconds gives 132300 samples and a clip length of 3.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    static void Voice(string path)
    {
        // The object takes the path's last part, so Process1/07_ is named 07_, and a path with no
        // slash keeps its whole text.
        var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        go.AddComponent<AudioSource>().clip = Clip(path, VoiceLength);
        Host.Prefab(go, path);
    }

    /// <summary>The game's backdrop: the energy bar ynt/bar and the difficulty markers.</summary>
    static void TargetScene()
    {
        // Built inactive, so that Scale does not wake before the tree is a prefab.
        var cj = Make("cj", null, false);
        // bar sits under ynt, which sits under cj, so it is reached as ynt/bar.
        Mesh(Make("bar", Make("ynt", cj)), "bar");
        var markers = Make("Scale", cj).AddComponent<Scale>();
        // Five markers named for the levels 40, 60, 70, 80 and 85, which are exactly the values
        // that attDifficulty and medDifficulty in BuildMain use between them.
        markers.scales = new GameObject[5];
        string[] levels = { "40", "60", "70", "80", "85" };
        for (int i = 0; i < 5; i++) markers.scales[i] = Make(levels[i], markers.gameObject);
        Host.Prefab(cj, "target/cj").SetActive(true);
    }

    /// <summary>A target, named by its index (the difficulty's index), low enough to rise.</summary>
    static void Target(string path)
    {
        var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        go.transform.localPosition = new Vector3(0, -0.1f, 0);
        var hum = go.AddComponent<AudioSource>();
        hum.clip = Clip("hum", 1f);
        // With playOnAwake off, the hum stays silent until a script calls Play.
        hum.playOnAwake = false;
        go.AddComponent<Animation>();
        // The child ym has an Animation of its own, separate from the target's.
        Make("ym", go).AddComponent<Animation>();
        Host.Prefab(go, path);
    }

    static void BuildLogo()
    {
        var logo = Make("Logo").AddComponent<Logo>();
        var go = logo.gameObject;
        logo.openAudioTipLabel = Label("OpenAudioTip", go, "Turn the sound on to hear the guide").gameObject;
        // The last four arguments name both the buttons and the Logo functions they send, so each
        // must match a method name on Logo.
        var cn = AgreementPanel(go, "CN", "[000000]您需要同意《用户协议》和《隐私政策》才能使用本应用。[-]", "用户协议", "隐私政策",
            "ClickUserService_CNBtn", "UserService_CNPanelBack", "ClickPrivacyPolicy_CNBtn", "PrivacyPolicyPanel_CNBack");
        // The indices follow AgreementPanel's return order: panel, agreement, refusal tip, user
        // agreement, privacy policy.
        logo.agreementPanel_CN = cn[0];
        logo.agreement_CN = cn[1];
        logo.agreementTip_CN = cn[2];
        logo.userServicePanel_CN = cn[3];
        logo.privacyPolicyPanel_CN = cn[4];
        // Found by the name AgreementPanel gives it, Tips_ plus the language, so the language
        // argument and this path must agree.
        logo.label_Tips_cn = cn[1].transform.Find("Tips_CN").GetComponent<UILabel>();
        var en = AgreementPanel(go, "EN", "[000000]You need to agree to the User Agreement and the Privacy Policy to use the app.[-]",
            "User Agreement", "Privacy Policy",
            "ClickUserServiceBtn_EN", "ClickUserServicePanelBack_En", "ClickPrivacyPolicyBtn_EN", "ClickPrivacyPolicyPanelBack_EN");
        logo.agreementPanel_EN = en[0];
        logo.agreement_EN = en[1];
        logo.agreementTip_EN = en[2];
        logo.userServicePanel_EN = en[3];
        logo.privacyPolicyPanel_EN = en[4];
        logo.label_Tips_en = en[1].transform.Find("Tips_EN").GetComponent<UILabel>();
    }

    /// <summary>
    /// One language's agreement panel: the agreement, the tip after a refusal, and the user agreement and the
    /// privacy policy, each opened from the agreement and closed by its back button.
    /// </summary>
    static GameObject[] AgreementPanel(GameObject logo, string language, string tip, string userService, string privacyPolicy,
        string openUserService, string userServiceBack, string openPrivacyPolicy, string privacyPolicyBack)
    {
        var panel = Make("AgreementPanel_" + language, logo);
        var agreement = Make("Agreement_" + language, panel);
        // The label starts empty; Logo reaches it through label_Tips_cn or label_Tips_en.
        Label("Tips_" + language, agreement, "");
        Button("ClickAgreeAgreement", agreement, logo, "ClickAgreeAgreement");
        Button("ClickNotAgreeAgreement", agreement, logo, "ClickNotAgreeAgreement");
        Button(openUserService, agreement, logo, openUserService);
        Button(openPrivacyPolicy, agreement, logo, openPrivacyPolicy);
        var refused = Make("AgreementTip_" + language, panel);
        Label("Tip", refused, tip);
        // Two buttons are named ClickAgreeAgreement, one in the agreement and one in the refusal
        // tip. Tap tries them in tree order, so the agreement's button comes first.
        Button("ClickAgreeAgreement", refused, logo, "ClickAgreeAgreement");
        Button("ClickNotAgreeAgreementAgain", refused, logo, "ClickNotAgreeAgreementAgain");
        // This order is the index order that BuildLogo reads.
        return new[]
        {
            panel, agreement, refused,
            Panel("UserServicePanel_" + language, panel, logo, userService, userServiceBack),
            Panel("PrivacyPolicyPanel_" + language, panel, logo, privacyPolicy, privacyPolicyBack)
        };
    }

    static void BuildMain()
    {
        var ui = Make("UI Root");
        var camera = Make("Camera", ui).AddComponent<Camera>();
        var game = Make("GameManager", ui).AddComponent<GameManager>();
        var gm = game.gameObject;
        // GameManager gets its own AudioSource, which stays silent at start.
        gm.AddComponent<AudioSource>().playOnAwake = false;
        game.ca = camera;
        game.progressColorB = Blue;
        game.progressColorH = Color.gray;
        game.attBar = new Color(1f, 0.4f, 0.2f);
        game.MedBar = new Color(0.2f, 0.6f, 1f);
        game.attDifficulty = new[] { 60, 70, 80 };
        game.medDifficulty = new[] { 40, 70, 85 };
        // Twenty-seven clips of 2 seconds each, cycling through nine names by i % 9, so entries 0,
        // 9 and 18 are all named att1.
        game.ac = new AudioClip[27];
        string[] lines = { "att1", "att2", "att3", "att4", "att5", "med1", "med2", "med3", "med4" };
        for (int i = 0; i < 27; i++) game.ac[i] = Clip(lines[i % 9], 2f);
        game.BG1 = Make("BG1", ui);
        game.BG2 = Make("BG2", ui);
        game.setButton = Button("ClickScreen", ui, gm, "ClickScreen");

        game.buttonPanel = new GameObject[3];
        game.buttons = new GameObject[6];
        // Maps each of the six buttons to a panel: button 0 to the first, buttons 1 and 2 to the
        // second, buttons 3 to 5 to the third.
        int[] panelOf = { 0, 1, 1, 2, 2, 2 };
        // All three panels sit at the same spot, (0, -250).
        for (int i = 0; i < 3; i++) game.buttonPanel[i] = Make("ButtonPanel" + (i + 1), ui).At(0, -250);
        for (int i = 0; i < 6; i++)
        {
            // The buttons are built with the collider off, so Print marks them not tappable until
            // a script enables it. Each one carries its own label.
            game.buttons[i] = Button("Button" + i, game.buttonPanel[panelOf[i]], gm, "InstantiateProcess", collider: false);
            game.buttons[i].AddComponent<UILabel>();
        }
        // Only button 0 gets a sprite child.
        Sprite("Sprite", game.buttons[0], Color.white);

        game.progressUI = Make("Progress", ui, false).At(74.6f, -250);
        // The language is read once, when scene 1 is built. The second section is 05 for Chinese
        // or TC and 06 otherwise, and a later language change does not rename it unless the scene
        // is rebuilt.
        bool chineseTable = Localization.language == "Chinese" || Localization.language == "TC";
        string[] sections = { "01", chineseTable ? "05" : "06", "17", "24" };
        game.progress = new GameObject[5];
        for (int i = 0; i < 4; i++)
        {
            // Four sections at x -150, -50, 50 and 150, each with a grey sprite. Slot 4 is the
            // marker, which starts over the first section.
            game.progress[i] = Button(sections[i], game.progressUI, gm, "InstantiateProcess", collider: false).At(-150 + 100 * i, 0);
            game.progress[i].AddComponent<UISprite>().color = Color.gray;
        }
        game.progress[4] = Make("Marker", game.progressUI).At(-150, 0);

        game.LanguageButtons = Make("LanguageButtons", ui);
        game.zhong = Button("SetLanguageZ", game.LanguageButtons, gm, "SetLanguageZ").AddComponent<UISprite>();
        game.en = Button("SetLanguageE", game.LanguageButtons, gm, "SetLanguageE").AddComponent<UISprite>();
        game.jp = Button("SetLanguageJapanese", game.LanguageButtons, gm, "SetLanguageJapanese").AddComponent<UISprite>();

        game.mode = Make("Mode", ui, false);
        Button("AttMode", game.mode, gm, "AttMode");
        Button("MedMode", game.mode, gm, "MedMode");
        game.mode_headCalibration = Button("HeadMode", game.mode, gm, "HeadMode");
        game.modemeun = Make("ModeMenu", ui, false);
        // The back button sends GameStart rather than a function of its own.
        Button("backmode", game.modemeun, gm, "GameStart");
        Button("Meun", game.modemeun, gm, "Meun");

        // Head and GameManager hold the same Blink animator and the same E button.
        var head = Make("Head", ui, false).AddComponent<Head>();
        game.head = head.gameObject;
        head.headR = Make("Model", game.head);
        head.EM = head.headR.AddComponent<Animator>();
        head.Blink = game.Blink = Make("Blink", game.head).AddComponent<Animator>();
        head.clickE = game.clickE = Button("E", game.head, game.head, "SetRotate");
        // The blink effect is a prefab whose animator already has blink set, so Print shows blink
        // on.
        game.blink = Host.Prefab(Make("BlinkEffect"));
        game.blink.AddComponent<Animator>().SetBool("blink", true);

        game.buttonBox = Make("ButtonBox", ui, false);
        // Calibration, Tip3 and Tip4 start hidden, leaving SetBl as the box's only visible button.
        game.calibrationButton = Button("Calibration", game.buttonBox, gm, "Calibration", false);
        Sprite("Sprite", game.calibrationButton, Blue);
        game.tip3Button = Button("Tip3", game.buttonBox, gm, "Tip3", false);
        game.tip4Button = Button("Tip4", game.buttonBox, gm, "Tip4", false);
        Button("SetBl", game.buttonBox, gm, "SetBl");
        game.tip1 = Label("Tip1", ui, "Look straight ahead and keep still", false).gameObject;
        game.tip2 = Label("Tip2", ui, "Turn your head slowly", false).gameObject;
        game.tip3 = Label("Tip3Text", ui, "Keep the headset level", false).gameObject;
        game.tip4 = Label("Tip4Text", ui, "Calibration is done", false).gameObject;
        game.tip5 = Label("Tip5", ui, "Tap Calibration to begin", false).gameObject;
        game.tip6 = Label("Tip6", ui, "", false).gameObject;
        game.headTip = Label("HeadTip", ui, "Connect a 4.0 headset first", false).gameObject;

        // Reward prefabs whose MoreGame button sends to this scene's GameManager.
        game.rewardAtt = Reward("RewardAtt", gm);
        game.rewardMed = Reward("RewardMed", gm);

        // EEG is a root object of its own. The headset panel's clickEEG button is aimed at it, so
        // it is made before both builders run.
        var eeg = Make("EEG");
        BuildHeadsetLink(eeg);
        BuildEEG(eeg);
        BuildAppInfo(ui, gm);
        BuildDecorations();
    }

    static GameObject Reward(string name, GameObject gm)
    {
        var reward = Make(name);
        Label("Text", reward, "Well done! Three targets cleared.");
        Button("MoreGame", reward, gm, "MoreGame");
        return Host.Prefab(reward);
    }

    static void BuildHeadsetLink(GameObject eeg)
    {
        // The name must be exactly ThinkGearManager, because the headset activity finds the object
        // by that name to deliver readings. ThinkGearController goes on first because
        // ThinkGearManager's Awake looks it up on the same object.
        var manager = Make("ThinkGearManager");
        manager.AddComponent<ThinkGearController>();
        manager.AddComponent<ThinkGearManager>();
        var anchor = Make("Anchor Top", Make("ThinkGearCamera", manager));
        // SetGao is handed the UIAnchor on its own object.
        anchor.AddComponent<SetGao>().ua = anchor.AddComponent<UIAnchor>();
        var signal = Make("ThinkGear Signal 1", Make("ThinkGear Panel", anchor));
        signal.AddComponent<UISprite>();
        Button("clickEEG", signal, eeg, "clickEEG");
    }

    static void BuildEEG(GameObject go)
    {
        var eeg = go.AddComponent<EEGCurveManager>();
        eeg.moveSpeed = 0.05f;
        eeg.lineMaterial = Material("line");
        eeg.detection = Make("Detection", go);
        Button("CheckingClickScreen", eeg.detection, go, "CheckingClickScreen");
        eeg.jm1 = Make("jm1", eeg.detection, false);
        eeg.jm2 = Make("jm2", eeg.detection, false);
        eeg.jm2.AddComponent<Animation>();
        eeg.jm3 = Make("jm3", eeg.detection, false);
        eeg.jm4 = Make("jm4", eeg.detection, false);
        eeg.jm_5_1 = Make("jm_5_1", eeg.jm4);
        Mesh(eeg.jm_5_1, "attention scroll");
        eeg.AllSprite = Make("AllSprite", eeg.detection);
        var bars = new UISprite[8];
        // Eight bars, empty at start (fill 0), which Print shows as fill 0.000.
        for (int i = 0; i < 8; i++) bars[i] = Sprite("Bar" + (i + 1), eeg.AllSprite, Blue, 0f);
        eeg.sprite1 = bars[0]; eeg.sprite2 = bars[1]; eeg.sprite3 = bars[2]; eeg.sprite4 = bars[3];
        eeg.sprite5 = bars[4]; eeg.sprite6 = bars[5]; eeg.sprite7 = bars[6]; eeg.sprite8 = bars[7];
        eeg.failSprite = Make("FailSprite", eeg.detection, false);
        eeg.successSprite = Make("SuccessSprite", eeg.detection, false);
        eeg.sgValue = Label("SignalValue", eeg.detection, "");
        // eeg.brainM is the brain mesh's material itself, starting with a half-transparent white
        // tint. medBrain is the same object as attBrain, so both modes drive one brain.
        eeg.brainM = Mesh(eeg.attBrain = Make("Brain", eeg.jm4), "brain").sharedMaterial;
        eeg.brainM.SetColor("_TintColor", new Color(1f, 1f, 1f, 0.5f));
        eeg.medBrain = eeg.attBrain;
        eeg.CameraTGA = Make("CameraTGA", eeg.detection);
        eeg.ca = eeg.CameraTGA.AddComponent<Camera>();
        // The zero line's two ends are at x -1.5 and 1.5, both at y -0.4.
        eeg.zeroLineX1 = Make("ZeroLineX1", eeg.detection).At(-1.5f, -0.4f);
        eeg.zeroLineX2 = Make("ZeroLineX2", eeg.detection).At(1.5f, -0.4f);
    }

    static void BuildAppInfo(GameObject ui, GameObject gm)
    {
        var info = Make("AppInfo", ui).AddComponent<AppInfoManager>();
        var go = info.gameObject;
        Button("ClickPrivacyPolicy", go, go, "ClickPrivacyPolicy");
        Button("ClickUserService", go, go, "ClickUserService");
        Button("ShowSdkVersion", go, go, "ShowSdkVersion").AddComponent<UILabel>().text = "v1.1";
        // The CN and EN panels of each kind share one back function, which is sent to
        // AppInfoManager.
        info.privacyPolicyPanel_CN = Panel("PrivacyPolicy_CN", go, go, "隐私政策", "ClickPrivacyPolicyBack");
        info.privacyPolicyPanel_EN = Panel("PrivacyPolicy_EN", go, go, "Privacy Policy", "ClickPrivacyPolicyBack");
        info.userServiceAgreementPanel_CN = Panel("UserAgreement_CN", go, go, "用户协议", "ClickUserServiceBack");
        info.userServiceAgreementPanel_EN = Panel("UserAgreement_EN", go, go, "User Agreement", "ClickUserServiceBack");
        info.sdkVersionTipPanle = Make("SdkVersionTip", go, false);
        info.label_sdkVersion = Label("Version", info.sdkVersionTipPanle, "");
        // This back button sends Meun to GameManager rather than to AppInfoManager.
        info.tutorialPanelBackBtn = Button("Back", go, gm, "Meun");
    }

    /// <summary>A hidden panel of text with a back button that sends its function to the target.</summary>
    static GameObject Panel(string name, GameObject parent, GameObject target, string text, string back)
    {
        var panel = Make(name, parent, false);
        Label("Text", panel, text);
        Button(back, panel, target, back);
        return panel;
    }

    static void BuildDecorations()
    {
        var decorations = Make("Decorations");
        // Turning has X and Y locked and turns at speed 20; Spinning rotates about up at speed 45.
        var turning = Make("Turning", decorations).AddComponent<ConstantRot>();
        turning.lockX = turning.lockY = true;
        turning.rotateSpeed = 20f;
        var spinning = Make("Spinning", decorations).AddComponent<ConstantRot>();
        spinning.rType = ConstantRot.rotType.rotate;
        spinning.rForce = ConstantRot.rotateForce.up;
        spinning.rotateSpeed = 45f;
        var fading = Make("Fading", decorations);
        // The glow colour starts fully transparent, with alpha 0.
        Mesh(fading, "glow").sharedMaterial.SetColor("_Color", new Color(1f, 1f, 1f, 0f));
        var alpha = fading.AddComponent<SetAlpha>();
        alpha.time = 1f;
        alpha.timeCount = 50;
        alpha.delayTime = 1f;
        alpha.delayTime1 = 2f;
    }

    static void BuildWheel()
    {
        var wheel = Make("Wheel");
        // The wheel turns only through the Rigidbody stub's physics step. Print shows spin once
        // angularVelocity is non-zero, and shows the motion vector material's _MotionAmount as
        // motion amount.
        wheel.AddComponent<Rigidbody>();
        var controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 30f;
        controller.motionVectorRenderer = Mesh(Make("MotionVectors"), "motion vectors");
    }
}
