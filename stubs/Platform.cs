// Stand-in for the Unity engine's platform services (UnityEngine): Application, PlayerPrefs, Debug,
// Screen, Handheld, Input. Logs go to standard output, a movie is only named, PlayerPrefs live in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>The machine's UI culture. The invariant culture (the C locale) counts as English.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var culture = CultureInfo.CurrentUICulture;
                string name = culture.Name;
                SystemLanguage language;
                if (name == "zh-CN" || name == "zh-SG" || name.StartsWith("zh-Hans")) return SystemLanguage.ChineseSimplified;
                if (name == "zh-TW" || name == "zh-HK" || name == "zh-MO" || name.StartsWith("zh-Hant")) return SystemLanguage.ChineseTraditional;
                if (culture.TwoLetterISOLanguageName == "zh") return SystemLanguage.Chinese;
                if (culture.Equals(CultureInfo.InvariantCulture)) return SystemLanguage.English;
                for (; !culture.IsNeutralCulture && !culture.Equals(CultureInfo.InvariantCulture); culture = culture.Parent) { }
                return Enum.TryParse(culture.EnglishName, out language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>Ends the run: the host stops driving frames.</summary>
        public static void Quit() { Host.quit = true; }

        public static void OpenURL(string url) { Console.WriteLine("Opening " + url); }
    }

    /// <summary>
    /// Whole numbers kept in a file, so a second start remembers them. The file is the PLAYERPREFS
    /// environment variable's path, else PlayerPrefs.txt in the user's local application data folder.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "PlayerPrefs.txt");

        static Dictionary<string, int> Read()
        {
            return !File.Exists(path) ? new Dictionary<string, int>()
                : File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
        }

        public static int GetInt(string key)
        {
            int value;
            return Read().TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            var values = Read();
            values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.Error.WriteLine(message); }

        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
    }

    public enum ScreenOrientation { LandscapeLeft, AutoRotation }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static ScreenOrientation orientation = ScreenOrientation.AutoRotation;
    }

    public enum FullScreenMovieControlMode { Hidden }

    public enum FullScreenMovieScalingMode { Fill }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Console.WriteLine("Playing movie " + path);
            return true;
        }
    }

    public enum KeyCode { UpArrow, DownArrow }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Host.keys.Contains(key); }
    }
}

// UnityEngine.UI and UnityEngine.Events hold nothing that the scripts call; a namespace is only seen
// from another assembly when it holds a type, hence one unused type each.
namespace UnityEngine.UI { class Unused { } }

namespace UnityEngine.Events { class Unused { } }
