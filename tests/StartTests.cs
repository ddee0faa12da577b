/*
 * Runs the app's startup and tutorial flow end to end through the Play base class. Each test
 * launches, sometimes under a given system culture, then runs a script of tap and wait steps. It
 * checks the visible panels, localization state, spawned voice objects, panel positions, progress
 * colours and saved preferences. The agreement test depends on state surviving from its first
 * launch into its second. Voice, PanelY and Section read the values the assertions compare.
 */
using UnityEngine;
using Xunit;

public class StartTests : Play
{
    /// <summary>
    /// Unity appends "(Clone)" to instantiated objects, so this finds the spawned voice for a step;
    /// if no clone exists, GetComponent is called on null and throws instead of returning null.
    /// </summary>
    static AudioSource Voice(string step) { return Find(step + "(Clone)").GetComponent<AudioSource>(); }

    /// <summary>
    /// Uses localPosition, so the height is relative to the parent; the tutorial tests expect -250
    /// when the panel is hidden and 0 when it has slid in.
    /// </summary>
    static float PanelY(int panel) { return Find("ButtonPanel" + panel).transform.localPosition.y; }

    /// <summary>
    /// zh and zh-CN both map to Chinese, zh-TW maps to TC, and en-GB maps to English; the fr-FR row
    /// expects Japanese with help language 2 but still the English tips.
    /// </summary>
    [Theory]
    [InlineData("zh", "Chinese", 0, "Tips_CN")]
    [InlineData("zh-CN", "Chinese", 0, "Tips_CN")]
    [InlineData("zh-TW", "TC", 0, "Tips_CN")]
    [InlineData("en-GB", "English", 1, "Tips_EN")]
    [InlineData("fr-FR", "Japanese", 2, "Tips_EN")]
    public void FirstStartShowsTheAgreementInTheSystemLanguage(string culture, string language, int helpLanguage, string tips)
    {
        Launch(culture);
        Assert.Equal(language, Localization.language);
        Assert.Equal(helpLanguage, GameHelp.Language);
        Assert.True(Shown(tips));
        // The bracketed tag is NGUI colour markup, and it must still be present in the tips label
        // text.
        Assert.Contains("[50BCDC]", Text(tips));
        // Until a choice is made, the audio tip stays hidden and the active scene remains build
        // index 0 even after a 10 second wait.
        Assert.False(Shown("OpenAudioTip"));
        Do("wait 10");
        Assert.Equal(0, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void AgreeingIsRememberedSoALaterStartSkipsTheAgreement()
    {
        Launch();
        Do("tap ClickAgreeAgreement");
        Assert.True(Shown("OpenAudioTip"));
        Assert.False(Shown("AgreementPanel_EN"));
        // These waits bracket when GameManager appears: it is still absent 4.5 s after agreeing
        // and present by 5.1 s.
        Do("wait 4.5");
        Assert.Null(Find("GameManager"));
        Do("wait 0.6");
        Assert.NotNull(Find("GameManager"));

        // Relaunches with no culture argument; the agreement panel is skipped, the audio tip shows
        // at once, and the first voice plays after 5 s.
        Launch();
        Assert.False(Shown("AgreementPanel_EN"));
        Assert.True(Shown("OpenAudioTip"));
        Do("wait 5");
        Assert.True(Voice("00").isPlaying);
    }

    [Fact]
    public void DisagreeingShowsTheTipThenQuits()
    {
        Launch();
        Do("tap ClickNotAgreeAgreement");
        Assert.False(Shown("Agreement_EN"));
        Assert.True(Shown("AgreementTip_EN"));
        // The first refusal only swaps in the tip panel; quitting needs the second tap, and
        // ifFirstInstallation is left at 0.
        Assert.False(Host.quit);
        Do("tap ClickNotAgreeAgreementAgain");
        Assert.True(Host.quit);
        Assert.Equal(0, PlayerPrefs.GetInt("ifFirstInstallation"));
    }

    /// <summary>
    /// The button and panel names put their language suffixes in different places, so each row
    /// spells out all four names.
    /// </summary>
    [Theory]
    [InlineData("en-US", "ClickUserServiceBtn_EN", "UserServicePanel_EN", "ClickUserServicePanelBack_En", "Agreement_EN")]
    [InlineData("en-US", "ClickPrivacyPolicyBtn_EN", "PrivacyPolicyPanel_EN", "ClickPrivacyPolicyPanelBack_EN", "Agreement_EN")]
    [InlineData("zh-CN", "ClickUserService_CNBtn", "UserServicePanel_CN", "UserService_CNPanelBack", "Agreement_CN")]
    [InlineData("zh-CN", "ClickPrivacyPolicy_CNBtn", "PrivacyPolicyPanel_CN", "PrivacyPolicyPanel_CNBack", "Agreement_CN")]
    public void AgreementPanelsOpenAndGoBack(string culture, string open, string panel, string back, string agreement)
    {
        Launch(culture);
        Do("tap " + open);
        Assert.True(Shown(panel));
        Assert.False(Shown(agreement));
        Do("tap " + back);
        Assert.False(Shown(panel));
        Assert.True(Shown(agreement));
    }

    [Fact]
    public void TutorialStepsPlayTheirVoiceAndSlideTheButtonsIn()
    {
        LaunchMain();
        Assert.Equal("Process1/00", Voice("00").clip.name);
        Assert.Equal("Go to the games", Text("24"));
        Assert.Equal("Start the tutorial", Text("06"));
        // Panel 2 starts at -250, is at 0 after a tap and 0.6 s with ClickScreen hidden, and drops
        // back to -250 after 5 s with ClickScreen shown again.
        Assert.Equal(-250, PanelY(2));
        Do("tap ClickScreen", "wait 0.6");
        Assert.Equal(0, PanelY(2));
        Assert.False(Shown("ClickScreen"));
        Do("wait 5");
        Assert.Equal(-250, PanelY(2));
        Assert.True(Shown("ClickScreen"));

        // Tapping step 06 removes the previous step's 00 clone.
        Do("tap ClickScreen", "wait 1", "tap 06");
        Assert.Null(Find("00(Clone)"));
        Assert.True(Voice("06").isPlaying);
        Assert.Equal("Short course", Text("07_"));
        // The 06 voice ends within 3.1 s, and the panel is back up 0.5 s later.
        Do("wait 3.1");
        Assert.False(Voice("06").isPlaying);
        Do("wait 0.5");
        Assert.Equal(0, PanelY(2));
        Do("wait 0.6", "tap 07_", "wait 3.7", "tap 08_");
        Assert.True(Voice("08_").isPlaying);
        Assert.Equal("14_", Find("ButtonPanel1").transform.GetChild(0).name);
    }

    /// <summary>
    /// Sections are identified by their child order under Progress.
    /// </summary>
    static Color Section(int i) { return Find("Progress").transform.GetChild(i).GetComponent<UISprite>().color; }

    /// <summary>
    /// The colour used for the highlighted progress section and the selected language button;
    /// Color.gray marks an unselected button.
    /// </summary>
    static readonly Color Blue = new Color(0.23529412f, 0.66666667f, 1f);

    [Theory]
    [InlineData("en-US", "07_", "Process1/06", true)]
    [InlineData("zh-CN", "01", "Process/06", false)]
    public void EachLanguageWalksItsOwnStepTable(string culture, string second, string voice, bool sectionTwo)
    {
        LaunchMain(culture);
        Do("tap ClickScreen", "wait 0.6", "tap 06");
        Assert.Equal(voice, Voice("06").clip.name);
        Assert.Equal("07", Find("ButtonPanel2").transform.GetChild(0).name);
        Assert.Equal(second, Find("ButtonPanel2").transform.GetChild(1).name);
        Assert.Equal(sectionTwo, Section(1) == Blue);
    }

    [Fact]
    public void TheBasicsFillTheProgressBarAndStepHundredKeepsTheStep()
    {
        LaunchMain("zh-CN");
        Do("tap ClickScreen", "wait 0.6", "tap 06", "wait 3.7", "tap 01");
        Assert.True(Shown("Progress"));
        Assert.Equal(Blue, Section(0));
        // Tapping 100 stops voice 04 but keeps 100 as the second button, so the next tap on 05
        // advances to section 1.
        Do("wait 3.7", "tap 02", "wait 3.7", "tap 03", "wait 3.7", "tap 04", "wait 3.7", "tap 100");
        Assert.False(Voice("04").isPlaying);
        Assert.Equal("100", Find("ButtonPanel2").transform.GetChild(1).name);
        Do("tap 05");
        Assert.True(Voice("05").isPlaying);
        Assert.Equal(Blue, Section(1));
        // The marker must sit exactly on the second section's local position.
        Assert.Equal(Find("Progress").transform.GetChild(1).localPosition, Find("Marker").transform.localPosition);
        Assert.Equal("07_", Find("ButtonPanel2").transform.GetChild(0).name);
    }

    [Fact]
    public void LastStepsSetTheAnchorOpenTheGamesAndMeunReturns()
    {
        TutorialEnd();
        // After the tutorial ends, the top anchor must use the Camera object's camera.
        Assert.Same(Find("Camera").GetComponent<Camera>(), Find("Anchor Top").GetComponent<UIAnchor>().uiCamera);
        Do("tap 23");
        Assert.True(Shown("Mode"));
        // attAudio1 is still 0 when Mode opens; Meun hides Mode and Progress, replays voice 00 and
        // resets the first button to 24.
        Assert.Equal(0, GameHelp.attAudio1);
        Do("tap AttMode", "tap Meun");
        Assert.False(Shown("Mode"));
        Assert.False(Shown("Progress"));
        Assert.True(Voice("00").isPlaying);
        Assert.Equal("24", Find("ButtonPanel2").transform.GetChild(0).name);
    }

    [Fact]
    public void ButtonsCannotBeTappedWhileTheirCollidersAreOff()
    {
        LaunchMain();
        // A tap on 06 0.5 s after ClickScreen spawns nothing, but 0.1 s later it works; 07 is
        // still untappable 3.1 s after that.
        Do("tap ClickScreen", "wait 0.5", "tap 06");
        Assert.Null(Find("06(Clone)"));
        Do("wait 0.1", "tap 06");
        Assert.NotNull(Find("06(Clone)"));
        Do("wait 3.1", "tap 07");
        Assert.Null(Find("07(Clone)"));
    }

    [Theory]
    [InlineData("SetLanguageZ", "Chinese", 0, "进入游戏", "Process/00")]
    [InlineData("SetLanguageJapanese", "Japanese", 2, "ゲームへ", "Process2/00")]
    public void LanguageButtonsReloadTheTutorial(string button, string language, int helpLanguage, string label, string voice)
    {
        LaunchMain();
        // A 0.02 s wait after the language button is enough for the label, the voice clip and the
        // help language to switch.
        Do("tap ClickScreen", "wait 0.6", "tap " + button, "wait 0.02");
        Assert.Equal(language, Localization.language);
        Assert.Equal(helpLanguage, GameHelp.Language);
        Assert.Equal(label, Text("24"));
        Assert.Equal(voice, Voice("00").clip.name);
        Assert.Equal(Blue, Find(button).GetComponent<UISprite>().color);
        Assert.Equal(Color.gray, Find("SetLanguageE").GetComponent<UISprite>().color);
    }
}
