using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine, GameHelp and the SDK stand-in are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh start of the example program, as a user would make it: its own PlayerPrefs file,
/// the game's statics as at launch, and the machine language it names.
/// </summary>
public abstract class Play : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected Play()
    {
        PlayerPrefs.path = prefs;
        typeof(GameHelp).TypeInitializer.Invoke(null, null);
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
    }

    public void Dispose() { File.Delete(prefs); }

    /// <summary>Starts the program in that language, past the intro movie.</summary>
    protected static void Launch(string culture = "en-US")
    {
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        Program.Start();
        Do("wait 0.2");
    }

    /// <summary>A later start: the agreement was accepted, so scene 1 opens after 5 s.</summary>
    protected static void LaunchMain(string culture = "en-US")
    {
        PlayerPrefs.SetInt("ifFirstInstallation", 1);
        Launch(culture);
        Do("wait 5");
    }

    /// <summary>Scene 1 in Chinese, walked from the progress bar's last section to the step before the games.</summary>
    protected static void TutorialEnd()
    {
        LaunchMain("zh-CN");
        Do("tap ClickScreen", "wait 0.6", "tap 06", "wait 3.7", "tap 01", "wait 3.7", "tap 17");
        foreach (var step in new[] { "18", "19", "20", "21", "22" }) Do("wait 3.7", "tap " + step);
        Do("wait 3.7");
    }

    protected static void Do(params string[] commands)
    {
        foreach (var c in commands) Program.Execute(c);
    }

    /// <summary>The open scene's first object of that name, active or not.</summary>
    protected static GameObject Find(string name)
    {
        return SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(g => Program.All(g.transform)).FirstOrDefault(g => g.name == name);
    }

    protected static bool Shown(string name)
    {
        var go = Find(name);
        return go != null && go.activeInHierarchy;
    }

    protected static string Text(string name) { return Find(name).GetComponent<UILabel>().text; }
}
