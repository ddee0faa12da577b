/*
 * Checks that headset text messages reach ThinkGearManager's flags and getters, and tests
 * MaterialFactory's per-shader cache.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class HeadsetTests : Play
{
    static ThinkGearManager Manager { get { return ThinkGearManager.instance; } }

    [Fact]
    public void ReadingsReachTheGettersThroughTheController()
    {
        LaunchMain();
        Do("headset receiveAttention 85", "headset receiveHighAlpha4_0 12.5", "headset receiveXVlaueEvent4_0 -30",
           "headset receiveHardwareversion4_0 201", "headset receivePoorSignal4_0 0");
        Assert.Equal(85, Manager.GetAttention());
        Assert.Equal(12.5f, Manager.GetHighAlpha());
        Assert.Equal(-30f, Manager.Getxvalue4_0());
        Assert.Equal("201", Manager.GetHardwareversion4_0());
        Assert.Equal(0, Manager.GetWave_quality());
        Assert.NotEmpty(HeadsetActivity.current.appCode);
        Assert.Equal(7, HeadsetActivity.current.allowedNames.Length);
    }

    [Fact]
    public void ConnectStatesSetTheFlagsAndTheCount()
    {
        LaunchMain();
        // The asserts expect connected4.0 and connected3.0 to count 2, disconnected4.0 to leave 1,
        // other text ending 3.0 to keep the 3.0 flag, and "bluetooth error" to clear the overall
        // flag.
        Do("headset receiveConnectState connected4.0");
        Assert.True(Manager.bAndroidHeadsetConnected4_0);
        Assert.False(Manager.bAndroidHeadsetConnected3_0);
        Assert.True(Manager.bAndroidHeadsetConnected);
        Do("headset receiveConnectState connected3.0");
        Assert.Equal(2, UnityThinkGear.GetConnectCount());
        Do("headset receiveConnectState disconnected4.0");
        Assert.Equal(1, UnityThinkGear.GetConnectCount());
        Do("headset receiveConnectState something else3.0");
        Assert.False(Manager.bAndroidHeadsetConnected4_0);
        Assert.True(Manager.bAndroidHeadsetConnected3_0);
        Do("headset receiveConnectState bluetooth error3.0");
        Assert.False(Manager.bAndroidHeadsetConnected);
    }

    [Fact]
    public void NothingArrivesBeforeTheLinkOpensAndBadTextChangesNothing()
    {
        Launch();
        // Before load 1 opens the link, Send returns false; afterwards the unparsable "forty"
        // leaves the earlier 40 in place.
        Assert.False(HeadsetActivity.current.Send("receiveAttention", "50"));
        Do("load 1", "wait 0.02", "headset receiveAttention 40", "headset receiveAttention forty");
        Assert.Equal(40, Manager.GetAttention());
    }
}

public class MaterialFactoryTests : Play
{
    [Fact]
    public void OneCachedMaterialPerShaderUntilDisposed()
    {
        Program.Start();
        Host.AddShader("Hidden/Foo");
        var factory = new MaterialFactory();
        var material = factory.Get("Hidden/Foo");
        Assert.Same(material, factory.Get("Hidden/Foo"));
        Assert.Equal("PostFX - Foo", material.name);
        Assert.Equal(HideFlags.DontSave, material.hideFlags);
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Missing"));
        factory.Dispose();
        // Unity destroys objects at the end of a frame, so a 0.02 s wait passes before the
        // destroyed material compares equal to null and Get builds a new one.
        Do("wait 0.02");
        Assert.True(material == null);
        Assert.NotSame(material, factory.Get("Hidden/Foo"));
    }
}
