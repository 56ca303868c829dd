// Stand-in for the Unity engine (not Unity's code): plain, no rendering; only the members PapaCrush calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

// Files live under <app folder>/Resources; the art files are blank placeholders.
public static class Resources
{
    private static readonly Dictionary<string, GameObject> s_prefabs = new();

    public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
    public static Object Load(string path) => Load(path, typeof(Object));

    private static Object Load(string path, Type type)
    {
        string file = FindFile(path, type);
        if (file == null)
            return null;
        string extension = Path.GetExtension(file).ToLowerInvariant();
        if (type == typeof(Object))
            type = extension == ".prefab" ? typeof(GameObject) : extension == ".json" || extension == ".txt" ? typeof(TextAsset) : type;
        if (type == typeof(GameObject))
        {
            if (!s_prefabs.TryGetValue(path, out GameObject prefab))
            {
                prefab = new GameObject(Path.GetFileNameWithoutExtension(file), false) { m_prefab = new Prefab(File.ReadAllLines(file)) };
                s_prefabs[path] = prefab;
            }
            return prefab;
        }
        // Each call builds a new TextAsset or blank asset, so two loads of one path give objects
        // that compare unequal, while Unity returns the same loaded asset; only prefabs are
        // cached, in s_prefabs. Any non-prefab file found becomes a blank instance of the
        // requested type whatever it holds, where Unity returns null unless the asset was imported
        // as that type.
        var asset = type == typeof(TextAsset) ? new TextAsset(File.ReadAllText(file)) : (Object)Activator.CreateInstance(type, true);
        asset.name = Path.GetFileNameWithoutExtension(file);
        return asset;
    }

    // <path>.<any extension>; a .prefab is preferred when a GameObject is asked for, avoided otherwise.
    private static string FindFile(string path, Type type)
    {
        string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
        string folder = Path.GetDirectoryName(full);
        string stem = Path.GetFileName(full);
        if (stem.Length == 0 || !Directory.Exists(folder))
            return null;
        string[] files = Directory.GetFiles(folder, stem + ".*")
            .Where(f => Path.GetFileNameWithoutExtension(f) == stem)
            .OrderBy(f => f, StringComparer.Ordinal).ToArray();
        bool wantPrefab = type == typeof(GameObject);
        return files.FirstOrDefault(f => type != typeof(Object) && f.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase) == wantPrefab)
            ?? files.FirstOrDefault();
    }
}

// A placeholder prefab names the root's components, the element count or names of
// array/list fields, and the fields whose objects start inactive (leading '-').
// Instantiating it fills the serialized reference fields, standing for the editor-made prefab.
internal sealed class Prefab
{
    private static readonly Dictionary<string, Type> s_types = new();
    private static readonly Dictionary<Type, FieldInfo[]> s_fields = new();

    private readonly List<string> m_components = new();
    private readonly Dictionary<string, string[]> m_elements = new();
    private readonly HashSet<string> m_inactive = new();

    internal Prefab(string[] lines)
    {
        foreach (string line in lines.Select(l => l.Trim()).Where(l => l.Length > 0 && l[0] != '#'))
        {
            string[] tokens = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string name = tokens[0].TrimStart('-');
            if (tokens[0][0] == '-')
                m_inactive.Add(name);
            else if (tokens.Length == 1)
                m_components.Add(name);
            if (tokens.Length > 1)
            {
                m_elements[name] = tokens.Length == 2 && int.TryParse(tokens[1], out int count) && count >= 0
                    ? Enumerable.Range(0, count).Select(i => name + "[" + i + "]").ToArray()
                    : tokens.Skip(1).ToArray();
            }
        }
    }

    internal GameObject Instantiate(GameObject asset)
    {
        GameObject root;
        GameObject.s_deferLifecycle++;
        try
        {
            root = new GameObject(asset.name + "(Clone)");
            foreach (string typeName in m_components)
            {
                Type type = FindType(typeName);
                if (type != null)
                    root.AddComponent(type);
                else
                    Debug.LogError("Prefab " + asset.name + ": no component type " + typeName);
            }
            foreach (Component component in root.m_components.ToArray())
                Fill(component, root, 0, new HashSet<Type>());
        }
        finally
        {
            GameObject.s_deferLifecycle--;
        }
        root.RefreshTree();
        return root;
    }

    // Fills the null (or empty, for arrays and lists) serialized fields of target.
    // A type already being filled up the chain is not filled again; depth stops at 8.
    private void Fill(object target, GameObject owner, int depth, HashSet<Type> chain)
    {
        Type type = target.GetType();
        if (depth > 8 || !chain.Add(type))
            return;
        foreach (FieldInfo field in SerializedFields(type))
        {
            Type fieldType = field.FieldType;
            object current = field.GetValue(target);
            bool inactive = m_inactive.Contains(field.Name);
            bool isList = fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>);
            Type element = fieldType.IsSZArray ? fieldType.GetElementType() : isList ? fieldType.GetGenericArguments()[0] : null;
            if (element == null)
            {
                if (current == null && Fillable(fieldType))
                    field.SetValue(target, Make(fieldType, field.Name, owner, inactive, depth, chain));
            }
            else if (Fillable(element) && !(current is IEnumerable<object> old && old.Any()))
            {
                string[] names = m_elements.GetValueOrDefault(field.Name, new string[0]);
                Array items = Array.CreateInstance(element, names.Length);
                Array.Copy(names.Select(n => Make(element, n, owner, inactive, depth, chain)).ToArray(), items, names.Length);
                field.SetValue(target, isList ? Activator.CreateInstance(fieldType, items) : items);
            }
        }
        chain.Remove(type);
    }

    private object Make(Type type, string name, GameObject owner, bool inactive, int depth, HashSet<Type> chain)
    {
        if (typeof(Object).IsAssignableFrom(type) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
        {
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
        var child = new GameObject(name) { m_activeSelf = !inactive };
        child.transform.SetParent(owner.transform, false);
        object made = type == typeof(GameObject) ? child
            : typeof(Transform).IsAssignableFrom(type) ? child.transform
            : typeof(Component).IsAssignableFrom(type) ? child.AddComponent(type)
            : Activator.CreateInstance(type, true);
        if (!ReferenceEquals(made, child))
            Fill(made, child, depth + 1, chain);
        return made;
    }

    // UnityEngine objects, and [Serializable] classes of the game's own (not .NET's, such as Dictionary).
    private static bool Fillable(Type type)
    {
        bool serializable = type.IsDefined(typeof(SerializableAttribute), false) && !type.IsArray && !typeof(Delegate).IsAssignableFrom(type)
            && !(type.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);
        return !type.IsAbstract && !type.IsValueType && (typeof(Object).IsAssignableFrom(type) || serializable)
            && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
    }

    // Public or [SerializeField] instance fields, not [NonSerialized] or readonly,
    // declared on the type or its bases outside this assembly; base fields first.
    private static FieldInfo[] SerializedFields(Type type)
    {
        if (!s_fields.TryGetValue(type, out FieldInfo[] fields))
        {
            var types = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                types.Insert(0, t);
            fields = types.SelectMany(t => t.GetFields(Object.k_Declared))
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly)
                .ToArray();
            s_fields[type] = fields;
        }
        return fields;
    }

    // By Name or FullName among the component types of the loaded assemblies; one outside this stand-in wins.
    private static Type FindType(string name)
    {
        if (!s_types.TryGetValue(name, out Type found))
        {
            Assembly engine = typeof(Object).Assembly;
            found = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a == engine || a.GetReferencedAssemblies().Any(r => r.Name == engine.GetName().Name))
                .SelectMany(a => a.GetTypes())
                .Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && (t.Name == name || t.FullName == name))
                .OrderBy(t => t.Assembly == engine).FirstOrDefault();
            if (found != null)
                s_types[name] = found;
        }
        return found;
    }
}
