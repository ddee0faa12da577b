// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject) with the headset SDK behind it:
// UnityPlayer's currentActivity is the SDK's activity. No Bluetooth here: the host hands it each reading a
// headset sends, and once the link is open it delivers it as the SDK does, by UnitySendMessage to the
// object "ThinkGearManager".
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }

        public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }

        protected virtual object Invoke(string methodName, object[] args)
        {
            throw new NotSupportedException("No Java method " + methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)HeadsetActivity.current;
            throw new NotSupportedException("No Java field " + className + "." + fieldName);
        }
    }

    /// <summary>The headset SDK's activity.</summary>
    public sealed class HeadsetActivity : AndroidJavaObject
    {
        public static readonly HeadsetActivity current = new HeadsetActivity();

        readonly Dictionary<string, string> connectStates = new Dictionary<string, string>();

        public string appCode { get; private set; }
        public string[] allowedNames { get; private set; }
        public bool linked { get; private set; }

        protected override object Invoke(string methodName, object[] args)
        {
            switch (methodName)
            {
                case "setAppCode":
                    appCode = (string)args[0];
                    allowedNames = ((string)args[1]).Split(',');
                    return null;
                case "connectBluetooth":
                    linked = true;
                    return null;
                case "getConnectSize":
                    return connectStates.Values.Count(s => s.StartsWith("connected"));
            }
            return base.Invoke(methodName, args);
        }

        /// <summary>
        /// A reading from a headset, as the receiver's name and the value's text. Before connectBluetooth
        /// nothing is delivered. A connect state counts for the headset of its suffix (3.0 or 4.0).
        /// </summary>
        public bool Send(string receiver, string value)
        {
            if (!linked) return false;
            if (receiver.StartsWith("receiveConnectState") && value.Length >= 3) connectStates[value.Substring(value.Length - 3)] = value;
            var manager = GameObject.Find("ThinkGearManager");
            if (manager != null) manager.SendMessage(receiver, value);
            return manager != null;
        }

        /// <summary>Back to no link, no app code and no headsets.</summary>
        public void Reset()
        {
            linked = false;
            appCode = null;
            allowedNames = null;
            connectStates.Clear();
        }
    }
}
