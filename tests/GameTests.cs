/*
 * Drives scene 1 with scripted taps, waits and headset messages through the Play helpers, then
 * checks the game's state: the attention and meditation games from the first target to the reward,
 * the voice lines after the tutorial, the store link, calibration and the head view. Most tests
 * start from Connected, in the mode menu with a 4.0 headset reporting a good signal. Waits add up,
 * so each assertion sits at a known number of seconds after the mode tap, often just either side
 * of a threshold the test name states.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GameTests : Play
{
    static GameManager Game { get { return Find("GameManager").GetComponent<GameManager>(); } }

    /// <summary>
    /// Spawned targets carry Unity's "(Clone)" suffix; asserts compare this local y across waits.
    /// </summary>
    static float Height(string target) { return Find(target + "(Clone)").transform.localPosition.y; }

    /// <summary>Scene 1 with a 4.0 headset of good signal, in the mode menu.</summary>
    static void Connected(string culture = "en-US")
    {
        LaunchMain(culture);
        // Raw 100 stays well under the 1500 that other tests use as a blink, so no blink fires
        // while a game starts.
        Do("tap ClickScreen", "wait 0.6", "tap 24", "headset receiveConnectState connected4.0",
           "headset receivePoorSignal 0", "headset receiveRawdata 100");
    }

    [Fact]
    public void AttentionRaisesThreeTargetsToTheReward()
    {
        Connected();
        // At 1 s the GameManager's clip is att1; at 4.1 s the difficulty of 60 is set and shown.
        Do("tap AttMode", "headset receiveAttention 90", "wait 1");
        Assert.Equal("att1", Find("GameManager").GetComponent<AudioSource>().clip.name);
        Do("wait 3.1");
        Assert.Equal(60, Game.difficulty);
        Assert.True(Shown("60"));
        Assert.Equal(-0.45f, Find("bar").GetComponent<Renderer>().sharedMaterial.GetTextureOffset("_MainTex").y, 3);
        Assert.Equal(90f, Game.EnergyBarVaule, 1);
        float low = Height("0");
        Do("wait 1");
        Assert.True(Height("0") > low);
        Do("wait 55");
        Assert.NotNull(Find("RewardAtt(Clone)"));
        Assert.Null(Find("2(Clone)"));
        Assert.Equal(0, Game.targetCount);
        Assert.Equal(1, GameHelp.attAudio5);
    }

    [Fact]
    public void TargetsSinkWhileTheBarIsBelowTheDifficulty()
    {
        Connected();
        // Attention falls to 20, under the difficulty of 60, at 5.5 s; by 7.5 s target 0 has sunk
        // to about -0.4, and its ym animation and its sound have stopped.
        Do("tap AttMode", "headset receiveAttention 90", "wait 5.5", "headset receiveAttention 20", "wait 2");
        Assert.Equal(-0.4f, Height("0"), 1);
        Assert.False(Find("ym").GetComponent<Animation>().isPlaying);
        Assert.False(Find("0(Clone)").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void ABlinkAtTheTopExplodesTheTargetAtOnce()
    {
        Connected();
        // A raw 160 at the top explodes nothing, a 1500 does within a second, and five seconds
        // later the target object is gone.
        Do("tap AttMode", "headset receiveAttention 90", "wait 5.9", "headset receiveRawdata 160", "wait 1");
        Assert.Equal(0, Game.targetCount);
        Do("headset receiveRawdata 1500", "wait 1");
        Assert.Equal(1, Game.targetCount);
        Do("headset receiveRawdata 100", "wait 5");
        Assert.Null(Find("0(Clone)"));
    }

    [Fact]
    public void FourSecondsAtTheTopExplodeTheTarget()
    {
        Connected();
        // Without a blink, 9.6 s is short of the four seconds at the top and 10.1 s is past them,
        // which puts the arrival at the top between 5.6 s and 6.1 s.
        Do("tap AttMode", "headset receiveAttention 90", "wait 9.6");
        Assert.Equal(0, Game.targetCount);
        Do("wait 0.5");
        Assert.Equal(1, Game.targetCount);
    }

    [Fact]
    public void AfterTheTutorialEachVoiceLinePlaysOnce()
    {
        TutorialEnd();
        Do("tap 23", "headset receiveConnectState connected4.0", "headset receivePoorSignal 0", "headset receiveRawdata 100",
           "tap AttMode", "headset receiveAttention 90", "wait 18.5");
        var voice = Find("GameManager").GetComponent<AudioSource>();
        // The checks fall at 18.5, 28.5, 37.5 and 56 s: att4 plays first, the voice is silent
        // while targets 1 and 2 are reached, and att5 only starts at 56 s.
        Assert.True(voice.isPlaying);
        Assert.Equal("att4", voice.clip.name);
        Do("wait 10");
        Assert.NotNull(Find("1(Clone)"));
        Assert.False(voice.isPlaying);
        Do("wait 9");
        Assert.Equal(2, Game.targetCount);
        Assert.False(voice.isPlaying);
        Do("wait 18.5");
        Assert.True(voice.isPlaying);
        Assert.Equal("att5", voice.clip.name);
    }

    [Fact]
    public void MeditationRaisesTargetsAndExplodesAfterFourSeconds()
    {
        Connected();
        Do("tap MedMode", "headset receiveMeditation 90", "wait 2.1");
        Assert.Equal(40, Game.difficulty);
        Assert.True(Shown("40"));
        Assert.Equal(new Color(0.2f, 0.6f, 1f), Find("bar").GetComponent<Renderer>().sharedMaterial.GetColor("_TintColor"));
        // A 1500 blink at 3.9 s still leaves targetCount at 0 at 6.4 s; the explosion is counted
        // by 8.4 s.
        Do("wait 1.8", "headset receiveRawdata 1500", "wait 2.5");
        Assert.Equal(0, Game.targetCount);
        Do("wait 2");
        Assert.Equal(1, Game.targetCount);
        Do("wait 60");
        Assert.NotNull(Find("RewardMed(Clone)"));
        Assert.Equal(1, GameHelp.medAudio4);
    }

    [Fact]
    public void MoreGameOpensTheDownloadPage()
    {
        Connected();
        Do("tap AttMode", "headset receiveAttention 90", "wait 60");
        // OpenURL only writes to standard output, so Console.Out is swapped for a StringWriter and
        // restored in finally, keeping later output out of it even if the tap throws.
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { Do("tap MoreGame"); }
        finally { Console.SetOut(console); }
        Assert.Contains("Opening http://www.vendor.example/app/download?typeid=0", output.ToString());
        Assert.Null(Find("RewardAtt(Clone)"));
        Assert.True(Shown("ClickScreen"));
    }

    [Fact]
    public void CalibrationWaitsForAFourHeadset()
    {
        LaunchMain();
        // With no headset, the first Calibration tap only shows HeadTip and the button's sprite is
        // gray.
        Do("tap ClickScreen", "wait 0.6", "tap 24", "tap HeadMode");
        Assert.True(Shown("Head"));
        Assert.True(Shown("Blink"));
        Do("tap Calibration");
        Assert.True(Shown("HeadTip"));
        Assert.Equal(Color.gray, Find("Calibration").transform.Find("Sprite").GetComponent<UISprite>().color);
        Do("tap Calibration", "wait 3");
        Assert.False(Shown("HeadTip"));
        // A 3.0 headset disables the button's BoxCollider, and UIButton.Tap ignores a disabled
        // collider, so this tap has no effect.
        Do("headset receiveConnectState connected3.0", "wait 0.1", "tap Calibration");
        Assert.False(Find("Calibration").GetComponent<BoxCollider>().enabled);
        Do("headset receiveConnectState connected4.0", "wait 0.1");
        Assert.True(Find("Calibration").GetComponent<BoxCollider>().enabled);
        Assert.Equal(new Color(0.23529412f, 0.66666667f, 1f), Find("Calibration").transform.Find("Sprite").GetComponent<UISprite>().color);
    }

    [Theory]
    [InlineData("300", "070", "Tip3Text", "Tip2", "071")]
    [InlineData("150", "072", "Tip1", "Tip4Text", "070")]
    public void HardwareVersionPicksTheCalibrationVoice(string version, string voice, string tip, string nextTip, string nextVoice)
    {
        Connected();
        // Version 300 picks voice 070 and Tip3Text, 150 picks 072 and Tip1; in both rows the same
        // Tip3 and Tip4 taps move on and end back at Calibration.
        Do("headset receiveHardwareversion4_0 " + version, "tap HeadMode", "tap Calibration");
        Assert.True(Find(voice + "(Clone)").GetComponent<AudioSource>().isPlaying);
        Assert.True(Shown(tip));
        Assert.False(Shown("Calibration"));
        Assert.False(Shown("backmode"));
        Do("tap Tip3");
        Assert.Null(Find(voice + "(Clone)"));
        Assert.True(Shown(nextTip));
        Assert.True(Find(nextVoice + "(Clone)").GetComponent<AudioSource>().isPlaying);
        Do("tap Tip4");
        Assert.True(Shown("Calibration"));
        Assert.True(Shown("E"));
        Assert.True(Shown("backmode"));
        Assert.False(Shown(nextTip));
    }

    [Fact]
    public void TheHeadFollowsTheGyroSinceTheTapAndColoursByTheReadings()
    {
        Connected();
        // The readings before the E tap set the zero: 40, 50, 15 against 10, 20, 5 differ by 30,
        // 30, 10; x and y turn the other way, so they read 360 - 30 = 330, and z reads 10.
        Do("headset receiveXVlaueEvent4_0 10", "headset receiveYVlaueEvent4_0 20", "headset receiveZVlaueEvent4_0 5",
           "tap HeadMode", "wait 0.1", "tap E",
           "headset receiveXVlaueEvent4_0 40", "headset receiveYVlaueEvent4_0 50", "headset receiveZVlaueEvent4_0 15", "wait 0.1");
        var angles = Find("Model").transform.localEulerAngles;
        Assert.Equal(new Vector3(330, 330, 10), angles);
        Assert.False(Shown("E"));
        var colour = Find("Model").GetComponent<Animator>();
        // Black with no readings, green with Ap 4, red with attention 80, black again once both
        // drop, blue with meditation 80.
        Assert.True(colour.GetBool("black"));
        Do("headset receiveAp4_0 4", "wait 0.1");
        Assert.True(colour.GetBool("green"));
        Assert.False(colour.GetBool("black"));
        Do("headset receiveAttention 80", "wait 0.1");
        Assert.True(colour.GetBool("red"));
        Do("headset receiveAttention 10", "headset receiveAp4_0 0", "wait 0.1");
        Assert.True(colour.GetBool("black"));
        Assert.False(colour.GetBool("red") || colour.GetBool("green"));
        Do("headset receiveMeditation 80", "wait 0.1");
        Assert.True(colour.GetBool("blue"));
    }

    [Fact]
    public void BlinksShowOnTheBlinkAnimatorAndSetBlShowsThePrefab()
    {
        Connected();
        Do("tap HeadMode", "wait 2", "headset receiveRawdata 1500", "wait 1");
        Assert.True(Find("Blink").GetComponent<Animator>().GetBool("blink"));
        Do("headset receiveRawdata 100", "wait 1");
        Assert.False(Find("Blink").GetComponent<Animator>().GetBool("blink"));
        Do("tap SetBl");
        Assert.NotNull(Find("BlinkEffect(Clone)"));
    }
}
