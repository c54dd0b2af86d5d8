// Scene building in code, as the Unity editor's scene files would hold it: objects, components, inspector values,
// prefabs (active templates under an inactive holder, so they do not run but clone active), and one generic filler
// for the references a placeholder scene leaves to defaults (see Fill).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// A persistent onClick listener set in the inspector (Button -> target.method()); Instantiate re-points it at the clone.
public class OnClickCall : MonoBehaviour
{
    public Component target;
    public string method;

    void Awake() => GetComponent<Button>().onClick.AddListener(() => target.GetType().GetMethod(method).Invoke(target, null));
}

public static class Builder
{
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly List<(GameObject go, bool active)> s_Roots = new List<(GameObject, bool)>();
    static readonly HashSet<(object, string)> s_Wired = new HashSet<(object, string)>();
    static GameObject s_Prefabs;
    static readonly HashSet<Component> s_Made = new HashSet<Component>();

    // ---- objects ----
    public static GameObject Root(string name, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        s_Roots.Add((go, active));
        return go;
    }

    public static GameObject GameObject(string name, Component parent, bool active = true)
    {
        if (parent == null) return Root(name, active);
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        if (!active) go.SetActive(false);
        return go;
    }

    // A prefab asset: an active template that only Instantiate brings to life.
    public static GameObject Prefab(string name)
    {
        if (s_Prefabs == null) s_Prefabs = Root("Prefabs", false);
        return GameObject(name, s_Prefabs.transform);
    }

    public static Component Add(GameObject go, Type t)
    {
        foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
            if (!Components(go).Any(r.m_Type0.IsInstanceOfType)) Add(go, r.m_Type0);
        return (Component)typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(t).Invoke(go, null);
    }

    public static T Add<T>(GameObject go) where T : Component => (T)Add(go, typeof(T));
    public static T Child<T>(Component parent, string name = null, bool active = true) where T : Component => Add<T>(GameObject(name ?? typeof(T).Name, parent, active));

    // A page: its own object with a CanvasGroup (hidden until its controller shows it) and the controller.
    public static T Page<T>(Component parent, bool shown = false, string name = null) where T : Component
    {
        var go = GameObject(name ?? typeof(T).Name, parent);
        var g = Add<CanvasGroup>(go);
        g.alpha = shown ? 1 : 0;
        g.interactable = g.blocksRaycasts = shown;
        return Add<T>(go);
    }

    // A button object named like its UIButtonHelper class (Button first, as RequireComponent would add it).
    public static T Button<T>(Component parent, string name = null) where T : Component
    {
        var go = GameObject(name ?? typeof(T).Name, parent);
        Add<Button>(go);
        return Add<T>(go);
    }

    // A Button whose inspector onClick calls target.method().
    public static Button Call(Component parent, string name, Component target, string method)
    {
        var go = GameObject(name, parent);
        var b = Add<Button>(go);
        var c = Add<OnClickCall>(go);
        c.target = target; c.method = method;
        return b;
    }

    // An object that is clicked as a whole: a Button on it calls its own T's method.
    public static T Clickable<T>(GameObject go, string method) where T : Component
    {
        Add<Button>(go);
        var t = Add<T>(go);
        var c = Add<OnClickCall>(go);
        c.target = t; c.method = method;
        return t;
    }

    public static Text Label(Component parent, string name, string text)
    {
        var t = Child<Text>(parent, name);
        t.text = text;
        return t;
    }

    public static InputField Input(Component parent, string name) => Child<InputField>(parent, name);
    // Blank placeholder art: one world unit square, named after what it stands for.
    public static Sprite Sprite(string name) => new Sprite { name = name, rect = new Rect(0, 0, 100, 100) };
    public static Sprite[] Sprites(string name, int n) => Enumerable.Range(0, n).Select(i => Sprite(name + "[" + i + "]")).ToArray();

    // Sets a serialized field by name (in base classes too) as the inspector would; lists/arrays convert.
    public static void Set(object target, string field, object value)
    {
        FieldInfo f = Field(target.GetType(), field) ?? throw new ArgumentException(target.GetType().Name + "." + field);
        f.SetValue(target, Convert(value, f.FieldType));
        s_Wired.Add((target, field));
    }

    public static void Set(object target, params (string field, object value)[] values)
    {
        foreach (var (f, v) in values) Set(target, f, v);
    }

    static FieldInfo Field(Type t, string name)
    {
        for (; t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, All);
            if (f != null) return f;
        }
        return null;
    }

    static object Convert(object v, Type to)
    {
        if (to.IsEnum && v is int n) return Enum.ToObject(to, n);
        if (v == null || to.IsInstanceOfType(v) || !(v is IEnumerable items) || v is string) return v;
        Type e = to.IsArray ? to.GetElementType() : to.GetGenericArguments()[0];
        var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
        foreach (object i in items) list.Add(i);
        if (!to.IsArray) return list;
        Array a = Array.CreateInstance(e, list.Count);
        list.CopyTo(a, 0);
        return a;
    }

    // ---- finishing a scene: fill what was left unset, then wake the roots in order ----
    public static void Finish()
    {
        var scene = s_Roots.Select(r => r.go).Where(g => g != s_Prefabs).ToList();
        var world = Engine.Roots.Where(g => !scene.Contains(g) && g != s_Prefabs).Concat(scene).ToList();
        Fill(scene, world);
        if (s_Prefabs != null)
            foreach (Transform p in s_Prefabs.transform) Fill(new List<GameObject> { p.gameObject }, new List<GameObject> { p.gameObject });
        foreach (var (go, active) in s_Roots) if (active) go.SetActive(true);
        s_Roots.Clear(); s_Wired.Clear(); s_Made.Clear(); s_Prefabs = null;
    }

    public static IEnumerable<GameObject> Tree(GameObject go) =>
        new[] { go }.Concat(Enumerable.Range(0, go.transform.childCount).SelectMany(i => Tree(go.transform.GetChild(i).gameObject)));
    public static Component[] Components(GameObject go) => go.transform.GetComponents<Component>();
    static IEnumerable<Component> ComponentsUnder(IEnumerable<GameObject> roots) => roots.SelectMany(Tree).SelectMany(Components);

    static bool IsGame(Type t) => t.Assembly == typeof(GameController).Assembly && t.Namespace == null;

    static IEnumerable<FieldInfo> Serialized(Type type)
    {
        for (Type t = type; t != null && IsGame(t); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(All))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
                    && !f.IsDefined(typeof(HideInInspector))) yield return f;
    }

    // A placeholder scene's defaults: an unset reference gets the same object's component of that type (if it is the
    // owner's one field of that type), else for the game's own types the scene's object of that type (one built here, not a filled-in blank), else a blank new
    // one named after the field (a child object for components, a blank asset otherwise); an empty list or array gets
    // six blank items (a palette for colours; other plain values only in [SerializeField] lists, as public ones are
    // often run-time state).
    static void Fill(List<GameObject> roots, List<GameObject> scope)
    {
        var queue = new Queue<object>(ComponentsUnder(roots).Where(c => IsGame(c.GetType())));
        var done = new HashSet<object>(ReferenceEqualityComparer.Instance);
        while (queue.Count > 0)
        {
            object owner = queue.Dequeue();
            if (!done.Add(owner)) continue;
            foreach (FieldInfo f in Serialized(owner.GetType()))
            {
                if (s_Wired.Contains((owner, f.Name))) continue;
                Type t = f.FieldType;
                object v = f.GetValue(owner);
                if (typeof(Object).IsAssignableFrom(t))
                {
                    if ((Object)v != null) { if (v is ScriptableObject) queue.Enqueue(v); continue; }
                    object made = Make(t, f.Name, owner, scope, queue);
                    if (made != null) f.SetValue(owner, made);
                }
                else if ((t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && (v == null || ((IList)v).Count == 0))
                {
                    Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    Func<int, object> item = e == typeof(Color) ? i => Palette[i]
                        : typeof(Object).IsAssignableFrom(e) ? i => Make(e, f.Name + "[" + i + "]", owner, null, queue)
                        : IsGame(e) && Serialized(e).Any(x => x.FieldType == typeof(Sprite)) ? i => FillSprites(Activator.CreateInstance(e), f.Name + "[" + i + "]")
                        : e.IsValueType && f.IsDefined(typeof(SerializeField)) ? i => Activator.CreateInstance(e)
                        : null;
                    var items = item == null ? null : Enumerable.Range(0, Palette.Length).Select(item);
                    if (items != null) f.SetValue(owner, Convert(items.ToList(), t));
                }
            }
        }
    }

    // A plain item of sprites (a pair of icon and outline...): each sprite named after the item and its field.
    static object FillSprites(object o, string name)
    {
        foreach (FieldInfo f in Serialized(o.GetType()).Where(x => x.FieldType == typeof(Sprite))) f.SetValue(o, Sprite(name + "." + f.Name));
        return o;
    }

    static readonly Color[] Palette = { Color.red, Color.green, Color.blue, Color.yellow, new Color(0, 1, 1), new Color(1, 0, 1) };

    // scope null: always a new one (a list's items).
    static object Make(Type t, string name, object owner, List<GameObject> scope, Queue<object> queue)
    {
        if (t.IsAbstract) return null;
        var host = owner as Component;
        if (typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject))
        {
            if (host == null) return null;
            if (scope != null && typeof(Component).IsAssignableFrom(t) && !typeof(Transform).IsAssignableFrom(t))
            {
                Component same = Components(host.gameObject).FirstOrDefault(t.IsInstanceOfType);
                if (same != null && Serialized(owner.GetType()).Count(x => x.FieldType == t) == 1) return same;
                if (IsGame(t))
                {
                    Component found = ComponentsUnder(scope).FirstOrDefault(c => t.IsInstanceOfType(c) && !s_Made.Contains(c));
                    if (found != null) return found;
                }
            }
            GameObject go = GameObject(name, host);
            if (t == typeof(GameObject)) return go;
            if (typeof(Transform).IsAssignableFrom(t)) return go.transform;
            Component c = Add(go, t == typeof(Collider2D) ? typeof(BoxCollider2D) : t);
            s_Made.Add(c);
            queue.Enqueue(c);
            return c;
        }
        var asset = t == typeof(Sprite) ? Sprite(name) : (Object)Activator.CreateInstance(t, true);
        asset.name = owner is ScriptableObject so ? so.name + "." + name : name;
        if (asset is ScriptableObject) queue.Enqueue(asset);
        return asset;
    }
}
