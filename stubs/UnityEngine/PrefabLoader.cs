// Stand-in for the Unity engine: reads a prefab file (the stand-in's JSON view format, see DESIGN.md "Prefab
// files") into a GameObject tree held as an asset: not live until instantiated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEditor;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>(StringComparer.Ordinal);
        static readonly object Fail = new object();

        sealed class Context
        {
            public string AssetPath;
            public GameObject Root;
            public readonly List<KeyValuePair<object, JsonElement>> Pending = new List<KeyValuePair<object, JsonElement>>();
            public readonly List<Component> All = new List<Component>();
        }

        internal static GameObject Load(string file, string assetPath)
        {
            Context ctx = new Context { AssetPath = assetPath };
            try
            {
                var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options))
                {
                    if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    {
                        Debug.LogError("Prefab " + assetPath + ": the file is not a JSON object");
                        return null;
                    }
                    ctx.Root = BuildNode(doc.RootElement, null, ctx);
                    // Paths resolve once the whole tree is there.
                    foreach (var p in ctx.Pending)
                    {
                        ApplyFields(p.Key, p.Key.GetType(), p.Value, ctx);
                    }
                }
            }
            catch (JsonException e)
            {
                Debug.LogError("Prefab " + assetPath + ": bad JSON: " + e.Message);
                return null;
            }
            foreach (Component c in ctx.All)
            {
                Serializer.FillDefaults(c, 0);
            }
            return ctx.Root;
        }

        internal static Type FindType(string name)
        {
            lock (s_Types)
            {
                Type t;
                if (s_Types.TryGetValue(name, out t))
                {
                    return t;
                }
                t = Search(name);
                if (t == null && !s_AllLoaded)
                {
                    // The game's assembly may not be loaded yet when the first prefab is read.
                    s_AllLoaded = true;
                    LoadAllAssemblies();
                    t = Search(name);
                }
                if (t != null)
                {
                    s_Types[name] = t;
                }
                return t;
            }
        }

        static bool s_AllLoaded;

        static Type Search(string name)
        {
            if (name.IndexOf(',') >= 0)
            {
                return Type.GetType(name, false);
            }
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name, false);
                if (t != null)
                {
                    return t;
                }
            }
            return null;
        }

        // Loads what the running program references (transitively) and the assemblies beside it.
        static void LoadAllAssemblies()
        {
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry != null)
            {
                queue.Enqueue(entry);
            }
            while (queue.Count > 0)
            {
                Assembly a = queue.Dequeue();
                if (!seen.Add(a.FullName))
                {
                    continue;
                }
                foreach (AssemblyName r in a.GetReferencedAssemblies())
                {
                    if (seen.Contains(r.FullName))
                    {
                        continue;
                    }
                    try
                    {
                        queue.Enqueue(Assembly.Load(r));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            try
            {
                foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    try
                    {
                        AssemblyName n = AssemblyName.GetAssemblyName(dll);
                        if (!seen.Contains(n.FullName))
                        {
                            seen.Add(n.FullName);
                            Assembly.Load(n);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (IOException)
            {
            }
        }

        static string Str(JsonElement node, string key)
        {
            JsonElement e;
            return node.TryGetProperty(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : null;
        }

        static GameObject BuildNode(JsonElement node, Transform parent, Context ctx)
        {
            string name = Str(node, "name");
            GameObject go;
            string nested = Str(node, "prefab");
            if (nested != null)
            {
                // A node that is a copy of another prefab (its own keys add to it).
                GameObject source = AssetDatabase.LoadAssetAtPath<GameObject>(nested.TrimStart('@'));
                if (source == null)
                {
                    Debug.LogError("Prefab " + ctx.AssetPath + ": nested prefab '" + nested + "' not found");
                    go = new GameObject(name ?? "GameObject", false);
                    go.m_IsAsset = true;
                    go.m_Transform.SetParentRaw(parent);
                }
                else
                {
                    Dictionary<Object, Object> map;
                    go = Serializer.CloneHierarchy(source, parent, false, null, null, out map, true);
                    go.name = name ?? source.name;
                }
            }
            else
            {
                go = new GameObject(name ?? "GameObject", false);
                go.m_IsAsset = true;
                go.m_Transform.SetParentRaw(parent);
            }

            JsonElement e;
            if (node.TryGetProperty("active", out e) && (e.ValueKind == JsonValueKind.False || e.ValueKind == JsonValueKind.True))
            {
                go.m_ActiveSelf = e.GetBoolean();
            }
            if (node.TryGetProperty("tag", out e) && e.ValueKind == JsonValueKind.String)
            {
                go.tag = e.GetString();
            }
            if (node.TryGetProperty("layer", out e) && e.ValueKind == JsonValueKind.Number)
            {
                go.layer = e.GetInt32();
            }

            if (node.TryGetProperty("components", out e) && e.ValueKind == JsonValueKind.Array)
            {
                // An entry takes over a component of exactly its type that is already there and not yet taken
                // (one [RequireComponent] added, or one of a nested prefab); otherwise it adds one.
                List<Component> taken = new List<Component>();
                foreach (JsonElement c in e.EnumerateArray())
                {
                    string typeName = Str(c, "type");
                    Type type = typeName != null ? FindType(typeName) : null;
                    if (type == null || !typeof(Component).IsAssignableFrom(type))
                    {
                        Debug.LogError("Prefab " + ctx.AssetPath + ": unknown component type '" + typeName + "' on '" + go.name + "', skipped");
                        continue;
                    }
                    Component comp = null;
                    if (typeof(Transform).IsAssignableFrom(type))
                    {
                        comp = go.m_Transform;
                    }
                    else
                    {
                        foreach (Component existing in go.m_Components)
                        {
                            if (existing.GetType() == type && !taken.Contains(existing))
                            {
                                comp = existing;
                                break;
                            }
                        }
                        if (comp == null)
                        {
                            comp = Components.Add(go, type, null);
                        }
                    }
                    if (comp == null)
                    {
                        continue;
                    }
                    taken.Add(comp);
                    ctx.Pending.Add(new KeyValuePair<object, JsonElement>(comp, c));
                }
                foreach (Component c in go.m_Components)
                {
                    if (!ctx.All.Contains(c))
                    {
                        ctx.All.Add(c);
                    }
                }
            }

            if (node.TryGetProperty("children", out e) && e.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement child in e.EnumerateArray())
                {
                    if (child.ValueKind == JsonValueKind.Object)
                    {
                        BuildNode(child, go.m_Transform, ctx);
                    }
                }
            }
            return go;
        }

        // Sets each key of the JSON object on the field of that name (public or [SerializeField], on the type or
        // a base), else on a settable public property of that name.
        static void ApplyFields(object target, Type type, JsonElement json, Context ctx)
        {
            foreach (JsonProperty p in json.EnumerateObject())
            {
                if (p.Name == "type")
                {
                    continue;
                }
                if (p.Name == "enabled" && target is Behaviour && (p.Value.ValueKind == JsonValueKind.True || p.Value.ValueKind == JsonValueKind.False))
                {
                    ((Behaviour)target).m_Enabled = p.Value.GetBoolean();
                    continue;
                }
                FieldInfo f = Serializer.FindField(type, p.Name);
                if (f != null)
                {
                    if (f.IsInitOnly)
                    {
                        continue;
                    }
                    object v = Convert(p.Value, f.FieldType, ctx, type.Name + "." + p.Name);
                    if (!ReferenceEquals(v, Fail))
                    {
                        f.SetValue(target, v);
                    }
                    continue;
                }
                // Falling back to a public settable property goes beyond Unity's serializer, which
                // reads only fields and never properties.
                PropertyInfo prop = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
                if (prop != null && prop.CanWrite && prop.GetIndexParameters().Length == 0)
                {
                    if (typeof(UnityEventBase).IsAssignableFrom(prop.PropertyType))
                    {
                        continue;
                    }
                    object v = Convert(p.Value, prop.PropertyType, ctx, type.Name + "." + p.Name);
                    if (!ReferenceEquals(v, Fail))
                    {
                        try
                        {
                            prop.SetValue(target, v);
                        }
                        catch (TargetInvocationException ex)
                        {
                            Debug.LogError("Prefab " + ctx.AssetPath + ": setting " + type.Name + "." + p.Name + " failed: " +
                                           (ex.InnerException ?? ex).Message);
                        }
                    }
                    continue;
                }
                Debug.LogWarning("Prefab " + ctx.AssetPath + ": " + type.FullName + " has no serialized field '" + p.Name + "'");
            }
        }

        static object Convert(JsonElement v, Type t, Context ctx, string where)
        {
            try
            {
                object r = ConvertCore(v, t, ctx, where);
                if (ReferenceEquals(r, Fail))
                {
                    Debug.LogWarning("Prefab " + ctx.AssetPath + ": cannot read " + v.GetRawText() + " as " + t.Name + " for " + where);
                }
                return r;
            }
            catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is OverflowException || e is ArgumentException)
            {
                Debug.LogWarning("Prefab " + ctx.AssetPath + ": cannot read " + v.GetRawText() + " as " + t.Name + " for " + where + ": " + e.Message);
                return Fail;
            }
        }

        static float F(JsonElement v)
        {
            if (v.ValueKind == JsonValueKind.String)
            {
                return float.Parse(v.GetString(), CultureInfo.InvariantCulture);
            }
            return v.GetSingle();
        }

        static float Get(JsonElement v, int index, string name, float def)
        {
            if (v.ValueKind == JsonValueKind.Array)
            {
                return index < v.GetArrayLength() ? F(v[index]) : def;
            }
            JsonElement e;
            return v.TryGetProperty(name, out e) ? F(e) : def;
        }

        static object ConvertCore(JsonElement v, Type t, Context ctx, string where)
        {
            if (v.ValueKind == JsonValueKind.Null)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (v.ValueKind != JsonValueKind.String)
                {
                    return Fail;
                }
                return Reference(v.GetString(), t, ctx, where);
            }
            if (t == typeof(string))
            {
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            }
            if (t == typeof(bool))
            {
                if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False)
                {
                    return v.GetBoolean();
                }
                if (v.ValueKind == JsonValueKind.Number)
                {
                    return v.GetDouble() != 0;
                }
                return bool.Parse(v.GetString());
            }
            if (t.IsEnum)
            {
                if (v.ValueKind == JsonValueKind.Number)
                {
                    return Enum.ToObject(t, v.GetInt64());
                }
                return Enum.Parse(t, v.GetString(), true);
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                string s = v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
                return System.Convert.ChangeType(s.Length > 0 && t != typeof(float) && t != typeof(double) && t != typeof(decimal) && s.Contains(".")
                                                     ? (object)double.Parse(s, CultureInfo.InvariantCulture)
                                                     : s, t, CultureInfo.InvariantCulture);
            }
            if (t == typeof(Color))
            {
                if (v.ValueKind == JsonValueKind.String)
                {
                    Color c;
                    return ColorUtility.TryParseHtmlString(v.GetString(), out c) ? (object)c : Fail;
                }
                return new Color(Get(v, 0, "r", 0f), Get(v, 1, "g", 0f), Get(v, 2, "b", 0f), Get(v, 3, "a", 1f));
            }
            if (t == typeof(Color32))
            {
                if (v.ValueKind == JsonValueKind.String)
                {
                    Color c;
                    return ColorUtility.TryParseHtmlString(v.GetString(), out c) ? (object)(Color32)c : Fail;
                }
                return new Color32((byte)Get(v, 0, "r", 0f), (byte)Get(v, 1, "g", 0f), (byte)Get(v, 2, "b", 0f), (byte)Get(v, 3, "a", 255f));
            }
            if (t == typeof(Vector2))
            {
                return new Vector2(Get(v, 0, "x", 0f), Get(v, 1, "y", 0f));
            }
            if (t == typeof(Vector3))
            {
                return new Vector3(Get(v, 0, "x", 0f), Get(v, 1, "y", 0f), Get(v, 2, "z", 0f));
            }
            if (t == typeof(Vector4))
            {
                return new Vector4(Get(v, 0, "x", 0f), Get(v, 1, "y", 0f), Get(v, 2, "z", 0f), Get(v, 3, "w", 0f));
            }
            if (t == typeof(Vector2Int))
            {
                return new Vector2Int((int)Get(v, 0, "x", 0f), (int)Get(v, 1, "y", 0f));
            }
            if (t == typeof(Quaternion))
            {
                if (v.ValueKind == JsonValueKind.Array && v.GetArrayLength() == 3)
                {
                    return Quaternion.Euler(Get(v, 0, "x", 0f), Get(v, 1, "y", 0f), Get(v, 2, "z", 0f));
                }
                return new Quaternion(Get(v, 0, "x", 0f), Get(v, 1, "y", 0f), Get(v, 2, "z", 0f), Get(v, 3, "w", 1f));
            }
            if (t == typeof(Rect))
            {
                return new Rect(Get(v, 0, "x", 0f), Get(v, 1, "y", 0f), Get(v, 2, "width", 0f), Get(v, 3, "height", 0f));
            }
            Type element = Serializer.ElementType(t);
            if (element != null)
            {
                var items = new List<object>();
                if (v.ValueKind == JsonValueKind.Array)
                {
                    int i = 0;
                    foreach (JsonElement item in v.EnumerateArray())
                    {
                        object o = Convert(item, element, ctx, where + "[" + i++ + "]");
                        items.Add(ReferenceEquals(o, Fail) ? null : o);
                    }
                }
                else
                {
                    object o = Convert(v, element, ctx, where);
                    if (ReferenceEquals(o, Fail))
                    {
                        return Fail;
                    }
                    items.Add(o);
                }
                if (t.IsArray)
                {
                    Array arr = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        arr.SetValue(items[i], i);
                    }
                    return arr;
                }
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object o in items)
                {
                    list.Add(o);
                }
                return list;
            }
            if (v.ValueKind == JsonValueKind.Object && (t.IsValueType || Serializer.IsSerializableClass(t)) && !t.IsAbstract)
            {
                object instance = Serializer.NewInstance(t);
                if (instance == null)
                {
                    return Fail;
                }
                ApplyFields(instance, t, v, ctx);
                return instance;
            }
            return Fail;
        }

        // "@path" is another asset; otherwise a path inside the prefab ("" the root, "A/B" a grandchild),
        // optionally "path#Type" to pick a component by type name.
        static object Reference(string s, Type t, Context ctx, string where)
        {
            if (s.StartsWith("@", StringComparison.Ordinal))
            {
                string path = s.Substring(1);
                Object asset = AssetDatabase.LoadAssetAtPath(path, t == typeof(Object) ? typeof(Object) : t);
                if (asset == null)
                {
                    Debug.LogWarning("Prefab " + ctx.AssetPath + ": asset '" + path + "' for " + where + " not found");
                }
                return asset;
            }
            // Interface-typed targets resolve like components here, to a component on the object
            // at the path; Unity's ordinary field serialization does not store interface-typed
            // fields at all.
            bool sceneObject = t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || t.IsInterface || t == typeof(Object);
            if (!sceneObject)
            {
                // Art named without a path: a blank asset of that name.
                Object blank = AssetDatabase.CreateBlank(t.IsAbstract ? typeof(Texture2D) : t, s, null);
                return blank;
            }
            string componentName = null;
            int hash = s.IndexOf('#');
            if (hash >= 0)
            {
                componentName = s.Substring(hash + 1);
                s = s.Substring(0, hash);
            }
            Transform found = ctx.Root.transform.Find(s);
            if (found == null)
            {
                Debug.LogWarning("Prefab " + ctx.AssetPath + ": no object at '" + s + "' for " + where);
                return null;
            }
            GameObject go = found.gameObject;
            if (componentName != null)
            {
                foreach (Component c in go.m_Components)
                {
                    if ((c.GetType().Name == componentName || c.GetType().FullName == componentName) && t.IsInstanceOfType(c))
                    {
                        return c;
                    }
                }
                Debug.LogWarning("Prefab " + ctx.AssetPath + ": no " + componentName + " on '" + s + "' for " + where);
                return null;
            }
            if (t == typeof(GameObject) || t == typeof(Object))
            {
                return go;
            }
            object comp = Components.Find(go, t);
            if (comp == null)
            {
                Debug.LogWarning("Prefab " + ctx.AssetPath + ": no " + t.Name + " on '" + s + "' for " + where);
            }
            return comp;
        }
    }
}
