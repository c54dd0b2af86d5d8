// The Unity player's part: starts the splash scene, steps the loop at a fixed 1/30 s, turns one user action per line
// into button presses, typing, touches and waiting, and prints what the screen shows. Tests call Start/Do in-process.
// Actions run inside the loop (Engine.Post), so what they start with Task.ContinueWith stays on the loop's thread.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public const float Dt = 1 / 30f;
    const int Seed = 1;

    public static void Start()
    {
        Stop();
        Engine.Reset();
        UnityEngine.Random.InitState(Seed);
        Engine.SceneLoader = Scenes.Build;
        Engine.Post(() => Scenes.Build("SplashScene"));
        Engine.Step(Dt);
    }

    // Quits as the player does: every object gets OnDisable/OnDestroy, so the game's static events let go of them.
    public static void Stop()
    {
        foreach (GameObject root in Engine.Roots) UnityEngine.Object.DestroyImmediate(root);
    }

    // Runs until the login scene's first page shows (at most 20 simulated seconds), then lets it settle.
    public static void RunUntilFirstPage()
    {
        for (int i = 0; i < 600 && UnityEngine.Object.FindObjectOfType<LoginSceneUIController>() == null; i++) Engine.Step(Dt);
        Engine.Run(3, Dt);
    }

    // Does one action and returns the screen afterwards (or one error line).
    public static string Do(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string rest = line.Trim()[words[0].Length..].Trim();
        try
        {
            switch (words[0])
            {
                case "click":
                    Button b = Find(rest, go => go.GetComponent<Button>() is Button x && x.interactable ? x : null);
                    if (b == null) return Error(line);
                    Engine.Post(b.onClick.Invoke);
                    Engine.Run(0.5f, Dt);
                    break;
                case "type":
                    InputField f = words.Length < 2 ? null : Find(words[1], go => go.GetComponent<InputField>());
                    if (f == null) return Error(line);
                    string text = rest[words[1].Length..].Trim();
                    Engine.Post(() => f.text = text);
                    Engine.Step(Dt);
                    break;
                case "select":
                    if (!Select(words)) return Error(line);
                    Engine.Run(0.5f, Dt);
                    break;
                case "tap" when words.Length == 3:
                    Touch(Point(words[1], words[2]), Point(words[1], words[2]));
                    break;
                case "drag" when words.Length >= 5 && words.Length % 2 == 1:
                    Touch(Enumerable.Range(0, words.Length / 2).Select(i => Point(words[1 + 2 * i], words[2 + 2 * i])).ToArray());
                    break;
                case "tapon":
                    GameObject t = Find(rest, go => go);
                    if (t == null) return Error(line);
                    Vector3 c = t.GetComponent<SpriteRenderer>() is SpriteRenderer r && r.sprite != null ? r.bounds.center : t.transform.position;
                    Touch(c, c);
                    break;
                case "wait" when words.Length == 2:
                    Engine.Run(ParseFloat(words[1]), Dt);
                    break;
                case "screen" when words.Length == 1:
                    break;
                default:
                    return Error(line);
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            return Error(line);
        }
        return Screen();
    }

    static string Error(string line) => "error: cannot do '" + line.Trim() + "'\n";
    static float ParseFloat(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    static Vector3 Point(string x, string y) => new Vector3(ParseFloat(x), ParseFloat(y), 0);

    // The first shown object called NAME that answers pick: its name, a component type on it, or the text it (or a
    // child of it) shows, as a user names a clone by its label.
    static T Find<T>(string name, Func<GameObject, T> pick) where T : class
    {
        if (name == "") return null;
        foreach (GameObject go in Engine.Roots.SelectMany(Shown))
            if ((go.name == name || Builder.Components(go).Any(c => c.GetType().Name == name) || Labels(go).Contains(name)) && pick(go) is T found
                && (!(found is Selectable) || Usable(go))) return found;
        return null;
    }

    static System.Collections.Generic.IEnumerable<string> Labels(GameObject go) =>
        Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject).Prepend(go)
            .Where(g => g.activeSelf).Select(g => g.GetComponent<Text>()).Where(t => t != null).Select(t => t.text);

    // A control takes input only while every CanvasGroup above it is interactable.
    static bool Usable(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
            if (t.GetComponent<CanvasGroup>() is CanvasGroup g && !g.interactable) return false;
        return true;
    }

    static bool Select(string[] words)
    {
        if (words.Length != 3) return false;
        int i = int.Parse(words[2], CultureInfo.InvariantCulture);
        if (Find(words[1], go => go.GetComponent<Dropdown>()) is Dropdown d) { Engine.Post(() => d.value = i); return true; }
        if (Find(words[1], go => go.GetComponent<UISwitchButtonItem>()) is UISwitchButtonItem s)
        {
            bool on = (bool)typeof(UISwitchButtonItem).GetField("_isOn", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(s);
            if (on != (i != 0)) Engine.Post(s.GetComponent<Button>().onClick.Invoke);
            return true;
        }
        return false;
    }

    // A touch from one world point through the next ones (a drag traces a path): press, a few moves to each next point,
    // release, one frame each, then a few frames more.
    static void Touch(params Vector3[] points)
    {
        Camera cam = Camera.main;
        Func<Vector3, Vector3> screen = p => cam != null ? cam.WorldToScreenPoint(p) : p;
        const int moves = 5;
        UnityEngine.Input.SimulateMouse(screen(points[0]), true);
        int frames = 2;
        for (int k = 1; k < points.Length; k++)
            if (points[k] != points[k - 1]) for (int i = 1; i <= moves; i++, frames++) UnityEngine.Input.SimulateMouse(screen(Vector3.Lerp(points[k - 1], points[k], i / (float)moves)), true);
        UnityEngine.Input.SimulateMouse(screen(points[^1]), false);
        Engine.Run(frames * Dt + 0.5f, Dt);
    }

    // Objects as the screen shows them: active, and not under a fully transparent CanvasGroup.
    static System.Collections.Generic.IEnumerable<GameObject> Shown(GameObject go)
    {
        if (!go.activeSelf || go.GetComponent<CanvasGroup>() is CanvasGroup g && g.alpha <= 0.01f) return Enumerable.Empty<GameObject>();
        return new[] { go }.Concat(Enumerable.Range(0, go.transform.childCount).SelectMany(i => Shown(go.transform.GetChild(i).gameObject)));
    }

    // One line per shown object that shows something: name, position, text, sprite and colour, line points, what it takes, and rotation (if any).
    public static string Screen()
    {
        var sb = new StringBuilder();
        foreach (GameObject go in Engine.Roots.SelectMany(Shown))
        {
            var parts = new System.Collections.Generic.List<string>();
            foreach (Component c in Builder.Components(go))
            {
                if (c is Behaviour be && !be.enabled || c is Renderer re && !re.enabled) continue;
                switch (c)
                {
                    case Text t when t.text != "": parts.Add(Quoted(t.text) + Colour(t.color)); break;
                    case TextMesh m when m.text != "": parts.Add(Quoted(m.text) + Colour(m.color)); break;
                    case Image i when i.sprite != null: parts.Add("<" + i.sprite.name + ">" + Colour(i.color)); break;
                    case SpriteRenderer s when s.sprite != null: parts.Add("<" + s.sprite.name + ">" + Colour(s.color)); break;
                    case SpriteMask m when m.sprite != null: parts.Add("<mask " + m.sprite.name + ">"); break;
                    case LineRenderer l: parts.Add("[line" + string.Concat(Enumerable.Range(0, l.positionCount).Select(i => l.GetPosition(i) + (l.useWorldSpace ? Vector3.zero : go.transform.position))
                        .Select(v => " " + Number(v.x) + "," + Number(v.y))) + "]"); break;
                    case InputField f: parts.Add("[input " + Quoted(f.text) + "]"); break;
                    case Dropdown d: parts.Add("[dropdown " + d.value + (d.value < d.options.Count ? " " + Quoted(d.options[d.value].text) : "") + "]"); break;
                    case Button b: parts.Add(b.interactable && Usable(go) ? "[button]" : "[button off]"); break;
                }
            }
            if (parts.Count == 0) continue;
            Vector3 p = go.transform.position;
            float z = (float)Math.Round(go.transform.eulerAngles.z) % 360; // shown from -180 to 180 degrees, anticlockwise positive
            sb.Append(go.name).Append(p.x == 0 && p.y == 0 ? "" : " @" + Number(p.x) + "," + Number(p.y)).Append(' ').AppendJoin(' ', parts)
                .Append(z == 0 ? "" : " rot " + (z > 180 ? z - 360 : z)).Append('\n');
        }
        return sb.ToString();
    }

    static string Number(float f) => Math.Round(f, 2).ToString("0.##", CultureInfo.InvariantCulture);
    static string Quoted(string s) => "\"" + s.Replace("\n", "\\n") + "\"";
    static string Colour(Color c) => c == Color.white ? "" : " #" + string.Concat(new[] { c.r, c.g, c.b, c.a }.Select(v => ((int)Math.Round(Mathf.Clamp01(v) * 255)).ToString("X2")));
}
