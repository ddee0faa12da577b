/*
 * Forwards C# calls by name to Java methods on the current Android activity. The activity is
 * fetched once, through UnityPlayer.currentActivity, when the static fields are first initialised.
 */
using UnityEngine;

public class UnityThinkGear
{
    private static AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    
    private static AndroidJavaObject jo = jc.GetStatic< AndroidJavaObject > ("currentActivity");
    
    public static void SetWhiteName()
    {
        string names = "BrainLink_Pro,BrainLink_Lite,BrainLink,ROYWOS,BrainLink_Lite_P,rainlink_Lite,BrainLink_Pink";

        // Passes the app code and a comma-separated list of names as two string arguments.
        jo.Call("setAppCode", new object[]{ "brainlinktutorial", names});
    }
    
    public static void ConnectBluetooth()
    {
        jo.Call("connectBluetooth", new object[]{});
    }
    
    public static int GetConnectCount()
    {
        return jo.Call< int > ("getConnectSize", new object[]{});
    }
}
