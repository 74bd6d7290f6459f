// What a scene file holds, written in code: objects by name, canvases, widgets, prefabs and the references
// that several scripts share. What no two scripts share is left for the engine stand-in to fill with a blank.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
    // The game's 13 guns (each names a prefab, e.g. S<Gun>) and the sprites a body is dressed in.
    public static readonly string[] Guns = { "AK47", "DE", "Dragunov", "Glock", "Ingram", "Ithaca", "M16", "M21", "Makarov", "Mossberg", "MP5", "Remington", "Winchester" };
    public static readonly string[] BodyParts = { "Head", "Arm-1", "Arm-2", "Body", "Leg-1", "Leg-2" };

    public static GameObject Obj(string name, Transform parent = null, params Type[] components)
    {
        var g = new GameObject(name, components);
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }

    public static GameObject Obj(string name, Vector3 position, Transform parent = null, params Type[] components)
    {
        var g = Obj(name, parent, components);
        g.transform.localPosition = position;
        return g;
    }

    public static T Add<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }

    // "Main Camera" with its camera, sound and the scene's scripts.
    public static GameObject Camera(params Type[] scripts)
    {
        var cam = Obj("Main Camera", null, typeof(Camera), typeof(AudioSource), typeof(AudioListener));
        cam.tag = "MainCamera";
        foreach (var s in scripts) cam.AddComponent(s);
        return cam;
    }

    public static Canvas Canvas(string name, bool shown, Transform parent = null)
    {
        var c = Obj(name, parent, typeof(Canvas)).GetComponent<Canvas>();
        c.enabled = shown;
        return c;
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        var t = Obj(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    public static T Widget<T>(string name, Transform parent) where T : Component { return Obj(name, parent, typeof(T)).GetComponent<T>(); }

    public static Button Button(string name, Transform parent, string sprite = null)
    {
        var b = Obj(name, parent, typeof(Image), typeof(Button));
        if (sprite != null) b.GetComponent<Image>().sprite = Resources.Load<Sprite>(sprite);
        return b.GetComponent<Button>();
    }

    // The labels that a script fills, as Texts under the canvas where they are shown.
    public static void Labels(object script, Transform parent, params string[] fields)
    {
        foreach (var f in fields) Field(script, f).SetValue(script, Text(f, parent));
    }

    public static FieldInfo Field(object script, string name)
    {
        var f = script.GetType().GetField(name);
        if (f == null) throw new ArgumentException(script.GetType().Name + " has no field " + name);
        return f;
    }

    public static GameObject Prefab(Func<GameObject> build) { return Engine.Prefab(build); }

    // A script's reference to another of the scene's scripts: the one such script the scene holds.
    public static void Wire()
    {
        var scripts = Engine.Scene.Concat(Engine.Prefabs).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        var inScene = Engine.Scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        foreach (var b in scripts)
            foreach (var f in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!typeof(MonoBehaviour).IsAssignableFrom(f.FieldType) || f.FieldType.Assembly == typeof(MonoBehaviour).Assembly) continue;
                if (f.GetValue(b) is MonoBehaviour set && set) continue;
                var only = inScene.Where(s => f.FieldType.IsInstanceOfType(s)).ToList();
                if (only.Count == 1) f.SetValue(b, only[0]);
            }
    }
}
