/*
 * Caches the latest headset readings. Awake subscribes one handler to each event of the
 * ThinkGearController on the same object, each handler writing a private field, and the getters
 * return those fields unchanged. Each reading has a plain event and a 4_0 event that write the
 * same field, so whichever fired last wins. The x, y and z values, ap and the hardware version
 * come only from 4_0 events. Start runs after every Awake, so the handlers are subscribed before
 * the link is opened. Until a reading arrives, numbers stay 0 and the hardware version stays null.
 */
using UnityEngine;

/// <summary>
/// Keeps the last value of each reading that ThinkGearController raises, for the scripts to read through
/// instance, and opens the headset link on Start. A plain event and its 4_0 twin feed the same value.
/// </summary>
public class ThinkGearManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so a later manager replaces an earlier one.
    /// </summary>
    public static ThinkGearManager instance;

    /// <summary>
    /// Neither flag is set anywhere in this class.
    /// </summary>
    public bool bAndroidHeadsetConnected3_0;
    public bool bAndroidHeadsetConnected4_0;

    int attention;
    int meditation;
    int raw;
    // 200 is the headset's "no contact": there is no signal until a poor-signal reading says otherwise.
    int waveQuality = 200;
    float delta, theta, lowAlpha, highAlpha, lowBeta, highBeta, lowGamma, highGamma;
    float xvalue, yvalue, zvalue, ap;
    string hardwareversion;

    public bool bAndroidHeadsetConnected
    {
        get { return bAndroidHeadsetConnected3_0 || bAndroidHeadsetConnected4_0; }
    }

    void Awake()
    {
        instance = this;
        // A ThinkGearController must be on the same object; without one this is null and the first
        // subscription throws.
        ThinkGearController controller = GetComponent<ThinkGearController>();
        controller.UpdateAttentionEvent += v => attention = v;
        controller.UpdateAttentionEvent4_0 += v => attention = v;
        controller.UpdateMeditationEvent += v => meditation = v;
        controller.UpdateMeditationEvent4_0 += v => meditation = v;
        controller.UpdateRawdataEvent += v => raw = v;
        controller.UpdateRawdataEvent4_0 += v => raw = v;
        controller.UpdatePoorSignalEvent += v => waveQuality = v;
        controller.UpdatePoorSignalEvent4_0 += v => waveQuality = v;
        controller.UpdateDeltaEvent += v => delta = v;
        controller.UpdateDeltaEvent4_0 += v => delta = v;
        controller.UpdateThetaEvent += v => theta = v;
        controller.UpdateThetaEvent4_0 += v => theta = v;
        controller.UpdateLowAlphaEvent += v => lowAlpha = v;
        controller.UpdateLowAlphaEvent4_0 += v => lowAlpha = v;
        controller.UpdateHighAlphaEvent += v => highAlpha = v;
        controller.UpdateHighAlphaEvent4_0 += v => highAlpha = v;
        controller.UpdateLowBetaEvent += v => lowBeta = v;
        controller.UpdateLowBetaEvent4_0 += v => lowBeta = v;
        controller.UpdateHighBetaEvent += v => highBeta = v;
        controller.UpdateHighBetaEvent4_0 += v => highBeta = v;
        controller.UpdateLowGammaEvent += v => lowGamma = v;
        controller.UpdateLowGammaEvent4_0 += v => lowGamma = v;
        controller.UpdateHighGammaEvent += v => highGamma = v;
        controller.UpdateHighGammaEvent4_0 += v => highGamma = v;
        controller.UpdatexVlaueEvent4_0 += v => xvalue = v;
        controller.UpdateyvlaueEvent4_0 += v => yvalue = v;
        controller.UpdatezvlaueEvent4_0 += v => zvalue = v;
        controller.UpdateAp4_0 += v => ap = v;
        controller.UpdateHardwareversionEvent4_0 += v => hardwareversion = v;
    }

    void Start()
    {
        UnityThinkGear.SetWhiteName();
        UnityThinkGear.ConnectBluetooth();
    }

    /// <summary>
    /// Each getter returns the last stored value, which stays until its event fires again.
    /// </summary>
    public int GetAttention() { return attention; }

    public int GetMeditation() { return meditation; }

    public int GetRaw() { return raw; }

    public int GetWave_quality() { return waveQuality; }

    public float GetDelta() { return delta; }

    public float GetTheta() { return theta; }

    public float GetLowAlpha() { return lowAlpha; }

    public float GetHighAlpha() { return highAlpha; }

    public float GetLowBeta() { return lowBeta; }

    public float GetHighBeta() { return highBeta; }

    public float GetLowGamma() { return lowGamma; }

    public float GetHighGamma() { return highGamma; }

    public float Getxvalue4_0() { return xvalue; }

    public float Getyvalue4_0() { return yvalue; }

    public float Getzvalue4_0() { return zvalue; }

    public float GetAp4_0() { return ap; }

    public string GetHardwareversion4_0() { return hardwareversion; }
}
