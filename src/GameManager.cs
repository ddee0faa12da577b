/*
 * Runs a headset-driven tutorial and a target game. InstantiateProcess is the hub of the tutorial.
 * The name of the clicked UI button picks the next narrated prefab under a language folder in
 * Resources. SetButton then renames the step buttons, so button names act as the links of the step
 * graph. WaitAudio, ClickScreen and ClickScreenOver slide the button panels in and out on timers
 * set with Invoke. Update keeps a rolling window of raw signal samples for blink detection and
 * eases a bar texture offset toward the current attention or meditation value. The Run coroutine
 * reads that offset back, raises or sinks a target against a per-target difficulty, and explodes
 * it on a blink or after it has been held up for a few seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Instance of the narrated step prefab now on screen. It is replaced on each step and
    /// destroyed by GameStart, Meun, Calibration, Tip3 and Tip4. InstantiateProcess checks its name
    /// prefix "071" and ClickScreen checks "00"; instances keep the prefab name followed by
    /// "(Clone)".
    /// </summary>
    public GameObject process;

    /// <summary>
    /// SetBG1 shows both backgrounds and SetBG2 shows only BG2. AttMode and MedMode hide both while
    /// the game runs.
    /// </summary>
    public GameObject BG1;
    public GameObject BG2;

    /// <summary>
    /// Current game target, spawned by Run from "target/att/" or "target/med/" plus targetCount. It
    /// is destroyed after each explosion and whenever a section or mode changes.
    /// </summary>
    public GameObject target;
    /// <summary>
    /// Game scene instance from "target/cj". While it is non-null, Update drives the energy bar
    /// material inside it and ClickScreen/ClickScreenOver leave the button panels where they are.
    /// </summary>
    public GameObject scene;

    public GameObject energyBar;
    public GameObject energyBarZ;

    /// <summary>
    /// 1 selects the attention branch and 2 the meditation branch, as set by AttMode and MedMode.
    /// It is copied into GameHelp.EnergyType, which Update and Run actually read.
    /// </summary>
    int EnergyType = 1;
    /// <summary>
    /// Loop condition of Run. GameStart sets it true and Meun sets it false.
    /// </summary>
    public bool isRun;

    /// <summary>
    /// Difficulty tables indexed by the first digit of the target's name in setDifficulty. With
    /// targets "0" to "2", each table needs at least three entries.
    /// </summary>
    public int[] attDifficulty;
    public int[] medDifficulty;
    /// <summary>
    /// Threshold EnergyBarVaule must exceed for the target to rise. It is reloaded whenever a new
    /// target is spawned.
    /// </summary>
    public int difficulty;
    /// <summary>
    /// True means Run must spawn a target and load its difficulty on its next pass. Run clears it
    /// right after, and every explosion sets it again.
    /// </summary>
    public bool isBoom;
    /// <summary>
    /// Bar value in the headset's scale, rebuilt each Run pass as uv.y * -200. For example, an
    /// offset of -0.3 gives 60.
    /// </summary>
    public float EnergyBarVaule;
    /// <summary>
    /// Whole seconds the target has spent at the top, counted by Run. The target explodes once this
    /// exceeds 3. It is reset only on explosions, so seconds spent at the top add up across
    /// separate rises of the same target.
    /// </summary>
    public int timer;

    /// <summary>
    /// Index of the next target prefab. After the third explosion it exceeds 2, a reward is shown
    /// and it returns to 0.
    /// </summary>
    public int targetCount;

    /// <summary>
    /// Slide-in panels for the three button layouts; ClickScreen picks buttonPanel[type - 1].
    /// </summary>
    public GameObject[] buttonPanel;
    /// <summary>
    /// Layout 1 uses buttons[0], layout 2 uses buttons[1] and [2], and layout 3 uses buttons[3] to
    /// [5]. SetButton writes the next step id into each button's name.
    /// </summary>
    public GameObject[] buttons;
    /// <summary>
    /// Voice clips grouped nine per language at index 9 * GameHelp.Language + k. k 0 to 4 are
    /// played by the attention branch of Run and k 5 to 8 by the meditation branch. For example,
    /// Language 1 with k 2 gives index 11.
    /// </summary>
    public AudioClip[] ac;
    /// <summary>
    /// Prefab copied into the scene by SetBl.
    /// </summary>
    public GameObject blink;

    public GameObject progressUI;
    /// <summary>
    /// The first four entries are section indicators, tinted progressColorB for the current section
    /// and progressColorH otherwise. progress[4] is a marker moved onto the current indicator.
    /// Collider loops stop at Length - 1, so the marker's collider is never toggled.
    /// </summary>
    public GameObject[] progress;
    /// <summary>
    /// The B color marks the selected item and the H color the others, both here and in
    /// SetLanguageColor.
    /// </summary>
    public Color progressColorB;
    public Color progressColorH;

    /// <summary>
    /// Tints applied to the bar material in Update: attBar for attention, MedBar for meditation.
    /// </summary>
    public Color attBar;
    public Color MedBar;

    /// <summary>
    /// Shown while a step is idle and hidden by ClickScreen, GameStart and Tip-free game states;
    /// ClickScreenOver and Meun show it again.
    /// </summary>
    public GameObject setButton;

    int att;
    int med;

    /// <summary>
    /// Bar texture offset read back from the material each frame. Run derives EnergyBarVaule from
    /// its y.
    /// </summary>
    public Vector2 uv;
    public Material uvM;
    /// <summary>
    /// Offset actually written to the material, stepped by offset each frame toward -curValue.
    /// </summary>
    Vector2 uvOffset = Vector2.zero;
    /// <summary>
    /// Button layout (1, 2 or 3) for the step being set up. It is assigned before SetButton and
    /// read again by ClickScreen and ClickScreenOver. It starts at 2 for the opening step.
    /// </summary>
    public int type=2;
    /// <summary>
    /// Per-frame step of the bar offset. Because it is negative, adding it moves the offset down
    /// and subtracting it moves it up.
    /// </summary>
    float offset = -0.005f;
    /// <summary>
    /// Found by path in Start. It is hidden for the full-screen "22"/"23" buttons and shown again
    /// otherwise.
    /// </summary>
    public GameObject single;

    public GameObject bottomBt;
    /// <summary>
    /// Camera broadcast to "SetAnchor" listeners when step "21" is chosen.
    /// </summary>
    public Camera ca;

    /// <summary>
    /// Resources folder of the current language ("Process", "Process1" or "Process2"), set by
    /// SetLanguageColor.
    /// </summary>
    public string languageType;

    /// <summary>
    /// Reward instance created after the third explosion. It is destroyed by GameStart, AttMode,
    /// MedMode, MoreGame and Meun.
    /// </summary>
    public GameObject reward;
    public GameObject rewardAtt;
    public GameObject rewardMed;

    /// <summary>
    /// Rolling window of absolute raw samples kept by Update. blinkSum always equals their sum, so
    /// the mean is blinkSum / blinks.Count.
    /// </summary>
    public List<int> blinks = new List<int>();
    public int blinkSum;
    /// <summary>
    /// A raw sample must reach this multiple of the window mean to count as a blink. Start sets it
    /// to 1.7.
    /// </summary>
    public float factorOfBlink;

    /// <summary>
    /// Headset value divided by 200, used as the target bar offset. For example, 60 gives 0.3, so
    /// the offset heads for -0.3.
    /// </summary>
    float curValue;

    /// <summary>
    /// Moved to y 150 to hide it and back to y 0 by ClickScreen on the opening step.
    /// </summary>
    public GameObject LanguageButtons;

    /// <summary>
    /// GameStart sets this true. While it is true, a "23" button does not restart the game.
    /// </summary>
    bool isTutorial;

    /// <summary>
    /// Mode chooser shown by GameStart and hidden once a mode or Meun is chosen.
    /// </summary>
    public GameObject mode;

    public GameObject head;

    public GameObject buttonBox;
    public GameObject modemeun;

    public GameObject clickE;

    public GameObject mode_headCalibration;

    /// <summary>
    /// Animator whose "blink" bool ShowBlink pulses for one second per detected blink.
    /// </summary>
    public Animator Blink;

    /// <summary>
    /// Calibration hint panels. HeadMode, Calibration, Tip3 and Tip4 step through them; GameStart
    /// and Meun hide them.
    /// </summary>
    public GameObject tip1, tip2, tip3, tip4, tip5, tip6;

    public GameObject headTip;
    
    public GameObject tip3Button, tip4Button;

    public GameObject calibrationButton;

    public bool isbl = false;
    

    /// <summary>
    /// Language sprites tinted by SetLanguageColor; zhong, en and jp are used as they stand.
    /// </summary>
    public UISprite zhong;
    public UISprite en;
    public UISprite jp;

    /// <summary>
    /// Sets up the opening step. It finds the signal object, picks the language folder and
    /// highlight, sets the blink factor and isBoom, shows BG2, loads step "00" and names the two
    /// opening buttons.
    /// </summary>
    void Start()
    {
        
         // Needs a "ThinkGearManager" object with this exact child path in the scene, or the
         // chained lookups fail before anything else runs.
         single = GameObject.Find("ThinkGearManager").transform.Find("ThinkGearCamera/Anchor Top/ThinkGear Panel/ThinkGear Signal 1").gameObject;

        SetLanguageColor();

        factorOfBlink = 1.7f;

        isBoom = true;
        SetBG2();
        // SetLanguageColor must run first so languageType holds the folder name. For language 1
        // this loads "Process1/00".
        process =Instantiate(Resources.Load(languageType + "/00")) as GameObject;
        // type is still its initial 2 here, so buttons[1] and buttons[2] become "24" and "06",
        // labelled from keys "button001" and "button002".
        SetButton("24", "06", string.Empty, "00");
    }

    /// <summary>
    /// Maps GameHelp.Language 0, 1 and 2 to a Resources folder and highlights the matching sprite.
    /// Any other value leaves languageType and the tints unchanged.
    /// </summary>
    void SetLanguageColor()
    {
        Debug.Log("SetLanguageColor        1111111111111");

        if (GameHelp.Language==0)
        {
            languageType = "Process";
            zhong.color = progressColorB;
            en.color = progressColorH;
            jp.color = progressColorH;
        }
        else if(GameHelp.Language==1)
        {
            languageType = "Process1";
            en.color = progressColorB;
            zhong.color = progressColorH;
            jp.color = progressColorH;
        }
        else if (GameHelp.Language == 2)
        {
            languageType = "Process2";
            en.color = progressColorH;
            zhong.color = progressColorH;
            jp.color = progressColorB;
        }
        
    }
    

    /// <summary>
    /// Prepares the buttons of layout type for the next step. It writes the step ids into the
    /// button names, which InstantiateProcess later reads from UIButton.current. Labels come from
    /// Localization key "button" + count, followed by a position digit for the multi-button
    /// layouts. For example, count "05" with type 2 gives "button051" and "button052".
    /// </summary>
    void SetButton(string one, string two, string three, string count)
    {

        switch (type)
        {
            case 1:
                buttons[0].name = one;
                // Buttons "22" and "23" become an invisible full-screen target. The label is
                // blanked, the sprite hidden and the collider widened to 23000 x 26000 so a tap
                // anywhere counts. Every other id restores the 290 x 55 button.
                if (one!="23"&&one!="22")
                {
                    single.SetActive(true);
                    buttons[0].transform.Find("Sprite").gameObject.SetActive(true);
                    buttons[0].GetComponent<UILabel>().text = Localization.Get("button" + count);
                    buttons[0].GetComponent<BoxCollider>().size = new Vector3(290, 55, 0);
                }
                else
                {
                     single.SetActive(false);
                    buttons[0].GetComponent<UILabel>().text = string.Empty;
                    buttons[0].transform.Find("Sprite").gameObject.SetActive(false);
                    buttons[0].GetComponent<BoxCollider>().size = new Vector3(23000, 26000, 0);
                }
                break;
            case 2:
                buttons[1].name = one;
                buttons[2].name = two;
                buttons[1].GetComponent<UILabel>().text = Localization.Get("button" + count + "1");
                buttons[2].GetComponent<UILabel>().text = Localization.Get("button" + count + "2");
                break;
            case 3:
                buttons[3].name = one;
                buttons[4].name = two;
                buttons[5].name = three;
                buttons[3].GetComponent<UILabel>().text = Localization.Get("button" + count + "1");
                buttons[4].GetComponent<UILabel>().text = Localization.Get("button" + count + "2");
                buttons[5].GetComponent<UILabel>().text = Localization.Get("button" + count + "3");
                break;
        }
        // Colliders are disabled while a step loads and come back 2 seconds later. The next
        // InstantiateProcess cancels this through CancelInvoke if it comes first.
        Invoke("SetButtonsCollider", 2);
    }
    /// <summary>
    /// Shows both backgrounds.
    /// </summary>
    void SetBG1()
    {
        BG1.SetActive(true);
        BG2.SetActive(true);
    }
    /// <summary>
    /// Shows only BG2.
    /// </summary>
    void SetBG2()
    {
        BG1.SetActive(false);
        BG2.SetActive(true);
    }
    /// <summary>
    /// Re-enables every step button and every progress indicator except the marker. It runs through
    /// Invoke from SetButton and ClickScreen.
    /// </summary>
    void SetButtonsCollider()
    {
        for (int i = 0; i < buttons.Length; i++) {
            buttons[i].GetComponent<BoxCollider>().enabled = true;
        }
        for (int i = 0; i < progress.Length - 1; i++)
        {
            progress[i].GetComponent<BoxCollider>().enabled = true;
        }
    }
    /// <summary>
    /// Click handler for step buttons. The clicked button's name chooses what happens. "100" only
    /// stops the narration. A name starting "23" or "24" starts the game. Any other name loads the
    /// prefab of that name and sets up the buttons that lead on from it.
    /// </summary>
    public void InstantiateProcess()
    {
        // Drops pending SetButtonsCollider, ClickScreenOver and HideHeadTip calls left by the
        // previous step.
        CancelInvoke();
        
        setButton.SetActive(true);
        // Stops the current narration unless the prefab name begins with "071", the clip Tip3
        // loads.
        if (process != null&&process.name.Substring(0,3)!="071")
        {
            process.GetComponent<AudioSource>().Stop();
        }
        
        // "100" keeps the current prefab. Its branch below is empty, so the click only stops the
        // narration and clears pending invokes.
        if (UIButton.current.name != "100")
            Destroy(process);
        string first = null;
        string second = null;
        string third = null;

        if (UIButton.current.name == "100")
        {
        }
        else
        {
            // "23" starts the game with every voice flag reset to 0, so each game voice line plays
            // once. Outside the tutorial nothing happens. The return skips loading a step prefab.
            if (UIButton.current.name.Substring(0, 2) == "23")
            {

                if (!isTutorial)
                {   //最后一句话只播放一次
                    GameHelp.attAudio1 = 0;
                    GameHelp.attAudio2 = 0;
                    GameHelp.attAudio3 = 0;
                    GameHelp.attAudio4 = 0;
                    GameHelp.attAudio5 = 0;
                    GameHelp.medAudio1 = 0;
                    GameHelp.medAudio2 = 0;
                    GameHelp.medAudio3 = 0;
                    GameHelp.medAudio4 = 0;
                    GameStart();
                 }

                 return;
            }
            else if (UIButton.current.name.Substring(0, 2) == "24")
            {
                GameHelp.attAudio1 = 1;
                GameHelp.attAudio2 = 1;
                GameHelp.attAudio3 = 1;
                GameHelp.attAudio4 = 1;
                GameHelp.attAudio5 = 1;
                GameHelp.medAudio1 = 1;
                GameHelp.medAudio2 = 1;
                GameHelp.medAudio3 = 1;
                GameHelp.medAudio4 = 1;
                GameStart();
                return;
            }
            // Hides all panels and blocks clicks until SetButton's delayed SetButtonsCollider
            // re-enables them.
            for (int i = 0; i < buttonPanel.Length; i++)
            {
                buttonPanel[i].transform.localPosition = new Vector3(0, -250, 0);
            }

            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].GetComponent<BoxCollider>().enabled = false;
            }


           

            // Loads the prefab named after the button from the language folder, for example
            // "Process1/07_". The prefab needs an AudioSource with a clip for WaitAudio.
            process = Instantiate(Resources.Load(languageType + "/" + UIButton.current.name)) as GameObject;

            // Started by string so ClickScreen can stop it by the same name.
            StartCoroutine("WaitAudio");



            // Chinese and "TC" follow one step graph and every other language follows a second
            // one. The check uses Localization.language, while the prefab folder comes from
            // GameHelp.Language.
            if (Localization.language == "Chinese" || Localization.language == "TC")
            {
                switch (UIButton.current.name)
                {
                    // Opening step: "24" skips to the game with no voice lines and "06" goes on
                    // into the tutorial.
                    case "00":
                        SetBG2();
                        SetButtonColor(0);
                        first = "24";
                        second = "06";
                        third = string.Empty;
                        type = 2;
                        break;
                    // Start of section 0. It marks progress[0], hides the language buttons,
                    // silences game voice, stops Run and clears any game objects.
                    case "01":
                        SetBG1();
                        isTutorial = false;
                        SetButtonColor(0);
                        // Slides the language buttons out of view; ClickScreen brings them back
                        // only on step "00".
                        TweenPosition.Begin(LanguageButtons, 0.5f, new Vector3(0, 150, 0));
                        if (gameObject.GetComponent<AudioSource>().isPlaying)
                        {
                            gameObject.GetComponent<AudioSource>().Stop();
                        }
                        // Run is always started by name in AttMode and MedMode, so stopping it by
                        // name here matches.
                        StopCoroutine("Run");
                        progressUI.SetActive(true);
                        progress[0].GetComponent<UISprite>().color = progressColorB;
                        progress[1].GetComponent<UISprite>().color = progressColorH;
                        progress[2].GetComponent<UISprite>().color = progressColorH;
                        progress[3].GetComponent<UISprite>().color = progressColorH;
                        // Moves the marker onto the section 0 indicator.
                        progress[4].transform.localPosition = progress[0].transform.localPosition;
                        Destroy(scene);
                        Destroy(target);
                        first = "02";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "02":
                        SetBG1();
                        first = "03";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    // Layout 1 reads only the first id, so the null second and third ids are never
                    // used.
                    case "03":
                        SetBG1();
                        first = "04";
                        type = 1;
                        break;
                    case "04":
                        SetBG1();
                        first = "05";
                        // The second button is "100", which stops the narration and leaves this
                        // step on screen.
                        second = "100";
                        third = string.Empty;
                        type = 2;
                        break;
                    // Start of section 1, with the same cleanup as "01". It offers "07_" to take
                    // the short path (07_ → 08_ → 14_ → 16_ → 17) or "01" to return to section 0.
                    case "05":
                        SetBG1();
                        isTutorial = false;
                        SetButtonColor(0);
                        if (gameObject.GetComponent<AudioSource>().isPlaying)
                        {
                            gameObject.GetComponent<AudioSource>().Stop();
                        }
                        StopCoroutine("Run");
                        progress[0].GetComponent<UISprite>().color = progressColorH;
                        progress[1].GetComponent<UISprite>().color = progressColorB;
                        progress[2].GetComponent<UISprite>().color = progressColorH;
                        progress[3].GetComponent<UISprite>().color = progressColorH;
                        progress[4].transform.localPosition = progress[1].transform.localPosition;
                        Destroy(scene);
                        Destroy(target);
                        first = "07_";
                        second = "01";
                        third = string.Empty;
                        type = 2;
                        break;
                    // "06" from the opening step joins the long path 07 → 08 → 09 → 10 → 11 → 16 →
                    // 17.
                    case "06":
                        SetBG2();
                        SetButtonColor(0);
                        first = "07";
                        second = "01";
                        third = string.Empty;
                        type = 2;
                        break;
                    case "07":
                        // tip1 stays visible through step "07" and is hidden again at "08".
                        tip1.SetActive(true);
                        SetBG2();
                        first = "08";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "07_":
                        first = "08_";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "08":
                        tip1.SetActive(false);
                        SetBG2();
                        first = "09";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "08_":
                        first = "14_";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "09":
                        SetBG2();
                        first = "10";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "10":
                        SetBG2();
                        first = "11";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "11":
                        SetBG2();
                        first = "16";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "12":
                        SetBG1();
                        first = "13";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "13":
                        SetBG1();
                        first = "14";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "14":
                        SetBG1();
                        first = "15";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "14_":
                        SetBG1();
                        first = "16_";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "15":
                        SetBG1();
                        first = "16";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    // Calling SetBG1 and then SetBG2 leaves only BG2 visible.
                    case "16":
                        SetBG1();
                        SetBG2();
                        SetButtonColor(1);
                        first = "17";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "16_":
                        SetBG1();
                        SetButtonColor(1);
                        first = "17";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    // Start of section 2, with the same cleanup as "01". The marker moves to
                    // progress[2]. Section 3 is marked by GameStart.
                    case "17":
                        SetBG2();
                        isTutorial = false;
                        SetButtonColor(1);
                        if (gameObject.GetComponent<AudioSource>().isPlaying)
                        {
                            gameObject.GetComponent<AudioSource>().Stop();
                        }
                        StopCoroutine("Run");
                        progress[0].GetComponent<UISprite>().color = progressColorH;
                        progress[1].GetComponent<UISprite>().color = progressColorH;
                        progress[2].GetComponent<UISprite>().color = progressColorB;
                        progress[3].GetComponent<UISprite>().color = progressColorH;
                        progress[4].transform.localPosition = progress[2].transform.localPosition;
                        Destroy(scene);
                        Destroy(target);
                        first = "18";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "18":
                        SetBG2();
                        first = "19";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "19":
                        SetBG2();
                        first = "20";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    // Offers "21" to go on or "16" to repeat the previous step.
                    case "20":
                        SetBG2();
                        first = "21";
                        second = "16";
                        third = string.Empty;
                        type = 2;
                        break;
                    case "21":
                        SetBG2();
                        // Hands the UI camera to every "SetAnchor" listener before the last steps.
                        Messenger.Broadcast<Camera>("SetAnchor", ca);
                        first = "22";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    // Leads to "23", the full-screen button that starts the game with all voice
                    // lines.
                    case "22":
                        SetBG2();
                        first = "23";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;

                }
            }
            else
            {
                switch (UIButton.current.name)
                {
                    // In this graph the opening step offers "01" instead of "06", so the tutorial
                    // starts at section 0.
                    case "00":
                        SetBG2();
                        SetButtonColor(0);
                        first = "24";
                        second = "01";
                        third = string.Empty;
                        type = 2;

                        break;
                    case "01":
                        SetBG1();
                        isTutorial = false;
                        SetButtonColor(0);
                        TweenPosition.Begin(LanguageButtons, 0.5f, new Vector3(0, 150, 0));
                        if (gameObject.GetComponent<AudioSource>().isPlaying)
                        {
                            gameObject.GetComponent<AudioSource>().Stop();
                        }
                        StopCoroutine("Run");
                        progressUI.SetActive(true);
                        progress[0].GetComponent<UISprite>().color = progressColorB;
                        progress[1].GetComponent<UISprite>().color = progressColorH;
                        progress[2].GetComponent<UISprite>().color = progressColorH;
                        progress[3].GetComponent<UISprite>().color = progressColorH;
                        progress[4].transform.localPosition = progress[0].transform.localPosition;
                        Destroy(scene);
                        Destroy(target);
                        first = "02";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    // Unlike the Chinese graph, these steps leave the backgrounds unchanged.
                    case "02":
                        first = "03";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "03":
                        first = "04";
                        type = 1;
                        break;
                    case "04":
                        first = "05";
                        second = "100";
                        third = string.Empty;
                        type = 2;
                        break;
                    // Offers "06", the start of section 1 in this graph, or "01" to go back to
                    // section 0.
                    case "05":
                        first = "06";
                        second = "01";
                        third = string.Empty;
                        type = 2;
                        break;
                    // Start of section 1 in this graph. It marks progress[1] and lets the user
                    // pick the long path "07" or the short path "07_".
                    case "06":
                        isTutorial = false;
                        SetButtonColor(0);
                        if (gameObject.GetComponent<AudioSource>().isPlaying)
                        {
                            gameObject.GetComponent<AudioSource>().Stop();
                        }
                        StopCoroutine("Run");
                        progress[0].GetComponent<UISprite>().color = progressColorH;
                        progress[1].GetComponent<UISprite>().color = progressColorB;
                        progress[2].GetComponent<UISprite>().color = progressColorH;
                        progress[3].GetComponent<UISprite>().color = progressColorH;
                        progress[4].transform.localPosition = progress[1].transform.localPosition;
                        Destroy(scene);
                        Destroy(target);
                        first = "07";
                        second = "07_";
                        third = string.Empty;
                        type = 2;
                        break;
                    case "07":
                        tip1.SetActive(true);
                        first = "08";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "07_":
                        first = "08_";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "08":
                        tip1.SetActive(false);
                        first = "09";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "08_":
                        first = "14_";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "09":
                        first = "10";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "10":
                        first = "11";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "11":
                        first = "16";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "12":
                        first = "13";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "13":
                        first = "14";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "14":
                        first = "15";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "14_":
                        first = "16_";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "15":
                        first = "16";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "16":
                        SetButtonColor(1);
                        first = "17";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "16_":
                        SetButtonColor(1);
                        first = "17";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    // Start of section 2 in this graph, with the same cleanup as "17" above.
                    case "17":
                        isTutorial = false;
                        SetButtonColor(1);
                        if (gameObject.GetComponent<AudioSource>().isPlaying)
                        {
                            gameObject.GetComponent<AudioSource>().Stop();
                        }
                        StopCoroutine("Run");
                        progress[0].GetComponent<UISprite>().color = progressColorH;
                        progress[1].GetComponent<UISprite>().color = progressColorH;
                        progress[2].GetComponent<UISprite>().color = progressColorB;
                        progress[3].GetComponent<UISprite>().color = progressColorH;
                        progress[4].transform.localPosition = progress[2].transform.localPosition;
                        Destroy(scene);
                        Destroy(target);
                        first = "18";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "18":
                        first = "19";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "19":
                        first = "20";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "20":
                        first = "21";
                        second = "16";
                        third = string.Empty;
                        type = 2;
                        break;
                    case "21":
                        Messenger.Broadcast<Camera>("SetAnchor", ca);
                        first = "22";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                    case "22":
                        first = "23";
                        second = string.Empty;
                        third = string.Empty;
                        type = 1;
                        break;
                }

            }
            // Logs the chosen step and layout.
            print(UIButton.current.name + "     " + type);
            // The label key uses only the first two characters of the name, so "07_" and "07"
            // share labels. For example, "14_" becomes count "14".
            SetButton(first, second, third, UIButton.current.name.Substring(0, 2));
        }
           
    }
    /// <summary>
    /// Brings up the buttons automatically once the step's narration has finished playing.
    /// </summary>
    IEnumerator WaitAudio()
    {
        
         // Needs the step prefab's AudioSource to have a clip.
         yield return new WaitForSeconds(process.GetComponent<AudioSource>().clip.length);
        ClickScreen();

    }
    /// <summary>
    /// Shows the button panel for the current layout. It raises the progress bar, brings back the
    /// language buttons on the opening step, and slides the panel for type into view, for example
    /// type 2 → buttonPanel[1]. Clicks are re-enabled after 0.6 seconds, and everything hides again
    /// after 5 seconds through ClickScreenOver.
    /// </summary>
    public void ClickScreen()
    {
        // Stops the pending automatic call when the screen is tapped before the narration ends.
        StopCoroutine("WaitAudio");
        setButton.SetActive(false);
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].GetComponent<BoxCollider>().enabled = false;
        }
        for (int i = 0; i < progress.Length - 1; i++)
        {
            progress[i].GetComponent<BoxCollider>().enabled = false;
        }
        TweenPosition.Begin(progressUI, 0.5f, new Vector3(74.6f, -78, 0));
        // The "00" prefix matches only the opening step's instance name.
        if (process != null && process.name.Substring(0, 2) == "00")
        {
            TweenPosition.Begin(LanguageButtons, 0.5f, new Vector3(0, 0, 0));
        }
        
        // During the game no step panel is slid in.
        if(scene==null)
        {
            switch (type)
            {
                case 1:
                    TweenPosition.Begin(buttonPanel[0], 0.5f, Vector3.zero);
                    break;
                case 2:
                    TweenPosition.Begin(buttonPanel[1], 0.5f, Vector3.zero);
                    break;
                case 3:
                    TweenPosition.Begin(buttonPanel[2], 0.5f, Vector3.zero);
                    break;
            }
        }
        else
        {
        }
        
        Invoke("ClickScreenOver", 5);
        Invoke("SetButtonsCollider", 0.6f);

    }
    /// <summary>
    /// Undoes ClickScreen: it shows setButton again, lowers the progress bar to y -250 and hides
    /// the current layout's panel.
    /// </summary>
    public void ClickScreenOver()
    {
        setButton.SetActive(true);
        TweenPosition.Begin(progressUI, 0.5f, new Vector3(74.6f, -250, 0));
        if (scene == null)
        {
            switch (type)
            {
                case 1:
                    TweenPosition.Begin(buttonPanel[0], 0.5f, new Vector3(0, -250, 0));
                    break;
                case 2:
                    TweenPosition.Begin(buttonPanel[1], 0.5f, new Vector3(0, -250, 0));
                    break;
                case 3:
                    TweenPosition.Begin(buttonPanel[2], 0.5f, new Vector3(0, -250, 0));
                    break;
            }
        }
        else
        {
        }
    }
    /// <summary>
    /// Clears tutorial, calibration and previous game objects. It marks section 3 in the progress
    /// bar, blocks the step buttons, resets isBoom, targetCount and isRun for a fresh Run, and
    /// shows the mode chooser. Run itself starts later from AttMode or MedMode.
    /// </summary>
    public void GameStart()
    {

        Destroy(process);
        tip3Button.SetActive(false);
        tip4Button.SetActive(false);
        tip2.SetActive(false);
        tip3.SetActive(false);
        tip4.SetActive(false);
        tip5.SetActive(false);
        tip1.SetActive(false);
        
        if (reward != null)
        {
            Destroy(reward);
        }
        if (scene != null)
        {
            Destroy(scene);
        }
        if (target != null)
        {
            Destroy(target);
        }
        
        head.SetActive(false);
        calibrationButton.SetActive(false);
        StopCoroutine("CheckConnect");

        buttonBox.SetActive(false);
        SetBG2();
        modemeun.SetActive(false);
        // CancelInvoke removes every pending Invoke on this component, not only HideHeadTip, so
        // the tip is hidden here directly.
        if (IsInvoking("HideHeadTip"))
        {
            CancelInvoke();
            headTip.SetActive(false);
        }


        setButton.SetActive(false);
        isTutorial = true;
        StopCoroutine("Run");
        TweenPosition.Begin(LanguageButtons, 0.5f, new Vector3(0, 150, 0));
        // Restores the normal button size in case SetButton widened it for "22" or "23".
        buttons[0].GetComponent<BoxCollider>().size = new Vector3(290, 55, 0);
        single.SetActive(true);

        progress[0].GetComponent<UISprite>().color = progressColorH;
        progress[1].GetComponent<UISprite>().color = progressColorH;
        progress[2].GetComponent<UISprite>().color = progressColorH;
        progress[3].GetComponent<UISprite>().color = progressColorB;
        progress[4].transform.localPosition = progress[3].transform.localPosition;
        for (int i = 0; i < buttonPanel.Length; i++)
        {
            buttonPanel[i].transform.localPosition = new Vector3(0, -250, 0);
        }

        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].GetComponent<BoxCollider>().enabled = false;
        }
        // Makes Run spawn a target on its first pass.
        isBoom = true;

        targetCount = 0;

        // Carries the last chosen mode into the shared GameHelp state.
        GameHelp.EnergyType = EnergyType;
        isRun = true;

        // The Japanese build hides the head calibration choice.
        if (Localization.language == "Japanese")
        {
            mode_headCalibration.SetActive(false);
        }
        else
        {
            mode_headCalibration.SetActive(true);
        }
        mode.SetActive(true);
        if (gameObject.GetComponent<AudioSource>().isPlaying)
        {
            gameObject.GetComponent<AudioSource>().Stop();
        }
        
        
    }
    /// <summary>
    /// Samples the raw signal every frame for blink detection. While a game scene exists, it also
    /// eases the bar texture toward the current attention or meditation value.
    /// </summary>
    void Update()
    {
        // A sample is recorded only when GetWave_quality returns 0 and the raw value is below
        // 1000. Once the window holds more than 300 entries, the oldest is removed first, so it
        // never holds more than 301. blinkSum is adjusted in step with every add and remove.
        if (ThinkGearManager.instance.GetWave_quality() == 0 && ThinkGearManager.instance.GetRaw() < 1000)
        {
            var raw = Mathf.Abs(ThinkGearManager.instance.GetRaw());
            if(blinks.Count > 300)
            {
                blinkSum -= blinks[0];
                blinks.RemoveAt(0);
            }
            blinks.Add(raw);
            blinkSum += raw;
        }
        // The bar material is looked up again every frame because scene can be replaced by Run.
        if (scene!=null)
        {
            uvM = scene.transform.Find("ynt/bar").GetComponent<MeshRenderer>().material;
            uv = uvM.GetTextureOffset("_MainTex");

            // Attention and meditation use different tints and different headset readings, but the
            // same bar.
            if (GameHelp.EnergyType == 1)
            {
                uvM.SetColor("_TintColor", attBar);
                curValue = ThinkGearManager.instance.GetAttention() / 200f;
            }
            else
            {
                uvM.SetColor("_TintColor", MedBar);
                curValue = ThinkGearManager.instance.GetMeditation() / 200f;
            }

            // The offset moves by 0.005 per frame toward -curValue and is clamped so it never
            // overshoots. For example, from -0.2 toward a curValue of 0.3 it takes 20 frames to
            // reach -0.3.
            if (uv.y > -curValue)
            {
                uvOffset.y += offset;
                if (uvOffset.y <= -curValue)
                {
                    uvOffset.y = -curValue;
                }
            }
            else if (uv.y < -curValue)
            {
                uvOffset.y -= offset;
                if (uvOffset.y >= -curValue)
                {
                    uvOffset.y = -curValue;
                }
            }
            // Writing the offset back lets the next frame's read, and Run's EnergyBarVaule, follow
            // the bar.
            uvM.SetTextureOffset("_MainTex", uvOffset);
        }
    }
    /// <summary>
    /// Spawns a copy of the blink prefab.
    /// </summary>
    public void SetBl()
    {
        Instantiate(blink);
    }
    /// <summary>
    /// Game loop with one pass per frame while isRun holds. When isBoom is set, it spawns the scene
    /// and target, plays the intro voice and loads the difficulty. While EnergyBarVaule exceeds the
    /// difficulty, the target rises. At the top, the target explodes on a blink (attention only) or
    /// after more than 3 seconds held there. Otherwise it sinks. The third explosion shows a reward
    /// and ends the loop.
    /// </summary>
    IEnumerator Run()
	{
        Destroy(target);
        while (isRun)
        {
             
            // Converts the bar offset back to the headset scale. For example, -0.3 gives 60 to
            // compare with difficulty.
            EnergyBarVaule = uv.y * -200;
            if (GameHelp.EnergyType == 1)
            {
                if (isBoom)
                {
                    if (scene == null)
                    {
                        scene = Instantiate(Resources.Load("target/cj")) as GameObject;
                    }
                    if (target == null)
                    {
                        // The target path ends in targetCount, for example "target/att/1".
                        // setDifficulty reads that digit back from the instance name.
                        target = Instantiate(Resources.Load("target/att/" + targetCount)) as GameObject;

                        // The two intro clips (k 0 and 1) play only while attAudio1 is 0.
                        // Otherwise a fixed 7-second pause runs before play begins.
                        if (GameHelp.attAudio1 == 0)
                        {
                            gameObject.GetComponent<AudioSource>().clip = ac[9 * GameHelp.Language + 0];
                            gameObject.GetComponent<AudioSource>().Play();
                            yield return new WaitForSeconds(ac[9 * GameHelp.Language + 0].length);
                            GameHelp.attAudio1 = 1;
                            gameObject.GetComponent<AudioSource>().clip = ac[9 * GameHelp.Language + 1];
                            gameObject.GetComponent<AudioSource>().Play();
                            yield return new WaitForSeconds(ac[9 * GameHelp.Language + 1].length);
                        }
                        else
                        {
                            yield return new WaitForSeconds(7);
                        }
                    }
                    setDifficulty();
                }
                isBoom = false;

                if (EnergyBarVaule > difficulty)
                {

                    // Runs every frame while above the threshold, playing the rise animation and
                    // the target's own sound.
                    target.transform.Find("ym").GetComponent<Animation>().Play();
                    if (!target.GetComponent<AudioSource>().isPlaying)
                    {
                        target.GetComponent<AudioSource>().Play();
                    }

                    // Rises at 0.1 units per second until local y reaches 0.08, the top.
                    if (target.transform.localPosition.y < 0.08f)
                    {
                        target.transform.Translate(Vector3.up * 0.1f * Time.deltaTime);
                    }
                    else
                    {
                        // At the top it announces "ShowDian" and, the first time, plays clip k 2.
                        Messenger.Broadcast("ShowDian");
                        if (GameHelp.attAudio3 == 0)
                        {
                            gameObject.GetComponent<AudioSource>().clip = ac[9 * GameHelp.Language + 2];
                            gameObject.GetComponent<AudioSource>().Play();
                            yield return new WaitForSeconds(ac[9 * GameHelp.Language + 2].length);
                            GameHelp.attAudio3 = 1;

                        }
                        TweenPosition.Begin(LanguageButtons, 0.5f, new Vector3(0, 150, 0));

                        if (target.GetComponent<Animation>() != null)
                        {
                            target.GetComponent<Animation>().Play();
                        }
                            // A blink is a raw sample at least factorOfBlink times the window
                            // mean. For example, blinkSum 1000 over 20 samples gives a mean of 50,
                            // so a raw value of 85 or more counts.
                            var raw = Mathf.Abs(ThinkGearManager.instance.GetRaw());
                            if(blinks.Count > 0 && raw >= blinkSum / blinks.Count * factorOfBlink)
                            {

                                Messenger.Broadcast("HideDian");
                                if (target.GetComponent<AudioSource>() != null)
                                {
                                    target.GetComponent<AudioSource>().Stop();
                                }
                                targetCount++;
                                timer = 0;
                                // Setting isBoom here makes the next pass spawn the next target.
                                isBoom = true;

                                Messenger.Broadcast("StartExplosion");
                                // The 5-second wait lets the explosion play before the target is
                                // removed.
                                yield return new WaitForSeconds(5);
                                Destroy(target);

                                // The third explosion (targetCount 3) creates the attention
                                // reward, plays clip k 4 once, resets the count and leaves the
                                // loop, which ends Run.
                                if (targetCount > 2)
                                {
                                    reward = Instantiate(rewardAtt);
                                    if (GameHelp.attAudio5 == 0)
                                    {
                                        gameObject.GetComponent<AudioSource>().clip = ac[9 * GameHelp.Language + 4];
                                        gameObject.GetComponent<AudioSource>().Play();
                                        yield return new WaitForSeconds(ac[9 * GameHelp.Language + 4].length);
                                        GameHelp.attAudio5 = 1;
                                    }
                                    targetCount = 0;
                                    break;
                                }
                                else
                                {
                                    // Earlier explosions play clip k 3 the first time only.
                                    if (GameHelp.attAudio4 == 0)
                                    {
                                        gameObject.GetComponent<AudioSource>().clip = ac[9 * GameHelp.Language + 3];
                                        gameObject.GetComponent<AudioSource>().Play();
                                        yield return new WaitForSeconds(ac[9 * GameHelp.Language + 3].length);
                                        GameHelp.attAudio4 = 1;
                                    }
                                }
                            }

                        // Each pass at the top costs one second. When timer passes 3, the target
                        // explodes even without a blink, with the same steps as the blink path.
                        yield return new WaitForSeconds(1);
                        timer++;
                        // Skipped when the blink path has already destroyed the target on this
                        // pass.
                        if (timer > 3 && target != null)
                        {

                            Messenger.Broadcast("HideDian");
                            if (target.GetComponent<AudioSource>() != null)
                            {
                                target.GetComponent<AudioSource>().Stop();
                            }
                            targetCount++;
                            timer = 0;
                            isBoom = true;

                            Messenger.Broadcast("StartExplosion");
                            yield return new WaitForSeconds(5);
                            Destroy(target);

                            if (targetCount > 2)
                            {
                                reward = Instantiate(rewardAtt);
                                if (GameHelp.attAudio5 == 0)
                                {
                                    gameObject.GetComponent<AudioSource>().clip = ac[9 * GameHelp.Language + 4];
                                    gameObject.GetComponent<AudioSource>().Play();
                                    yield return new WaitForSeconds(ac[9 * GameHelp.Language + 4].length);
                                    GameHelp.attAudio5 = 1;
                                }
                                targetCount = 0;
                                break;
                            }
                            else
                            {
                                if (GameHelp.attAudio4 == 0)
                                {
                
                                    gameObject.GetComponent<AudioSource>().clip = ac[9 * GameHelp.Language + 3];
                                    gameObject.GetComponent<AudioSource>().Play();
                                    yield return new WaitForSeconds(ac[9 * GameHelp.Language + 3].length);

                                GameHelp.attAudio4 = 1;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Below the threshold the target sinks at 1 unit per second until local y is
                    // -0.4, then its rise animation stops.
                    Messenger.Broadcast("HideDian");
                    if (target != null)
                    {
                        if (target.GetComponent<AudioSource>() != null)
                        {
                            target.GetComponent<AudioSource>().Stop();
                        }
                        if (target.transform.localPosition.y > -0.4f)
                        {
                            target.transform.Translate(Vector3.up * 1 * -Time.deltaTime);
                        }
                        else
                        {
                            target.transform.Find("ym").GetComponent<Animation>().Stop();
                        }
                    }
                }
            }
            else
            {
                // The meditation branch mirrors the attention branch without blink detection or
                // the "ShowDian"/"HideDian" broadcasts. Intro clip k 5 plays once, otherwise 7
                // seconds pass.
                if (isBoom)
                {

                    if (scene == null)
                    {
                        scene = Instantiate(Resources.Load("target/cj")) as GameObject;
                    }
                    if (target == null)
                    {
                        target = Instantiate(Resources.Load("target/med/" + targetCount)) as GameObject;
                        if (GameHelp.medAudio1 == 0)
                        {
                            gameObject.GetComponent<AudioSource>().clip = ac[9 * GameHelp.Language + 5];
                            gameObject.GetComponent<AudioSource>().Play();
                            yield return new WaitForSeconds(ac[9 * GameHelp.Language + 5].length);
                            GameHelp.medAudio1 = 1;
                        }
                        else
                        {
                            yield return new WaitForSeconds(7);
                        }
                    }
                    setDifficulty();
                }
                isBoom = false;

                if (EnergyBarVaule > difficulty)
                {
                    if (target != null)
                    {
                        target.transform.Find("ym").GetComponent<Animation>().Play();
                        if (!target.GetComponent<AudioSource>().isPlaying)
                        {
                            target.GetComponent<AudioSource>().Play();
                        }
                        if (target.transform.localPosition.y < 0.08f)
                        {
                            target.transform.Translate(Vector3.up * 0.1f * Time.deltaTime);
                        }
                        else
                        {

                            // At the top, clip k 6 plays the first time. After that each pass
                            // waits one second and counts toward the more-than-3-seconds
                            // explosion.
                            if (GameHelp.medAudio2 == 0)
                            {
                                gameObject.GetComponent<AudioSource>().clip = ac[9 * GameHelp.Language + 6];
                                gameObject.GetComponent<AudioSource>().Play();
                                yield return new WaitForSeconds(ac[9 * GameHelp.Language + 6].length);
                                GameHelp.medAudio2 = 1;
                            }
                          
                            yield return new WaitForSeconds(1);
                            timer++;
                            if (timer > 3)
                            {

                                if (target.GetComponent<AudioSource>() != null)
                                {
                                    target.GetComponent<AudioSource>().Stop();
                                }
                                targetCount++;
                                timer = 0;
                                isBoom = true;
                                if (target.GetComponent<AudioSource>().isPlaying)
                                {
                                    target.GetComponent<AudioSource>().Stop();
                                }
                                Messenger.Broadcast("StartExplosion");
                                yield return new WaitForSeconds(5);
                                Destroy(target);

                                // The third explosion creates the meditation reward, plays clip k
                                // 8 once and ends Run. Earlier ones play clip k 7 once.
                                if (targetCount > 2)
                                {
                                    reward = Instantiate(rewardMed);
                                    if (GameHelp.medAudio4 == 0)
                                    {
                                        gameObject.GetComponent<AudioSource>().clip = ac[9 * GameHelp.Language + 8];
                                        gameObject.GetComponent<AudioSource>().Play();
                                        yield return new WaitForSeconds(ac[9 * GameHelp.Language + 8].length);
                                        GameHelp.medAudio4 = 1;
                                    }
                                    targetCount = 0;
                                    break;
                                }
                                else
                                {
                                    
                                    if (GameHelp.medAudio3 == 0)
                                    {
                                        gameObject.GetComponent<AudioSource>().clip = ac[9 * GameHelp.Language + 7];
                                        gameObject.GetComponent<AudioSource>().Play();
                                        yield return new WaitForSeconds(ac[9 * GameHelp.Language + 7].length);
                                        GameHelp.medAudio3 = 1;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (target != null)
                {
                    if (target.GetComponent<AudioSource>() != null)
                    {
                        target.GetComponent<AudioSource>().Stop();
                    }
                    // The first meditation target sinks at 0.1 units per second and later ones at
                    // 1 unit per second, down to -0.4.
                    if (target.transform.localPosition.y > -0.4f)
                    {
                        if (targetCount == 0)
                        {
                            target.transform.Translate(Vector3.up * 0.1f * -Time.deltaTime);
                        }
                        else
                        {
                            target.transform.Translate(Vector3.up * 1 * -Time.deltaTime);
                        }
                    }
                    else
                    {
                        target.transform.Find("ym").GetComponent<Animation>().Stop();
                    }
                }

            }

            // Yielding one frame per pass makes the Translate speeds per second through
            // Time.deltaTime.
            yield return null;
        }
        yield return null;
    }

    public void SetButtonColor(int type)
    {
    }
    /// <summary>
    /// Takes the first character of the target's instance name as an index, for example "2(Clone)"
    /// → 2. It picks that entry from the table for the current mode and broadcasts the result as
    /// "SetScale". It needs a spawned target.
    /// </summary>
    public void setDifficulty()
    {
        if (GameHelp.EnergyType == 1)
        {
            difficulty = attDifficulty[int.Parse(target.name.Substring(0, 1))];
        }
        else
        {
            difficulty = medDifficulty[int.Parse(target.name.Substring(0, 1))];
        }
        Messenger.Broadcast("SetScale", difficulty);
    }

    public void SwitchingMode()
    {
    
    }
    /// <summary>
    /// Starts the attention game. It stops any running Run and clears the backgrounds, voice and
    /// reward. It resets the intro flag so the intro plays again, then restarts Run. Run relies on
    /// isBoom being true, which GameStart sets, to spawn the first target.
    /// </summary>
    public void AttMode()
    {
       modemeun.SetActive(true);

        StopCoroutine("Run");
        
        BG1.SetActive(false);
        BG2.SetActive(false);
        if (gameObject.GetComponent<AudioSource>().isPlaying)
        {
            gameObject.GetComponent<AudioSource>().Stop();
        }
        // DestroyImmediate makes target null at once, so the restarted Run sees it as missing and
        // spawns a new one.
        DestroyImmediate(target);
        Destroy(reward);
        GameHelp.attAudio1 = 0;
        EnergyType = 1;
        GameHelp.EnergyType = EnergyType;
        mode.SetActive(false);
        StartCoroutine("Run");
    }

    /// <summary>
    /// Same as AttMode for meditation. It resets medAudio1 and sets EnergyType 2.
    /// </summary>
    public void MedMode()
    {
        modemeun.SetActive(true);

        StopCoroutine("Run");
       
        BG1.SetActive(false);
        BG2.SetActive(false);
        if (gameObject.GetComponent<AudioSource>().isPlaying)
        {
            gameObject.GetComponent<AudioSource>().Stop();
        }
        DestroyImmediate(target);
        Destroy(reward);
        GameHelp.medAudio1 = 0;
        EnergyType = 2;
        GameHelp.EnergyType = EnergyType;
        mode.SetActive(false);
        StartCoroutine("Run");
    }

    /// <summary>
    /// Opens the head calibration screen. It restarts ShowBlink so only one copy runs, stops any
    /// connection polling, and shows the calibration button enabled in its active tint.
    /// </summary>
    public void HeadMode()
    {
        

        tip5.SetActive(true);

        modemeun.SetActive(true);

        mode.SetActive(false);

        head.SetActive(true);

        buttonBox.SetActive(true);

        StopCoroutine("ShowBlink");
        StartCoroutine("ShowBlink");

        StopCoroutine("CheckConnect");

        calibrationButton.GetComponent<BoxCollider>().enabled = true;

        calibrationButton.transform.Find("Sprite").GetComponent<UISprite>().color = new Color(0.23529412f, 0.66666667f, 1f, 1f);

        calibrationButton.SetActive(true);
    }
    /// <summary>
    /// With a connected headset, the hardware version string picks the first calibration clip and
    /// tip. A value above 200 gives "070" with tip3; otherwise "072" with tip1. An empty version
    /// string leaves the screen as it is. Without a connection, it shows headTip for 3 seconds,
    /// greys out the button and polls with CheckConnect until the headset connects.
    /// </summary>
    public void Calibration()
    {
         
        if (process != null)
            Destroy(process);

        if (ThinkGearManager.instance.bAndroidHeadsetConnected4_0)
        {
            tip5.SetActive(false);

            calibrationButton.SetActive(false);

            var hardwareversion4_0Str = ThinkGearManager.instance.GetHardwareversion4_0();

            Debug.Log("hardwareversion4_0Str = " + hardwareversion4_0Str);

            if (!string.IsNullOrEmpty(ThinkGearManager.instance.GetHardwareversion4_0()))
            {
                tip3Button.SetActive(true);
                if (int.Parse(ThinkGearManager.instance.GetHardwareversion4_0()) > 200)
                {
                    process = Instantiate(Resources.Load("070")) as GameObject;
                    tip3.SetActive(true);
                }
                else
                {
                    process = Instantiate(Resources.Load("072")) as GameObject;
                    tip1.SetActive(true);
                }

                // Hides the back control while the calibration tips are showing; Tip4 restores it.
                modemeun.transform.Find("backmode").gameObject.SetActive(false);
            }
        }
        else
        {


            // CancelInvoke clears every pending invoke so the 3-second tip timer restarts from
            // this click.
            if (IsInvoking("HideHeadTip"))
            {
                CancelInvoke();
            }
            
            headTip.SetActive(true);
            Invoke("HideHeadTip", 3);

            calibrationButton.GetComponent<BoxCollider>().enabled = false;

            calibrationButton.transform.Find("Sprite").GetComponent<UISprite>().color = Color.gray;

            StartCoroutine("CheckConnect");



        }
    }

    void HideHeadTip()
    {
        headTip.SetActive(false);
    }

    /// <summary>
    /// Polls the connection flag once per frame. Once the headset connects, it re-enables the
    /// calibration button with its active tint and ends.
    /// </summary>
    IEnumerator CheckConnect() {
        while (true)
        {
            
            if(ThinkGearManager.instance.bAndroidHeadsetConnected4_0)
            {
                calibrationButton.GetComponent<BoxCollider>().enabled = true;

                calibrationButton.transform.Find("Sprite").GetComponent<UISprite>().color = new Color(0.23529412f, 0.66666667f, 1f, 1f);
                
                break;
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Second calibration step. From tip3 (version above 200) it moves to tip2 with clip "071".
    /// From tip1 it moves to tip4 with "070". Either way only tip4Button is left to finish.
    /// </summary>
    public void Tip3()
    {
        
        Destroy(process);
        if (tip3.activeSelf)
        {
            tip3.SetActive(false);
            tip2.SetActive(true);
            process = Instantiate(Resources.Load("071")) as GameObject;
        }
        else
        {
            tip4.SetActive(true);
            tip1.SetActive(false);
            process = Instantiate(Resources.Load("070")) as GameObject;
        }
        tip3Button.SetActive(false);
        tip4Button.SetActive(true);
    }

    /// <summary>
    /// Closes the calibration tips and returns to the calibration entry state with the button
    /// enabled. It also turns on clickE in the Head component and shows the back control again.
    /// </summary>
    public void Tip4()
    {

        Debug.Log("Tip4 Tip4 Tip4");

        Destroy(process);

        tip3.SetActive(false);
        tip2.SetActive(false);
        tip1.SetActive(false);
        tip4.SetActive(false);
        tip4Button.SetActive(false);
        tip5.SetActive(true);

        calibrationButton.SetActive(true);

        calibrationButton.GetComponent<BoxCollider>().enabled = true;

        calibrationButton.transform.Find("Sprite").GetComponent<UISprite>().color = new Color(0.23529412f, 0.66666667f, 1f, 1f);

        head.GetComponent<Head>().clickE.SetActive(true);

        modemeun.transform.Find("backmode").gameObject.SetActive(true);

    }

    /// <summary>
    /// Once per second, checks the latest raw sample against factorOfBlink times the window mean
    /// and holds the Animator "blink" bool true for that second when it matches. blinkSum is
    /// non-zero only after samples have been added, so the division never has a zero count.
    /// </summary>
    IEnumerator ShowBlink()
    {
        while (true)
        {
            var raw = Mathf.Abs(ThinkGearManager.instance.GetRaw());
            if (blinkSum!=0 && raw >= blinkSum / blinks.Count * factorOfBlink )
            {
                Blink.SetBool("blink", true);
            }

            yield return new WaitForSeconds(1);
            Blink.SetBool("blink", false);
        }
    }

    /// <summary>
    /// Stops the voice, removes the reward, shows setButton and opens an external page with
    /// Application.OpenURL.
    /// </summary>
    public void MoreGame()
    {
        
        if (gameObject.GetComponent<AudioSource>().isPlaying)
        {
            gameObject.GetComponent<AudioSource>().Stop();
        }
        Destroy(reward);
        setButton.SetActive(true);
         Application.OpenURL("http://www.vendor.example/app/download?typeid=0");
    }

    /// <summary>
    /// Returns to the opening step. It hides every mode, calibration and tip object, stops
    /// CheckConnect and Run, clears isRun and the game objects, then reloads step "00" with layout
    /// 2. Both language branches set up the same "24"/"06" buttons that Start uses.
    /// </summary>
    public void Meun()
    {
        mode.SetActive(false);

        Destroy(process);

        tip3Button.SetActive(false);
        tip4Button.SetActive(false);
        tip2.SetActive(false);
        tip3.SetActive(false);
        tip4.SetActive(false);
        tip5.SetActive(false);
        tip6.SetActive(false);
        tip1.SetActive(false);
        setButton.SetActive(true);

        modemeun.SetActive(false);

        buttonBox.SetActive(false);

        calibrationButton.SetActive(false);

        StopCoroutine("CheckConnect");

        head.SetActive(false);

        isTutorial = false;
        if (gameObject.GetComponent<AudioSource>().isPlaying)
        {
            gameObject.GetComponent<AudioSource>().Stop();
        }
        SetButtonColor(0);
        Destroy(reward);
        progressUI.SetActive(false);
        setButton.SetActive(true);
        Destroy(scene);
        Destroy(target);
        StopCoroutine("Run");
        isRun = false;
        SetBG2();
        process = Instantiate(Resources.Load(languageType + "/00")) as GameObject;
        type = 2;
        if (Localization.language == "Chinese")
        {
            SetButton("24", "06", string.Empty, "00");
        }
        else
        {
            SetButton("24", "06", string.Empty, "00");
        }
    }

    /// <summary>
    /// Each language setter stores the index and the Localization language, then reloads build
    /// scene 1. Start then runs again and picks the new folder and highlight.
    /// </summary>
    public void SetLanguageZ()
    {
        GameHelp.Language = 0;
        Localization.language = "Chinese";
        SceneManager.LoadScene(1);
    }
    public void SetLanguageE()
    {
        GameHelp.Language=1;
        Localization.language = "English";
        SceneManager.LoadScene(1);
    }

    public void SetLanguageJapanese(){
		
		GameHelp.Language=2;
		
		// The Japanese setting also makes GameStart hide the head calibration choice.
		Localization.language = "Japanese";
		
		SceneManager.LoadScene(1);
	}




}
