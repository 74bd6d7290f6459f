// The player's hands and eyes: the start's commands (call, set, click, key, press, release, wait, show).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Carries out one text command per Do call against the running scene, and writes what show reports
/// to the given writer. Do splits the line into a command word and the rest: call and set find a
/// component with Find and one of its members by reflection, click, press and release go through
/// objects found by name, and key and wait go to Engine. After acting, call, set, click, key, press
/// and release each run Engine.Frame, so effects land before the next line. show renders with
/// ShowScene or ShowComponent, both of which describe objects through Value.
/// </summary>
public class Player
{
    readonly TextWriter output;

    public Player(TextWriter output) { this.output = output; }

    public void Do(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with # are skipped, so command scripts can hold comments.
        if (line.Length == 0 || line.StartsWith("#")) return;
        // Only the first space splits: "set Menu.field a b" gives the command set and the rest
        // "Menu.field a b".
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "call": Call(rest); break;
            case "set": Set(rest); break;
            case "click": Click(rest); break;
            case "key": Engine.PressKey(rest); Engine.Frame(); break;
            case "press": Pointer(rest, true); break;
            case "release": Pointer(rest, false); break;
            // Invariant culture makes "1.5" parse the same on any machine locale.
            case "wait": Engine.Wait(float.Parse(rest, CultureInfo.InvariantCulture)); break;
            // A bare show prints the whole scene; show with a spec prints that one component.
            case "show": output.Write(rest.Length == 0 ? ShowScene() : ShowComponent(rest)); break;
            default: throw new ArgumentException("unknown command '" + words[0] + "' (call, set, click, key, press, release, wait, show)");
        }
    }

    // "Component" or "Component#2": the first (second) such component on an active object in the scene.
    public static Component Find(string spec)
    {
        string[] parts = spec.Split('#');
        // Counting is one-based, so "Text#2" takes the second match; the match is on the type's
        // short Name, in Engine.Scene order and then component order.
        int nth = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        var found = Engine.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => c.GetType().Name == parts[0]).ToList();
        if (found.Count < nth) throw new ArgumentException("no active " + spec + " in the scene");
        return found[nth - 1];
    }

    static (Component, string) Member(string spec)
    {
        // The split is at the last dot, so "Slider#2.value" gives the spec Slider#2 and the member
        // value; a member name cannot contain a dot.
        int dot = spec.LastIndexOf('.');
        if (dot < 0) throw new ArgumentException("say Component.member");
        return (Find(spec.Substring(0, dot)), spec.Substring(dot + 1));
    }

    // A tap on a button, toggle or dropdown: calls that public method.
    void Call(string rest)
    {
        // Arguments are the space-separated words after the member, so no single argument can
        // contain a space.
        string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var (c, name) = Member(words[0]);
        if (c is SQL) throw new ArgumentException("no button calls the save");
        var args = words.Skip(1).ToArray();
        // The overload is chosen by argument count alone: the first public method with that name
        // and count is taken, inherited ones included.
        var m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
        if (m == null) throw new ArgumentException(c.GetType().Name + " has no public " + name + " taking " + args.Length + " values");
        var values = m.GetParameters().Select((p, i) => Argument(args[i], p.ParameterType)).ToArray();
        try { m.Invoke(c, values); }
        catch (TargetInvocationException e) { throw e.InnerException; }
        Engine.Frame();
    }

    // A value as the method takes it; an object (such as the button tapped) by its name.
    static object Argument(string value, Type type)
    {
        // Every type except GameObject goes through Convert.ChangeType with invariant culture,
        // which covers numbers, bools and strings.
        if (type != typeof(GameObject)) return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        var g = GameObject.Find(value);
        if (g == null) throw new ArgumentException("no active object " + value);
        return g;
    }

    // A tap on the button of that name whose listeners the scripts added: they run if the button is on.
    void Click(string name)
    {
        var g = GameObject.Find(name);
        var b = g == null ? null : g.GetComponent<Button>();
        if (b == null) throw new ArgumentException("no active button " + name);
        // A button that is disabled or not interactable is passed over silently, yet the frame
        // still advances.
        if (b.enabled && b.interactable) b.onClick.Invoke();
        Engine.Frame();
    }

    // Typing into an InputField, flipping a Toggle, moving a Slider or Dropdown that the component's field names.
    void Set(string rest)
    {
        string[] words = rest.Split(' ', 2);
        var (c, name) = Member(words[0]);
        string value = words.Length > 1 ? words[1] : "";
        // GetField with no binding flags finds public fields only.
        var f = c.GetType().GetField(name);
        if (f == null) throw new ArgumentException(c.GetType().Name + " has no public field " + name);
        object target = f.GetValue(c);
        if (target is InputField input) input.text = value;
        else if (target is Toggle toggle) toggle.isOn = bool.Parse(value);
        else if (target is Slider slider) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        else if (target is Dropdown drop) drop.value = Option(drop, value);
        else throw new ArgumentException(c.GetType().Name + "." + name + " is no InputField, Toggle, Slider or Dropdown: nothing to type into");
        Engine.Frame();
    }

    static int Option(Dropdown drop, string value)
    {
        int i = drop.options.FindIndex(o => o.text == value);
        // An option's text wins over an index: with options A|B|C, "B" gives 1 and "2" gives 2,
        // but an option whose text is "2" would be chosen by its text first.
        return i >= 0 ? i : int.Parse(value);
    }

    void Pointer(string name, bool down)
    {
        var g = GameObject.Find(name);
        if (g == null) throw new ArgumentException("no active object " + name);
        // ToList copies the component list first, so a handler that adds or removes components
        // does not disturb the loop; each handler gets a fresh PointerEventData.
        foreach (var c in g.components.ToList())
        {
            if (down && c is IPointerDownHandler d) d.OnPointerDown(new PointerEventData());
            if (!down && c is IPointerUpHandler u) u.OnPointerUp(new PointerEventData());
        }
        Engine.Frame();
    }

    // The scene and its shown canvases, with what each shows.
    public static string ShowScene()
    {
        var s = new System.Text.StringBuilder();
        s.AppendLine("Scene " + Engine.SceneIndex + " " + Engine.SceneName + "  (time " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s, x" + Time.timeScale + ")");
        // Only top-level canvases get a header: a canvas with a Canvas anywhere above it is
        // printed by Shown inside its parent's listing.
        foreach (var canvas in Engine.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Canvas>()
            .Where(c => c.enabled && (c.transform.parent == null || c.transform.parent.GetComponentInParent<Canvas>() == null)))
        {
            s.AppendLine("[" + canvas.name + "]");
            Shown(canvas.transform, s, 1);
        }
        return s.ToString();
    }

    static void Shown(Transform t, System.Text.StringBuilder s, int depth)
    {
        foreach (var child in t.children)
        {
            var g = child.gameObject;
            // An inactive child, or one with a disabled Canvas, is skipped together with its whole
            // subtree.
            if (!g.activeSelf) continue;
            var canvas = g.GetComponent<Canvas>();
            if (canvas != null && !canvas.enabled) continue;
            // The first of the object's components that is any of these kinds stands for the whole
            // object.
            var widget = g.components.FirstOrDefault(c => c is Text || c is Toggle || c is Slider || c is InputField || c is Dropdown || c is Button || c is Image);
            int next = depth;
            if (widget != null && (!(widget is Behaviour b) || b.enabled))
            {
                string value = Value(widget);
                // An Image with no sprite and full fill yields an empty value and is left out;
                // when nothing is printed, its children stay at the same depth instead of being
                // indented one more level.
                if (!(widget is Image) || value != "") { s.AppendLine(new string(' ', depth * 2) + g.name + ": " + value); next++; }
            }
            Shown(child, s, next);
        }
    }

    // Each UI field of the component with its value, and its plain values.
    public static string ShowComponent(string spec)
    {
        var c = Find(spec);
        var s = new System.Text.StringBuilder();
        s.AppendLine(c.GetType().Name + " on " + c.name);
        // Only public instance fields are listed. Objects are rendered through Value, and objects
        // that test false or null references of object or string type show as none; other
        // references such as lists are skipped.
        foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            object v = f.GetValue(c);
            string text;
            if (v is Object o) text = !o ? "none" : Value(o);
            else if (v is string || v is ValueType) text = Convert.ToString(v, CultureInfo.InvariantCulture);
            else if (v == null && (typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(string))) text = "none";
            else continue;
            s.AppendLine("  " + f.Name + " = " + text);
        }
        return s.ToString();
    }

    public static string Value(Object o)
    {
        // The hidden suffix is added when the object is inactive in the hierarchy, or when a
        // component's object is inactive or the component is a disabled Behaviour.
        string shown = o is GameObject go ? (go.activeInHierarchy ? "" : " (hidden)")
            : o is Component c ? (c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled) ? "" : " (hidden)") : "";
        // The specific kinds come before the Behaviour case, which catches any remaining component
        // as on or off.
        switch (o)
        {
            // Carriage returns are dropped and each newline becomes " / ", so "a\r\nb" shows as "a
            // / b".
            case Text t: return "\"" + t.text.Replace("\r", "").Replace("\n", " / ") + "\"" + shown;
            case Toggle t: return (t.isOn ? "on" : "off") + shown;
            case Slider t: return t.value.ToString(CultureInfo.InvariantCulture) + " of " + t.maxValue.ToString(CultureInfo.InvariantCulture) + shown;
            case InputField t: return "[" + t.text + "]" + shown;
            case Dropdown t: return "<" + (t.captionText ? t.captionText.text : t.value.ToString()) + "> of " + string.Join("|", t.options.Select(x => x.text)) + shown;
            // Fill is shown only below 1, with up to two decimals: 0.5 appears as " fill 0.5".
            case Image t: return (t.sprite ? "sprite " + t.sprite.name : "") + (t.fillAmount < 1 ? " fill " + t.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "") + shown;
            case Canvas _: return shown == "" ? "shown" : "hidden";
            case Button t: return "button" + (t.interactable ? "" : " (disabled)") + shown;
            case SpriteRenderer t: return (t.sprite ? "sprite " + t.sprite.name : "no sprite") + shown;
            case AudioSource t: return (t.clip ? t.clip.name : "no clip") + (t.isPlaying ? " playing" : "") + shown;
            case Behaviour _: return shown == "" ? "on" : "off";
            case GameObject g: return g.isPrefab ? "prefab" : shown == "" ? "shown" : "hidden";
            default: return o.name + shown;
        }
    }
}
