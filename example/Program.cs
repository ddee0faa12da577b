// The host program: it plays the engine's part for the game's scripts. It opens scene 0, then reads typed
// commands, one a line, until quit, the end of input or Application.Quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const string Usage = "Commands: tap NAME, wait SECONDS, headset RECEIVER VALUE, key NAME SECONDS, load N, screen, quit";

    /// <summary>
    /// Start runs once before the loop. Host.quit is checked before each read, so a command that
    /// ends the application stops the loop without waiting for more input. A line of just quit,
    /// with any spaces around it, also ends the loop.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            Execute(line);
    }

    /// <summary>A fresh start: the engine forgets everything, the scenes are registered and scene 0 opens.</summary>
    public static void Start()
    {
        // The order matters. The engine and the headset link are cleared first. Register must add
        // scene 0's builder before LoadScene(0) asks for it. The final Step lets a frame pass, so
        // the new scene's scripts have run before the first command.
        Host.Reset();
        HeadsetActivity.current.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
        Host.Step();
    }

    public static void Execute(string line)
    {
        // A null separator splits on any whitespace and RemoveEmptyEntries drops the gaps, so "
        // wait   1.5 " gives the two words wait and 1.5, and a blank line gives none.
        var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length == 0 ? "" : words[0])
            {
                case "":
                    break;
                case "tap":
                    // A missing argument makes words[1] throw IndexOutOfRangeException, which the
                    // filter below turns into the usage text.
                    Tap(words[1]);
                    break;
                case "wait":
                    Host.Run(Seconds(words[1]));
                    break;
                case "headset":
                    // The value is every word after the receiver, joined by single spaces, so
                    // "headset R a   b" sends R the value "a b". Send returns false until the
                    // activity's connectBluetooth has run. A frame passes either way.
                    if (!HeadsetActivity.current.Send(words[1], string.Join(" ", words.Skip(2))))
                        Console.WriteLine("The headset link is not open");
                    Host.Step();
                    break;
                case "key":
                    // An unknown key name throws ArgumentException. The key is held for the whole
                    // run and released after it.
                    var key = Enum.Parse<KeyCode>(words[1]);
                    Host.HoldKey(key, true);
                    Host.Run(Seconds(words[2]));
                    Host.HoldKey(key, false);
                    break;
                case "load":
                    // A non-numeric index throws FormatException, which is caught below.
                    SceneManager.LoadScene(int.Parse(words[1]));
                    Host.Step();
                    break;
                case "screen":
                    // Only the active scene's roots are printed, each as the top of its own
                    // indented tree.
                    foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects()) Print(root.transform, 0);
                    break;
                default:
                    Console.WriteLine(Usage);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Console.WriteLine(Usage);
        }
    }

    /// <summary>
    /// The invariant culture keeps the dot as the decimal mark whatever the machine's locale, so
    /// 0.5 is half a second everywhere.
    /// </summary>
    static float Seconds(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>The object and all below it, active or not.</summary>
    public static IEnumerable<GameObject> All(Transform t)
    {
        // Pre-order walk: the object itself, then each child's whole subtree in child order.
        // activeSelf is never consulted, so hidden parts are included.
        return new[] { t.gameObject }.Concat(Enumerable.Range(0, t.childCount).SelectMany(i => All(t.GetChild(i))));
    }

    /// <summary>Taps the first active button of that name whose collider is on, and lets a frame pass.</summary>
    static void Tap(string name)
    {
        // Inactive objects are searched too, so a name that repeats across hidden panels matches
        // every copy. Any stops at the first Tap that returns true, so at most one button is
        // tapped, and a frame passes only then.
        var buttons = SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(g => All(g.transform))
            .Where(g => g.name == name).Select(g => g.GetComponent<UIButton>()).Where(b => b != null).ToList();
        if (buttons.Any(b => b.Tap())) Host.Step();
        else Console.WriteLine("No active button " + name);
    }

    /// <summary>One line an active object, indented under its parent, with what it shows.</summary>
    static void Print(Transform t, int depth)
    {
        var go = t.gameObject;
        // Returning here also skips every child, since the recursion comes after.
        if (!go.activeSelf) return;
        var shown = new List<string>();
        if (t.localPosition != Vector3.zero) shown.Add("at " + t.localPosition);
        if (t.localEulerAngles != Vector3.zero) shown.Add("rotation " + t.localEulerAngles);
        var label = go.GetComponent<UILabel>();
        // Continuation lines of a multi-line label are indented two spaces past the object's own
        // line; at depth 1, each newline is followed by four spaces.
        if (label != null && !string.IsNullOrEmpty(label.text)) shown.Add("\"" + label.text.Replace("\n", "\n" + new string(' ', 2 * depth + 2)) + "\"");
        var sprite = go.GetComponent<UISprite>();
        // The fill shows only when below 1, to three decimals: 0.25 prints as fill 0.250.
        if (sprite != null) shown.Add("colour " + sprite.color + (sprite.fillAmount < 1 ? " fill " + sprite.fillAmount.ToString("F3", CultureInfo.InvariantCulture) : ""));
        var box = go.GetComponent<BoxCollider>();
        // Flagged only for a button whose BoxCollider exists and is disabled.
        if (go.GetComponent<UIButton>() != null && box != null && !box.enabled) shown.Add("not tappable");
        var animator = go.GetComponent<Animator>();
        // Only the bools that are true are listed, each as its name followed by on.
        if (animator != null) shown.AddRange(animator.parameters.Where(p => animator.GetBool(p.name)).Select(p => p.name + " on"));
        var animation = go.GetComponent<Animation>();
        if (animation != null && animation.isPlaying) shown.Add("animating");
        var audio = go.GetComponent<AudioSource>();
        if (audio != null && audio.isPlaying) shown.Add("playing " + audio.clip.name);
        var body = go.GetComponent<Rigidbody>();
        if (body != null && body.angularVelocity != Vector3.zero) shown.Add("spin " + body.angularVelocity);
        var renderer = go.GetComponent<Renderer>();
        if (renderer != null) shown.AddRange(Describe(renderer));
        var mesh = go.GetComponent<MeshFilter>();
        // Shows the y of the last eight vertices, rounded to whole numbers. With fewer than eight,
        // the Skip count is negative and every vertex is shown. An empty mesh is skipped by the
        // check above.
        if (mesh != null && mesh.mesh.vertices.Length > 0)
            shown.Add("line heights " + string.Join(" ", mesh.mesh.vertices.Skip(mesh.mesh.vertices.Length - 8).Select(v => v.y.ToString("F0", CultureInfo.InvariantCulture))));
        Console.WriteLine(new string(' ', 2 * depth) + go.name + (shown.Count > 0 ? ": " + string.Join(", ", shown) : ""));
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1);
    }

    static IEnumerable<string> Describe(Renderer renderer)
    {
        var m = renderer.sharedMaterial;
        // A disabled renderer is reported even with no material. The material's properties follow
        // only when a material is set, and each only when it differs from its default.
        if (!renderer.enabled) yield return "hidden";
        if (m == null) yield break;
        if (m.GetTextureOffset("_MainTex") != Vector2.zero) yield return "texture offset " + m.GetTextureOffset("_MainTex");
        if (m.GetColor("_Color") != default(Color)) yield return "colour " + m.GetColor("_Color");
        if (m.GetColor("_TintColor") != default(Color)) yield return "tint " + m.GetColor("_TintColor");
        // Floats are stored by property ID, so the name goes through PropertyToID first.
        float motion = m.GetFloat(Shader.PropertyToID("_MotionAmount"));
        if (motion != 0) yield return "motion amount " + motion.ToString("F3", CultureInfo.InvariantCulture);
    }
}
