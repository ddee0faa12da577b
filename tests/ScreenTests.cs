/*
 * Checks the EEG screen, the app info panels, the version tip, the decorations and the wheel scene
 * through scripted input and rendered state. The raw wave is read back from the mesh vertices that
 * Vector.DrawLine writes, measured from EEGCurveManager.lineY, and the band bars are read from
 * UISprite.fillAmount.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests : Play
{
    static EEGCurveManager Eeg { get { return EEGCurveManager.instance; } }

    /// <summary>
    /// Height of the last vertex above the baseline.
    /// </summary>
    static float Newest() { return Find("Vector line").GetComponent<MeshFilter>().mesh.vertices.Last().y - Eeg.lineY; }

    /// <summary>
    /// Counts the vertices more than 1 above the baseline; a constant raw value scrolling in raises
    /// this count.
    /// </summary>
    static int Above() { return Find("Vector line").GetComponent<MeshFilter>().mesh.vertices.Count(v => v.y > Eeg.lineY + 1); }

    static float Fill(int bar) { return Find("Bar" + bar).GetComponent<UISprite>().fillAmount; }

    static Color Tint() { return Eeg.brainM.GetColor("_TintColor"); }

    static Material Of(string name) { return Find(name).GetComponent<Renderer>().sharedMaterial; }

    [Fact]
    public void EegScreenShowsTheLinkTheRawWaveAndTheBands()
    {
        LaunchMain();
        Do("tap clickEEG", "wait 0.1");
        Assert.True(Shown("FailSprite"));
        Assert.False(Shown("jm2"));
        Do("headset receiveConnectState connected4.0", "headset receiveRawdata 500", "wait 0.2");
        Assert.False(Shown("FailSprite"));
        Assert.True(Shown("SuccessSprite"));
        Assert.True(Find("Vector line").GetComponent<MeshRenderer>().enabled);
        // Raw 500 is scaled by 0.01, by Screen.height over 768 and by 5: 500 × 0.01 × 1080 / 768 ×
        // 5 ≈ 35.16.
        Assert.Equal(500 * 0.01f * 1080 / 768f * 5, Newest(), 2);
        Assert.False(Shown("AllSprite"));
        Do("headset receivePoorSignal 0", "headset receiveHighAlpha 10", "headset receiveDelta 100",
           "headset receiveAttention 60", "headset receiveMeditation 30", "wait 3");
        // AllSprite is shown only after poor signal 0 and band values have arrived and 3 s have
        // passed.
        Assert.True(Shown("AllSprite"));
        Assert.Equal("0", Text("SignalValue"));
        Assert.Equal(0.75f, Fill(4), 2);
        Assert.Equal(0.25f, Fill(1), 2);
        Assert.Equal(0f, Fill(2), 2);
        Assert.Equal(-0.3f, Of("jm_5_1").GetTextureOffset("_MainTex").y, 3);
        Assert.True(Tint().r > Tint().b);
        Do("tap CheckingClickScreen", "wait 0.1");
        Assert.False(Shown("Detection"));
        Assert.False(Find("Vector line").GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void RawValuesAreClampedAndADisconnectHidesTheLine()
    {
        LaunchMain();
        Do("tap clickEEG", "headset receiveConnectState connected3.0", "headset receiveRawdata 5000", "wait 0.2");
        // A raw value of 5000 is clamped to 1056, which gives 1056 × 0.01 × 1.40625 × 5 = 74.25;
        // -5000 gives -74.25.
        Assert.Equal(1056 * 0.01f * 1080 / 768f * 5, Newest(), 2);
        Do("headset receiveRawdata -5000", "wait 0.2");
        Assert.Equal(-1056 * 0.01f * 1080 / 768f * 5, Newest(), 2);
        Do("headset receiveConnectState disconnected3.0", "wait 0.1");
        Assert.True(Shown("FailSprite"));
        Assert.False(Shown("jm2"));
        Assert.False(Find("Vector line").GetComponent<MeshRenderer>().enabled);
        Do("headset receiveConnectState connected3.0", "wait 0.1");
        Assert.True(Find("Vector line").GetComponent<MeshRenderer>().enabled);
        // One point every 0.05 s, which the 0.02 s frames make 0.06 s: 0.6 s scrolls in 10, not twice that.
        int above = Above();
        Do("headset receiveRawdata 500", "wait 0.6");
        Assert.Equal(above + 10, Above());
    }

    [Fact]
    public void BandSharesAddUpToOneOrAreNaNWithoutBands()
    {
        LaunchMain();
        // With no band values every share is NaN.
        Assert.All(Eeg.SetHeadData(), share => Assert.True(float.IsNaN(share)));
        Do("tap clickEEG", "headset receiveConnectState connected4.0", "headset receivePoorSignal 0", "wait 3");
        Assert.Equal(0f, Fill(1));
        Do("headset receiveLowBeta 2", "headset receiveHighGamma 6", "headset receiveTheta 36");
        var shares = Eeg.SetHeadData();
        // Raw values of 2, 6 and 36 come out as equal thirds in share slots 3, 4 and 6.
        float[] expected = { 0, 0, 0, 1 / 3f, 1 / 3f, 0, 1 / 3f, 0 };
        for (int i = 0; i < 8; i++) Assert.Equal(expected[i], shares[i], 4);
        Do("wait 2");
        // Two seconds later Bar5 and Bar2 are near a third, and Bar1 stays empty.
        Assert.InRange(Fill(5), 0.325f, 0.34f);
        Assert.InRange(Fill(2), 0.325f, 0.34f);
        Assert.Equal(0f, Fill(1));
    }

    [Fact]
    public void BrainTurnsBlueWhenMeditationLeads()
    {
        LaunchMain();
        Do("tap clickEEG", "headset receiveConnectState connected4.0", "headset receivePoorSignal 0",
           "headset receiveAttention 20", "headset receiveMeditation 70", "wait 12");
        // After 12 s each, the tint matches whichever of attention or meditation is higher.
        Assert.Equal(new Color(50f / 255f, 120f / 255f, 220f / 255f), Tint());
        Do("headset receiveAttention 70", "wait 12");
        Assert.Equal(new Color(220f / 255f, 50f / 255f, 50f / 255f), Tint());
    }

    [Theory]
    [InlineData("en-US", "PrivacyPolicy_EN", "UserAgreement_EN")]
    [InlineData("zh-CN", "PrivacyPolicy_CN", "UserAgreement_CN")]
    public void AppInfoPanelsFollowTheLanguage(string culture, string privacy, string agreement)
    {
        LaunchMain(culture);
        Do("tap ClickPrivacyPolicy");
        Assert.True(Shown(privacy));
        // Back is hidden while a panel is open and shown again once both panels are closed.
        Assert.False(Shown("Back"));
        Do("tap ClickPrivacyPolicyBack", "tap ClickUserService");
        Assert.False(Shown(privacy));
        Assert.True(Shown(agreement));
        Do("tap ClickUserServiceBack");
        Assert.False(Shown(agreement));
        Assert.True(Shown("Back"));
    }

    [Fact]
    public void TwoTapsWithinASecondShowTheVersionForThreeSeconds()
    {
        LaunchMain();
        // Taps 2 s apart do not show the tip; taps 0.5 s apart do, and it stays shown at 2.9 s but
        // not at 3.1 s.
        Do("tap ShowSdkVersion", "wait 2", "tap ShowSdkVersion");
        Assert.False(Shown("SdkVersionTip"));
        Do("wait 0.5", "tap ShowSdkVersion");
        Assert.True(Shown("SdkVersionTip"));
        Assert.Equal("UnityBluetoothSDK v1.1.0_Interior(Android v1.1)", Text("Version"));
        Do("wait 2.9");
        Assert.True(Shown("SdkVersionTip"));
        Do("wait 0.2");
        Assert.False(Shown("SdkVersionTip"));
    }

    [Fact]
    public void DecorationsTurnAndFade()
    {
        LaunchMain();
        float z = Find("Turning").transform.localEulerAngles.z, y = Find("Spinning").transform.localEulerAngles.y;
        Do("wait 1");
        // In one second Turning loses 20 degrees of z and Spinning gains 45 of y; Fading is opaque
        // at 2.5 s and clear by 5.5 s.
        Assert.Equal(20f, z - Find("Turning").transform.localEulerAngles.z, 1);
        Assert.Equal(45f, Find("Spinning").transform.localEulerAngles.y - y, 1);
        Do("wait 1.5");
        Assert.Equal(1f, Of("Fading").GetColor("_Color").a, 2);
        Do("wait 3");
        Assert.Equal(0f, Of("Fading").GetColor("_Color").a, 2);
    }

    [Fact]
    public void UnHideKeepsTheMeshShown()
    {
        LaunchMain();
        Find("Fading").GetComponent<SetAlpha>().unHide = true;
        Do("wait 5.5");
        Assert.Equal(1f, Of("Fading").GetColor("_Color").a, 2);
    }

    [Fact]
    public void ArrowKeysSpinTheWheelUpToItsCap()
    {
        Launch();
        // Scene 2 is loaded directly; 0.2 s of DownArrow gives a positive spin of 5 to 6, and the
        // motion amount is -spin / 100.
        Do("load 2", "key DownArrow 0.2");
        float spin = Find("Wheel").GetComponent<Rigidbody>().angularVelocity.x;
        Assert.InRange(spin, 5f, 6f);
        Assert.Equal(-spin / 100f, Of("MotionVectors").GetFloat(Shader.PropertyToID("_MotionAmount")), 4);
        Do("key UpArrow 4");
        Assert.Equal(-100f, Find("Wheel").GetComponent<Rigidbody>().angularVelocity.x, 1);
        // At the cap of -100 the motion amount is 0.25, not the 1 that -spin / 100 would give.
        Assert.Equal(0.25f, Of("MotionVectors").GetFloat(Shader.PropertyToID("_MotionAmount")), 3);
    }
}
