// Stand-in for NGUI, the UI kit the scenes are made with: the label, sprite, button, anchor, position tween
// and localization members that the scripts call. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UISprite : MonoBehaviour
{
    public Color color = Color.white;
    public float fillAmount = 1f;
}

public class UIAnchor : MonoBehaviour
{
    public Camera uiCamera;
}

public class UIButton : MonoBehaviour
{
    /// <summary>The button being tapped, while its handler runs.</summary>
    public static UIButton current;

    /// <summary>What a tap calls: this method, by SendMessage, on the target object.</summary>
    public GameObject target;
    public string functionName;

    /// <summary>A tap reaches only an active button whose BoxCollider is enabled.</summary>
    public bool Tap()
    {
        var box = GetComponent<BoxCollider>();
        if (!gameObject.activeInHierarchy || box == null || !box.enabled) return false;
        current = this;
        try { target.SendMessage(functionName); }
        finally { current = null; }
        return true;
    }
}

public class TweenPosition : MonoBehaviour
{
    Vector3 from, to;
    float duration, start;

    /// <summary>Moves the object's localPosition to the target over the duration.</summary>
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        var tween = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
        tween.from = go.transform.localPosition;
        tween.to = pos;
        tween.duration = duration;
        tween.start = Time.time;
        tween.enabled = true;
        return tween;
    }

    void Update()
    {
        float f = duration <= 0 ? 1 : Mathf.Clamp((Time.time - start) / duration, 0, 1);
        transform.localPosition = from + (to - from) * f;
        if (f >= 1) enabled = false;
    }
}

/// <summary>
/// Texts by key and language, from the game's Localization.csv beside the program: a header row
/// "KEY,language,language…", then a row a key.
/// </summary>
public static class Localization
{
    static Dictionary<string, string[]> rows;
    static string[] languages;

    public static string language = "English";

    static void Load()
    {
        var lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Localization.csv"));
        languages = lines[0].Split(',');
        rows = lines.Skip(1).Where(l => l.Length > 0).Select(l => l.Split(',')).ToDictionary(r => r[0]);
    }

    /// <summary>The key's text in the selected language, or the key itself where there is none.</summary>
    public static string Get(string key)
    {
        if (rows == null) Load();
        string[] row;
        int column = Array.IndexOf(languages, language);
        return column > 0 && rows.TryGetValue(key, out row) && column < row.Length && row[column].Length > 0 ? row[column] : key;
    }
}
