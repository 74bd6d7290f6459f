// Stand-in for the Unity engine (UnityEngine): Instantiate's copy of an object tree, and the blank objects that
// fill a loaded scene's empty references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Copies
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        // The fields that the engine's serializer keeps: the engine's own state, and a script's public or
        // [SerializeField] fields, never the [NonSerialized] ones.
        internal static IEnumerable<FieldInfo> Kept(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    if (t.Assembly == engine || f.IsPublic || f.IsDefined(typeof(SerializeField))) yield return f;
                }
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            var root = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>();
            var copy = CopyTree(root, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    foreach (var f in Kept(from.GetType())) f.SetValue(pair.Value, Remap(f.GetValue(from), map));
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (copy.activeInHierarchy) Engine.WakeTree(copy);
            return original is Component ? (Object)map[original] : copy;
        }

        static GameObject CopyTree(GameObject from, Transform parent, Dictionary<object, object> map)
        {
            // Copies keep the original's name, while Unity's Instantiate adds "(Clone)" to the
            // root's name.
            var to = new GameObject(from.name) { tag = from.tag };
            map[from] = to;
            if (from.transform is RectTransform) to.AddComponent<RectTransform>();
            var t = to.transform;
            t.localPosition = from.transform.localPosition;
            t.localRotation = from.transform.localRotation;
            t.localScale = from.transform.localScale;
            if (from.transform is RectTransform fr) { ((RectTransform)t).offsetMin = fr.offsetMin; ((RectTransform)t).offsetMax = fr.offsetMax; }
            if (parent != null) t.SetParent(parent, false);
            map[from.transform] = t;
            foreach (var c in from.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.go = to;
                to.components.Add(n);
                map[c] = n;
            }
            foreach (var child in from.transform.children) CopyTree(child.gameObject, t, map);
            to.active = from.activeSelf;
            return to;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out var mapped)) return mapped;
            if (value is Array a && !(a.GetType().GetElementType().IsValueType))
            {
                var b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
                return b;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var l = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) l.Add(Remap(item, map));
                return l;
            }
            if (value is Events.UnityEventBase e) return e.Copy();
            return value;
        }
    }

    // The references that a scene file would hold and no two scripts share: a blank object of the field's
    // type, named after the field, under the script's object; empty arrays; empty strings.
    static class Blanks
    {
        internal static void Fill(GameObject g)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.GetType().Assembly == typeof(Object).Assembly) continue;
                foreach (var f in Copies.Kept(b.GetType()))
                {
                    var v = f.GetValue(b);
                    if (f.FieldType == typeof(string) && v == null) f.SetValue(b, "");
                    else if (f.FieldType.IsArray && v == null) f.SetValue(b, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (typeof(Object).IsAssignableFrom(f.FieldType) && !(v is Object o && o)) f.SetValue(b, Blank(f.FieldType, f.Name, g));
                }
            }
        }

        static Object Blank(Type type, string name, GameObject owner)
        {
            if (type == typeof(GameObject)) return Child(name, owner);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.Assembly != typeof(Object).Assembly || type.IsAbstract) return null;
                var child = Child(name, owner);
                return type == typeof(Transform) ? child.transform : child.AddComponent(type);
            }
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }

        static GameObject Child(string name, GameObject owner)
        {
            var child = new GameObject(name);
            if (owner.isPrefab) { Engine.Scene.Remove(child); child.isPrefab = true; Engine.Prefabs.Add(child); }
            child.transform.SetParent(owner.transform, false);
            return child;
        }
    }
}
