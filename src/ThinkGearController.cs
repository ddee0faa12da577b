/*
 * Turns text values into typed C# events. Each receive method parses its string with int.Parse or
 * float.Parse, or passes it through unchanged, and raises the matching event only when it has
 * subscribers. Plain and 4_0 receivers feed separate event sets. The two connection-state
 * receivers also record headset state on ThinkGearManager.instance, in one flag for values ending
 * in 3.0 and one for values ending in 4.0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThinkGearController : MonoBehaviour
{
    private bool sendRawEnable;

    private bool sendEEGEnable;

    private bool sendESenseEnable = true;

    private bool sendBlinkEnable = true;

    private void Awake()
    {
    }
    
    private void Start()
    {
        print(" awake");
    }

    /// <summary>
    /// Blink, poor-signal, attention, meditation and raw receivers parse as int, and the rest of
    /// the numeric receivers parse as float. Text that is not a whole number makes int.Parse throw
    /// FormatException, and out-of-range text throws OverflowException; either way no event is
    /// raised.
    /// </summary>
    private void receiveRawdata(string value)
    {
        if (this.UpdateRawdataEvent != null)
        {
            this.UpdateRawdataEvent(int.Parse(value));
        }
    }

    private void receiveRawdata4_0(string value)
    {
        if (this.UpdateRawdataEvent4_0 != null)
        {
            this.UpdateRawdataEvent4_0(int.Parse(value));
        }
    }

    private void receiveBlink(string value)
    {
        if (this.UpdateBlinkEvent != null)
        {
            this.UpdateBlinkEvent(int.Parse(value));
        }
    }

    private void receiveBlink4_0(string value)
    {
        if (this.UpdateBlinkEvent4_0 != null)
        {
            this.UpdateBlinkEvent4_0(int.Parse(value));
        }
    }

    private void receivePoorSignal(string value)
    {
        if (this.UpdatePoorSignalEvent != null)
        {
            this.UpdatePoorSignalEvent(int.Parse(value));
        }
    }

    /// <summary>
    /// Logs the incoming text before the subscriber check and again just before raising, so the
    /// second log line appears only when something is subscribed.
    /// </summary>
    private void receivePoorSignal4_0(string value)
    {
        Debug.Log("unityreceivePoorSignal4_0_____________________________________"+ value);
        if (this.UpdatePoorSignalEvent4_0 != null)
        {
            Debug.Log("unityreceivePoorSignal4_0111111111_____________________________________" + value);
            this.UpdatePoorSignalEvent4_0(int.Parse(value));
        }
    }

    private void receiveAttention(string value)
    {
        if (this.UpdateAttentionEvent != null)
        {
            this.UpdateAttentionEvent(int.Parse(value));
        }
    }

    private void receiveAttention4_0(string value)
    {
        if (this.UpdateAttentionEvent4_0 != null)
        {
            this.UpdateAttentionEvent4_0(int.Parse(value));
        }
    }

    private void receiveMeditation(string value)
    {
        if (this.UpdateMeditationEvent != null)
        {
            this.UpdateMeditationEvent(int.Parse(value));
        }
    }

    private void receiveMeditation4_0(string value)
    {
        if (this.UpdateMeditationEvent4_0 != null)
        {
            this.UpdateMeditationEvent4_0(int.Parse(value));
        }
    }

    /// <summary>
    /// float.Parse reads the text with the current culture's number format, so the decimal
    /// separator it accepts depends on the device culture. Unparseable text throws before the event
    /// is raised.
    /// </summary>
    private void receiveDelta(string value)
    {
        if (this.UpdateDeltaEvent != null)
        {
            this.UpdateDeltaEvent(float.Parse(value));
        }
    }

    private void receiveDelta4_0(string value)
    {
        if (this.UpdateDeltaEvent4_0 != null)
        {
            this.UpdateDeltaEvent4_0(float.Parse(value));
        }
    }

    private void receiveTheta(string value)
    {
        if (this.UpdateThetaEvent != null)
        {
            this.UpdateThetaEvent(float.Parse(value));
        }
    }

    private void receiveTheta4_0(string value)
    {
        if (this.UpdateThetaEvent4_0 != null)
        {
            this.UpdateThetaEvent4_0(float.Parse(value));
        }
    }

    private void receiveLowAlpha(string value)
    {
        if (this.UpdateLowAlphaEvent != null)
        {
            this.UpdateLowAlphaEvent(float.Parse(value));
        }
    }

    private void receiveLowAlpha4_0(string value)
    {
        if (this.UpdateLowAlphaEvent4_0 != null)
        {
            this.UpdateLowAlphaEvent4_0(float.Parse(value));
        }
    }

    private void receiveHighAlpha(string value)
    {
        if (this.UpdateHighAlphaEvent != null)
        {
            this.UpdateHighAlphaEvent(float.Parse(value));
        }
    }

    private void receiveHighAlpha4_0(string value)
    {
        if (this.UpdateHighAlphaEvent4_0 != null)
        {
            this.UpdateHighAlphaEvent4_0(float.Parse(value));
        }
    }

    private void receiveLowBeta(string value)
    {
        if (this.UpdateLowBetaEvent != null)
        {
            this.UpdateLowBetaEvent(float.Parse(value));
        }
    }

    private void receiveLowBeta4_0(string value)
    {
        if (this.UpdateLowBetaEvent4_0 != null)
        {
            this.UpdateLowBetaEvent4_0(float.Parse(value));
        }
    }

    private void receiveHighBeta(string value)
    {
        if (this.UpdateHighBetaEvent != null)
        {
            this.UpdateHighBetaEvent(float.Parse(value));
        }
    }

    private void receiveHighBeta4_0(string value)
    {
        if (this.UpdateHighBetaEvent4_0 != null)
        {
            this.UpdateHighBetaEvent4_0(float.Parse(value));
        }
    }

    private void receiveLowGamma(string value)
    {
        if (this.UpdateLowGammaEvent != null)
        {
            this.UpdateLowGammaEvent(float.Parse(value));
        }
    }

    private void receiveLowGamma4_0(string value)
    {
        if (this.UpdateLowGammaEvent4_0 != null)
        {
            this.UpdateLowGammaEvent4_0(float.Parse(value));
        }
    }

    private void receiveHighGamma(string value)
    {
        if (this.UpdateHighGammaEvent != null)
        {
            this.UpdateHighGammaEvent(float.Parse(value));
        }
    }

    private void receiveHighGamma4_0(string value)
    {
        if (this.UpdateHighGammaEvent4_0 != null)
        {
            this.UpdateHighGammaEvent4_0(float.Parse(value));
        }
    }

    /// <summary>
    /// Passes the text through without parsing, so no parse exception can arise here, and
    /// subscribers receive exactly the string given.
    /// </summary>
    private void receiveBlueName4_0(string value)
    {
        if (this.UpdateBlueNameEvent4_0 != null)
        {
            this.UpdateBlueNameEvent4_0(value);
        }
    }

    private void receiveHardwareversion4_0(string value)
    {
        if (this.UpdateHardwareversionEvent4_0 != null)
        {
            this.UpdateHardwareversionEvent4_0(value);
        }
    }

    /// <summary>
    /// The X, Y and Z receivers each raise their own event, so a subscriber needing all three must
    /// combine values that arrive in separate calls.
    /// </summary>
    private void receiveXVlaueEvent4_0(string value)
    {
        if (this.UpdatexVlaueEvent4_0 != null)
        {
            this.UpdatexVlaueEvent4_0(float.Parse(value));
        }
    }

    private void receiveYVlaueEvent4_0(string value)
    {
        if (this.UpdateyvlaueEvent4_0 != null)
        {
            this.UpdateyvlaueEvent4_0(float.Parse(value));
        }
    }

    private void receiveZVlaueEvent4_0(string value)
    {
        if (this.UpdatezvlaueEvent4_0 != null)
        {
            this.UpdatezvlaueEvent4_0(float.Parse(value));
        }
    }

    private void receiveBatteryCapacityEvent4_0(string value)
    {
        if (this.UpdateBatteryCapacityEvent4_0 != null)
        {
            this.UpdateBatteryCapacityEvent4_0(float.Parse(value));
        }
    }

    /// <summary>
    /// Follows the float path: text such as "12.5" yields 12.5, while an empty string throws
    /// FormatException.
    /// </summary>
    private void receiveGrind4_0(string value)
    {
        if (this.UpdateGrind4_0 != null)
        {
            this.UpdateGrind4_0(float.Parse(value));
        }
    }

    private void receiveAp4_0(string value)
    {
        if (this.UpdateAp4_0 != null)
        {
            this.UpdateAp4_0(float.Parse(value));
        }
    }

    /// <summary>
    /// Raises UpdateConnectStateEvent before updating the flags, so a handler that reads
    /// ThinkGearManager.instance sees the previous connection state. The body matches
    /// receiveConnectState, so a change to the recognised strings must be made in both.
    /// </summary>
    private void receiveConnectState1(string value)
    {
        if (this.UpdateConnectStateEvent != null)
        {
            this.UpdateConnectStateEvent(value);
        }

        // Only the listed strings change a flag. Any other value, for example "connecting3.0",
        // leaves bAndroidHeadsetConnected3_0 as it was. Matching is exact and case-sensitive.
        if (value == "connected3.0")
        {
            ThinkGearManager.instance.bAndroidHeadsetConnected3_0 = true;
        }
        else if (value == "disconnected3.0" || value == "not found3.0" || value == "not paired3.0" || value == "bluetooth error3.0")
        {
            ThinkGearManager.instance.bAndroidHeadsetConnected3_0 = false;
        }


        // Checked independently of the 3.0 block, so a value affects only the flag whose suffix it
        // carries: "connected4.0" sets the 4.0 flag to true and leaves the 3.0 flag untouched.
        if (value == "connected4.0")
        {
            ThinkGearManager.instance.bAndroidHeadsetConnected4_0 = true;
        }
        else if (value == "disconnected4.0" || value == "not found4.0" || value == "not paired4.0" || value == "bluetooth error4.0")
        {
            ThinkGearManager.instance.bAndroidHeadsetConnected4_0 = false;
        }

    }

    /// <summary>
    /// Reads ThinkGearManager.instance whenever the value matches a listed string, so that instance
    /// must be set before such a value arrives.
    /// </summary>
    private void receiveConnectState(string value)
    {
        if (this.UpdateConnectStateEvent != null)
        {
            this.UpdateConnectStateEvent(value);
        }

        if (value == "connected3.0")
        {
            ThinkGearManager.instance.bAndroidHeadsetConnected3_0 = true;
        }
        else if (value == "disconnected3.0" || value == "not found3.0" || value == "not paired3.0" || value == "bluetooth error3.0")
        {
            ThinkGearManager.instance.bAndroidHeadsetConnected3_0 = false;
        }


        if (value == "connected4.0")
        {
            ThinkGearManager.instance.bAndroidHeadsetConnected4_0 = true;
        }
        else if (value == "disconnected4.0" || value == "not found4.0" || value == "not paired4.0" || value == "bluetooth error4.0")
        {
            ThinkGearManager.instance.bAndroidHeadsetConnected4_0 = false;
        }

    }

    private void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
        }

    }

    /// <summary>
    /// An event with no subscribers is null, and each receive method checks for null before
    /// parsing. A value arriving then is neither parsed nor delivered, and malformed text causes no
    /// exception.
    /// </summary>
    public event UpdateStringValueDelegate UpdateConnectStateEvent;

    public event UpdateIntValueDelegate UpdatePoorSignalEvent;

    public event UpdateIntValueDelegate UpdateAttentionEvent;

    public event UpdateIntValueDelegate UpdateMeditationEvent;

    public event UpdateIntValueDelegate UpdateRawdataEvent;

    public event UpdateIntValueDelegate UpdateBlinkEvent;

    public event UpdateFloatValueDelegate UpdateDeltaEvent;

    public event UpdateFloatValueDelegate UpdateThetaEvent;

    public event UpdateFloatValueDelegate UpdateLowAlphaEvent;

    public event UpdateFloatValueDelegate UpdateHighAlphaEvent;

    public event UpdateFloatValueDelegate UpdateLowBetaEvent;

    public event UpdateFloatValueDelegate UpdateHighBetaEvent;

    public event UpdateFloatValueDelegate UpdateLowGammaEvent;

    public event UpdateFloatValueDelegate UpdateHighGammaEvent;

    /// <summary>
    /// The 4_0 events mirror the plain ones by name and type, plus 4_0-only events from blue name
    /// down to battery capacity that have no plain counterpart.
    /// </summary>
    public event UpdateIntValueDelegate UpdatePoorSignalEvent4_0;

    public event UpdateIntValueDelegate UpdateAttentionEvent4_0;

    public event UpdateIntValueDelegate UpdateMeditationEvent4_0;

    public event UpdateIntValueDelegate UpdateRawdataEvent4_0;

    public event UpdateIntValueDelegate UpdateBlinkEvent4_0;

    public event UpdateFloatValueDelegate UpdateDeltaEvent4_0;

    public event UpdateFloatValueDelegate UpdateThetaEvent4_0;

    public event UpdateFloatValueDelegate UpdateLowAlphaEvent4_0;

    public event UpdateFloatValueDelegate UpdateHighAlphaEvent4_0;

    public event UpdateFloatValueDelegate UpdateLowBetaEvent4_0;

    public event UpdateFloatValueDelegate UpdateHighBetaEvent4_0;

    public event UpdateFloatValueDelegate UpdateLowGammaEvent4_0;

    public event UpdateFloatValueDelegate UpdateHighGammaEvent4_0;

    public event UpdateStringValueDelegate UpdateBlueNameEvent4_0;

    public event UpdateStringValueDelegate UpdateHardwareversionEvent4_0;

    public event UpdateFloatValueDelegate UpdateAp4_0;

    public event UpdateFloatValueDelegate UpdateGrind4_0;

    public event UpdateFloatValueDelegate UpdatexVlaueEvent4_0;

    public event UpdateFloatValueDelegate UpdateyvlaueEvent4_0;

    public event UpdateFloatValueDelegate UpdatezvlaueEvent4_0;

    public event UpdateFloatValueDelegate UpdateBatteryCapacityEvent4_0;

    /// <summary>
    /// The delegate types are nested, so outside code names them as
    /// ThinkGearController.UpdateFloatValueDelegate and so on.
    /// </summary>
    public delegate void UpdateFloatValueDelegate(float value);

    public delegate void UpdateIntValueDelegate(int value);

    public delegate void UpdateStringValueDelegate(string value);
}
