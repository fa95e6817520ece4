// Stand-in for the Unity engine: UnityEditor.AssetDatabase, loading assets by path from the project folder
// (prefabs from their JSON form, text as TextAsset, art as blank placeholders).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    public static class AssetDatabase
    {
        static readonly object s_Lock = new object();
        static string s_ProjectFolder;
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.Ordinal);
        static readonly HashSet<string> s_TextExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt", ".md"
        };

        // Host-side: the folder holding Assets/. Found by walking up from the current directory, then from the
        // application's base directory, to the first folder with an Assets directory.
        public static string ProjectFolder
        {
            get
            {
                lock (s_Lock)
                {
                    if (s_ProjectFolder == null)
                    {
                        s_ProjectFolder = FindProjectFolder();
                    }
                    return s_ProjectFolder;
                }
            }
            set
            {
                lock (s_Lock)
                {
                    s_ProjectFolder = string.IsNullOrEmpty(value) ? null : Path.GetFullPath(value);
                    s_Cache.Clear();
                }
            }
        }

        static string FindProjectFolder()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    if (Directory.Exists(Path.Combine(d.FullName, "Assets")))
                    {
                        return d.FullName;
                    }
                }
            }
            return Directory.GetCurrentDirectory();
        }

        internal static void ClearCache()
        {
            lock (s_Lock)
            {
                s_Cache.Clear();
            }
        }

        // The real file for a project-relative path, each segment matched without regard to case; null if none.
        internal static string Resolve(string assetPath)
        {
            if (string.IsNullOrEmpty(assetPath))
            {
                return null;
            }
            string p = assetPath.Replace('\\', '/');
            string current;
            // Rooted paths are also taken here; Unity's LoadAssetAtPath accepts only paths
            // relative to the project folder.
            if (Path.IsPathRooted(p))
            {
                if (File.Exists(p))
                {
                    return Path.GetFullPath(p);
                }
                current = Path.GetPathRoot(p);
                p = p.Substring(current.Length);
            }
            else
            {
                current = ProjectFolder;
            }
            string[] parts = p.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i];
                if (part == ".")
                {
                    continue;
                }
                string exact = Path.Combine(current, part);
                bool last = i == parts.Length - 1;
                if (last ? File.Exists(exact) : Directory.Exists(exact))
                {
                    current = exact;
                    continue;
                }
                string match = null;
                try
                {
                    IEnumerable<string> entries = last ? Directory.EnumerateFiles(current) : Directory.EnumerateDirectories(current);
                    foreach (string e in entries)
                    {
                        if (string.Equals(Path.GetFileName(e), part, StringComparison.OrdinalIgnoreCase))
                        {
                            match = e;
                            break;
                        }
                    }
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
                if (match == null)
                {
                    return null;
                }
                current = match;
            }
            return File.Exists(current) ? current : null;
        }

        public static T LoadAssetAtPath<T>(string assetPath) where T : Object
        {
            return LoadAssetAtPath(assetPath, typeof(T)) as T;
        }

        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            if (string.IsNullOrEmpty(assetPath))
            {
                return null;
            }
            if (type == null)
            {
                type = typeof(Object);
            }
            string ext = Path.GetExtension(assetPath).ToLowerInvariant();
            // Scene files give null here; Unity loads them as a SceneAsset.
            if (ext == ".unity")
            {
                return null;
            }
            string file = Resolve(assetPath);

            if (ext == ".prefab" || type == typeof(GameObject))
            {
                if (!type.IsAssignableFrom(typeof(GameObject)) && !typeof(Component).IsAssignableFrom(type) && !type.IsInterface)
                {
                    return null;
                }
                GameObject go = LoadPrefab(file, assetPath);
                if (go == null || type.IsAssignableFrom(typeof(GameObject)))
                {
                    return go;
                }
                return go.GetComponent(type);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return null;
            }

            if (type == typeof(TextAsset) || (s_TextExtensions.Contains(ext) && type.IsAssignableFrom(typeof(TextAsset))))
            {
                return LoadText(file);
            }

            Type concrete = ConcreteArtType(type, ext);
            if (concrete == null)
            {
                // A file of an unlisted extension comes back as a TextAsset of its bytes; Unity
                // gives a DefaultAsset for files it does not import.
                return file != null && type.IsAssignableFrom(typeof(TextAsset)) ? LoadText(file) : null;
            }
            // A path with no file still gets a blank asset here, named after the path, where Unity
            // returns null for a path with no asset.
            return Placeholder(file, assetPath, concrete);
        }

        static GameObject LoadPrefab(string file, string assetPath)
        {
            if (file == null)
            {
                return null;
            }
            string key = "prefab|" + file;
            lock (s_Lock)
            {
                Object cached;
                if (s_Cache.TryGetValue(key, out cached) && cached != null)
                {
                    return (GameObject)cached;
                }
            }
            GameObject go = PrefabLoader.Load(file, assetPath);
            if (go != null)
            {
                Remember(key, go);
            }
            return go;
        }

        static TextAsset LoadText(string file)
        {
            if (file == null)
            {
                return null;
            }
            string key = "text|" + file;
            lock (s_Lock)
            {
                Object cached;
                if (s_Cache.TryGetValue(key, out cached) && cached != null)
                {
                    return (TextAsset)cached;
                }
            }
            TextAsset t = new TextAsset(File.ReadAllBytes(file));
            t.name = Path.GetFileNameWithoutExtension(file);
            Remember(key, t);
            return t;
        }

        static void Remember(string key, Object asset)
        {
            lock (s_Lock)
            {
                s_Cache[key] = asset;
            }
        }

        // The asset type to hand back for an art request: the asked type when it can be made, else by extension.
        static Type ConcreteArtType(Type type, string ext)
        {
            if (type == typeof(Texture))
            {
                return typeof(Texture2D);
            }
            if (type == typeof(RuntimeAnimatorController) || type == typeof(Motion))
            {
                return type == typeof(Motion) ? typeof(AnimationClip) : type;
            }
            if (type != typeof(Object) && !type.IsAbstract && typeof(Object).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                return type;
            }
            switch (ext)
            {
                case ".png":
                case ".jpg":
                case ".jpeg":
                case ".tga":
                case ".psd":
                case ".bmp":
                case ".tif":
                case ".exr":
                    return typeof(Texture2D);
                case ".spriteatlas":
                    return typeof(UnityEngine.U2D.SpriteAtlas);
                case ".mp3":
                case ".wav":
                case ".ogg":
                case ".aif":
                case ".aiff":
                    return typeof(AudioClip);
                case ".ttf":
                case ".otf":
                case ".fontsettings":
                    return typeof(Font);
                case ".mat":
                    return typeof(Material);
                case ".shader":
                    return typeof(Shader);
                case ".anim":
                    return typeof(AnimationClip);
                case ".controller":
                case ".overridecontroller":
                    return typeof(RuntimeAnimatorController);
                case ".mixer":
                    return typeof(UnityEngine.Audio.AudioMixer);
                case ".asset":
                    return typeof(ScriptableObject);
                default:
                    return null;
            }
        }

        // A blank asset of the type, named after the file; the same path and type give the same object.
        static Object Placeholder(string file, string assetPath, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(file ?? assetPath.Replace('\\', '/'));
            string key = "art|" + type.FullName + "|" + (file ?? Path.Combine(ProjectFolder, assetPath).ToLowerInvariant());
            lock (s_Lock)
            {
                Object cached;
                if (s_Cache.TryGetValue(key, out cached) && cached != null)
                {
                    return cached;
                }
            }
            Object asset = CreateBlank(type, name, file);
            if (asset != null)
            {
                Remember(key, asset);
            }
            return asset;
        }

        internal static Object CreateBlank(Type type, string name, string file)
        {
            Object asset;
            if (type == typeof(Sprite))
            {
                Sprite s = Sprite.Blank(name);
                Texture2D tex = file != null ? ReadTexture(file, name) : null;
                if (tex != null && tex.width > 0 && tex.height > 0)
                {
                    // The sprite covers the whole image with a centred pivot; Unity takes the rect
                    // and pivot from the import settings.
                    s = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    s.name = name;
                }
                asset = s;
            }
            else if (type == typeof(Texture2D))
            {
                // When ReadTexture gives null the texture is a blank 100 by 100 one; Unity returns
                // the texture its importer made.
                asset = (file != null ? ReadTexture(file, name) : null) ?? new Texture2D(100, 100);
            }
            else if (type == typeof(Shader))
            {
                // Looked up by file name; Unity's Shader.Find goes by the name declared inside the
                // shader, which may differ.
                asset = Shader.Find(name);
            }
            else if (type == typeof(Material))
            {
                // The .mat file is not read: each material is a plain Standard one, unlike Unity,
                // which loads the saved shader and properties.
                asset = new Material(Shader.Find("Standard"));
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (type.IsAbstract)
                {
                    return null;
                }
                // Fields saved in the .asset file are not read, so the instance has only its
                // defaults; Unity loads the saved values.
                asset = ScriptableObject.CreateInstance(type);
            }
            else
            {
                try
                {
                    asset = (Object)Activator.CreateInstance(type, true);
                }
                catch (MissingMethodException)
                {
                    Debug.LogError("AssetDatabase: cannot make a placeholder " + type.FullName);
                    return null;
                }
            }
            asset.name = name;
            return asset;
        }

        static Texture2D ReadTexture(string file, string name)
        {
            try
            {
                Texture2D t = new Texture2D(2, 2);
                if (!t.LoadImage(File.ReadAllBytes(file)))
                {
                    return null;
                }
                t.name = name;
                return t;
            }
            catch (IOException)
            {
                return null;
            }
        }

    }
}
