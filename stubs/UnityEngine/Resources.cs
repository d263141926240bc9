// Stand-in for the Unity engine (not the real engine): Resources read from plain JSON files beside the program, and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Fixed at true, with no progress value or completion event; in Unity an operation may
        /// still be running when it is returned and reports its progress while it loads.
        /// </summary>
        public bool isDone => true;
    }

    // Loading is synchronous: the request is done when made.
    public class ResourceRequest : AsyncOperation
    {
        internal ResourceRequest(Object asset) { this.asset = asset; }
        public Object asset { get; }
    }

    // Files are <AppContext.BaseDirectory>/Resources/<path>.json: a GameObject tree or one asset.
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        static bool assembliesLoaded;
        static readonly JsonDocumentOptions docOptions = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        const BindingFlags Members = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out var cached) && cached) return cached;
            var file = Path.Combine(Root, path + ".json");
            if (!File.Exists(file)) return null;
            try { return LoadFile(path, file); }
            catch (Exception e)
            {
                cache.Remove(path);
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                if (e.Message.StartsWith("Resources/")) throw;
                throw new InvalidDataException("Resources/" + path + ".json: " + e.Message, e);
            }
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Root, path);
            // A path that names a single file rather than a folder gives an empty array here,
            // whereas Unity returns that file's assets.
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.EnumerateFiles(dir, "*.json", SearchOption.AllDirectories)
                .Select(f => Path.GetRelativePath(Root, f).Replace('\\', '/'))
                .Select(f => f.Substring(0, f.Length - 5))
                .OrderBy(p => p, StringComparer.Ordinal)
                .Select(p => Load(p) as T).Where(o => o != null).ToArray();
        }
        public static ResourceRequest LoadAsync(string path) => new ResourceRequest(Load(path));
        internal static void ClearCache() => cache.Clear();

        class Context
        {
            public string path;
            public GameObject root;
            public readonly List<(object target, JsonElement entry)> pending = new List<(object, JsonElement)>();
        }

        static Object LoadFile(string path, string file)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(file), docOptions);
            var json = doc.RootElement;
            string fileName = path.Substring(path.LastIndexOf('/') + 1);
            var ctx = new Context { path = path };
            if (json.TryGetProperty("type", out var typeName) && !json.TryGetProperty("components", out _) && !json.TryGetProperty("children", out _))
            {
                var type = FindType(typeName.GetString());
                if (type == null || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
                    throw new InvalidDataException("unknown asset type '" + typeName.GetString() + "'");
                var asset = (Object)Cloner.New(type);
                asset.name = fileName;
                cache[path] = asset;
                SetMembers(asset, json, ctx);
                return asset;
            }
            var go = Build(json, fileName, null, ctx);
            ctx.root = go;
            cache[path] = go;
            // Members are set once the whole tree exists, so object paths resolve.
            foreach (var (target, entry) in ctx.pending) SetMembers(target, entry, ctx);
            return go;
        }

        static GameObject Build(JsonElement json, string defaultName, Transform parent, Context ctx)
        {
            var go = new GameObject(json.TryGetProperty("name", out var n) ? n.GetString() : defaultName, true);
            if (json.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
            if (json.TryGetProperty("active", out var active)) go.mActive = active.GetBoolean();
            var t = go.transform;
            if (json.TryGetProperty("position", out var p)) t.localPosition = (Vector3)Convert(p, typeof(Vector3), ctx, null);
            if (json.TryGetProperty("euler", out var e)) t.localEulerAngles = (Vector3)Convert(e, typeof(Vector3), ctx, null);
            if (json.TryGetProperty("scale", out var s)) t.localScale = (Vector3)Convert(s, typeof(Vector3), ctx, null);
            if (parent != null) { t.mParent = parent; parent.children.Add(t); }
            if (json.TryGetProperty("components", out var comps))
                foreach (var entry in comps.EnumerateArray())
                {
                    var typeName = entry.GetProperty("type").GetString();
                    Component c;
                    if (typeName == "RectTransform") c = go.AddComponent<RectTransform>();
                    else if (typeName == "Transform") c = go.transform;
                    else
                    {
                        var type = FindType(typeName);
                        if (type == null || !typeof(Component).IsAssignableFrom(type)) throw new InvalidDataException("unknown component type '" + typeName + "'");
                        c = go.AddComponent(type);
                    }
                    ctx.pending.Add((c, entry));
                }
            if (json.TryGetProperty("children", out var children))
                foreach (var child in children.EnumerateArray()) Build(child, "GameObject", go.transform, ctx);
            return go;
        }

        // A simple class name in UnityEngine, UnityEngine.UI, UnityEngine.EventSystems or the global namespace.
        static Type FindType(string name)
        {
            if (typeCache.TryGetValue(name, out var type)) return type;
            var stubs = typeof(Object).Assembly;
            type = stubs.GetType("UnityEngine." + name) ?? stubs.GetType("UnityEngine.UI." + name) ?? stubs.GetType("UnityEngine.EventSystems." + name);
            type ??= SearchGlobal(name);
            if (type == null && !assembliesLoaded)
            {
                // The game's assembly may not be loaded yet: load the ones beside the program.
                assembliesLoaded = true;
                foreach (var dll in Directory.EnumerateFiles(AppContext.BaseDirectory, "*.dll"))
                    try { Assembly.Load(AssemblyName.GetAssemblyName(dll)); } catch (Exception) { }
                type = SearchGlobal(name);
            }
            if (type != null) typeCache[name] = type;
            return type;
        }

        static Type SearchGlobal(string name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic) continue;
                try { var t = asm.GetType(name); if (t != null && t.Namespace == null) return t; } catch (Exception) { }
            }
            return null;
        }

        static void SetMembers(object target, JsonElement json, Context ctx)
        {
            foreach (var prop in json.EnumerateObject())
                if (prop.Name != "type") SetMember(target, prop.Name, prop.Value, ctx);
        }

        // A field or settable property of that name, any visibility, base types included.
        static void SetMember(object target, string name, JsonElement value, Context ctx)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, Members);
                if (f != null && !f.IsLiteral) { f.SetValue(target, Convert(value, f.FieldType, ctx, f.GetValue(target))); return; }
                var p = t.GetProperty(name, Members);
                if (p != null && p.GetSetMethod(true) != null && p.GetIndexParameters().Length == 0)
                {
                    p.SetValue(target, Convert(value, p.PropertyType, ctx, p.CanRead ? p.GetValue(target) : null));
                    return;
                }
            }
            throw new InvalidDataException(target.GetType().Name + " has no field or settable property '" + name + "'");
        }

        static float F(JsonElement a, int i, float missing) => i < a.GetArrayLength() ? a[i].GetSingle() : missing;

        static object Convert(JsonElement v, Type t, Context ctx, object current)
        {
            switch (v.ValueKind)
            {
                case JsonValueKind.Null:
                    return t.IsValueType ? Activator.CreateInstance(t) : null;
                case JsonValueKind.Number:
                    if (t.IsEnum) return Enum.ToObject(t, v.GetInt64());
                    return System.Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
                case JsonValueKind.True:
                case JsonValueKind.False:
                    if (t != typeof(bool)) break;
                    return v.GetBoolean();
                case JsonValueKind.String:
                    var s = v.GetString();
                    if (t == typeof(string)) return s;
                    if (t.IsEnum) return Enum.Parse(t, s);
                    if (typeof(Object).IsAssignableFrom(t)) return Reference(s, t, ctx);
                    break;
                case JsonValueKind.Array:
                    if (t == typeof(Vector2)) return new Vector2(F(v, 0, 0), F(v, 1, 0));
                    if (t == typeof(Vector3)) return new Vector3(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0));
                    if (t == typeof(Color)) return new Color(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0), F(v, 3, 1));
                    if (t == typeof(Rect)) return new Rect(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0), F(v, 3, 0));
                    if (t == typeof(Quaternion)) return new Quaternion(F(v, 0, 0), F(v, 1, 0), F(v, 2, 0), F(v, 3, 1));
                    if (t.IsArray)
                    {
                        var et = t.GetElementType();
                        var arr = Array.CreateInstance(et, v.GetArrayLength());
                        int i = 0;
                        foreach (var el in v.EnumerateArray()) arr.SetValue(Convert(el, et, ctx, null), i++);
                        return arr;
                    }
                    if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var et = t.GetGenericArguments()[0];
                        var list = (IList)Activator.CreateInstance(t);
                        foreach (var el in v.EnumerateArray()) list.Add(Convert(el, et, ctx, null));
                        return list;
                    }
                    break;
                case JsonValueKind.Object:
                    if (typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject)) break;
                    if (typeof(Object).IsAssignableFrom(t))
                    {
                        // An embedded asset, e.g. a material in an array.
                        var at = v.TryGetProperty("type", out var tn) ? FindType(tn.GetString()) : t;
                        if (at == null || !t.IsAssignableFrom(at)) break;
                        var asset = (Object)Cloner.New(at);
                        SetMembers(asset, v, ctx);
                        return asset;
                    }
                    // A struct or [Serializable] class: its fields set the same way, assigned back.
                    var inst = current ?? Cloner.New(t);
                    SetMembers(inst, v, ctx);
                    return inst;
            }
            throw new InvalidDataException("cannot convert " + v.GetRawText() + " to " + t.Name);
        }

        // "res:PATH" loads another resource; otherwise a path in the same tree ("" is the root).
        static Object Reference(string s, Type t, Context ctx)
        {
            Object found;
            if (s.StartsWith("res:"))
            {
                found = Load(s.Substring(4));
                if (found == null) throw new InvalidDataException("missing resource '" + s.Substring(4) + "'");
            }
            else
            {
                if (ctx.root == null) throw new InvalidDataException("object path '" + s + "' outside a tree");
                var tr = s.Length == 0 ? ctx.root.transform : ctx.root.transform.Find(s);
                if (tr == null) throw new InvalidDataException("no object at path '" + s + "'");
                found = tr.gameObject;
            }
            if (t.IsInstanceOfType(found)) return found;
            if (found is GameObject go && go.GetComponent(t) is Component c) return c;
            throw new InvalidDataException("'" + s + "' has no " + t.Name);
        }
    }

    // Instantiate: a deep copy of a GameObject tree (or of an asset).
    internal static class Cloner
    {
        static readonly Assembly stubs = typeof(Object).Assembly;
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                var clone = (Object)New(original.GetType());
                CopyFields(original, clone, null);
                // The clone keeps the original's name unchanged; Unity appends "(Clone)" to the
                // name of any instantiated object.
                clone.name = original.name;
                return clone;
            }
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var copy = CopyTree(source, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            var t = copy.transform;
            t.mParent = parent;
            if (parent != null) parent.children.Add(t); else Scene.roots.Add(copy);
            if (copy.activeInHierarchy) Scene.ActivateTree(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            // The root copy keeps the source name as well, without the "(Clone)" suffix that Unity
            // adds to the root of an instantiated tree.
            var go = new GameObject(src.name, false) { tag = src.tag, mActive = src.mActive };
            if (src.transform is RectTransform) go.ReplaceTransform();
            go.transform.CopyLocal(src.transform);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)New(c.GetType());
                go.Attach(nc);
                map[c] = nc;
                pairs.Add((c, nc));
            }
            foreach (var ch in src.transform.children)
            {
                var cc = CopyTree(ch.gameObject, map, pairs);
                cc.transform.mParent = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        // Game classes: the fields Unity would serialize; the stand-in's own classes: all their state.
        internal static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool own = t.Assembly == stubs;
                foreach (var f in t.GetFields(Fields))
                    if (own || UnityField(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map, !own, 0));
            }
            if (src is Behaviour b) ((Behaviour)dst).mEnabled = b.mEnabled;
        }

        /// <summary>
        /// Only public fields count for game classes here. Unity also serializes non-public fields
        /// marked [SerializeField] and copies them on Instantiate. In this stub those fields keep
        /// whatever New gave them: constructor defaults when a parameterless constructor exists,
        /// otherwise zeroes.
        /// </summary>
        static bool UnityField(FieldInfo f) => f.IsPublic && !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType);

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.Assembly == stubs) return t.IsValueType;
            if (t.Assembly == typeof(object).Assembly) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        // References into the copied tree are mapped to the copy; arrays, lists and serializable values are new.
        static object CopyValue(object v, Dictionary<Object, Object> map, bool unity, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map != null && map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate || depth > 10) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, unity, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map, unity, depth + 1));
                return nl;
            }
            if (!unity && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return Activator.CreateInstance(t, v);
            if (t.Assembly == stubs || t.Assembly == typeof(object).Assembly) return v;
            if (!t.IsValueType && (!unity || !t.IsDefined(typeof(SerializableAttribute), false))) return v;
            var clone = memberwiseClone.Invoke(v, null);
            for (var k = t; k != null && k != typeof(object) && k != typeof(ValueType); k = k.BaseType)
                foreach (var f in k.GetFields(Fields))
                    if (!f.IsStatic && (!unity || UnityField(f))) f.SetValue(clone, CopyValue(f.GetValue(v), map, unity, depth + 1));
            return clone;
        }
    }
}
