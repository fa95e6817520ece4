// Stand-in for the Unity engine: SceneManagement (scenes are names only; no engine scene file is read, so a
// loaded scene is empty).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scenes are kept as a static list of handles, names and paths. An async load or unload is
    /// queued and completed by the loop once a later frame polls it, which is when the list, the
    /// active handle and the sceneLoaded or sceneUnloaded events are updated.
    /// </summary>
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene : IEquatable<Scene>
    {
        internal int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        public bool Equals(Scene other)
        {
            return m_Handle == other.m_Handle;
        }

        public override bool Equals(object other)
        {
            return other is Scene && Equals((Scene)other);
        }

        public override int GetHashCode()
        {
            return m_Handle;
        }
    }

    public static class SceneManager
    {
        internal class SceneInfo
        {
            public int Handle;
            public string Name;
            public string Path;
            public bool Loaded;
        }

        // An operation finished by the loop in the frame after the one it was started in.
        sealed class SceneOperation : AsyncOperation
        {
            public int StartFrame;
            public Action OnDone;

            internal override bool Poll()
            {
                if (Time.frameCount <= StartFrame)
                {
                    return false;
                }
                if (OnDone != null)
                {
                    Action a = OnDone;
                    OnDone = null;
                    a();
                }
                return true;
            }
        }

        static readonly List<SceneInfo> s_Scenes = new List<SceneInfo>();
        static int s_NextHandle = 1;
        static int s_Active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static event UnityAction<Scene> sceneUnloaded;

        static SceneManager()
        {
            ResetState();
        }

        internal static void ResetState()
        {
            s_Scenes.Clear();
            sceneLoaded = null;
            sceneUnloaded = null;
            // The scene the player starts in.
            s_Active = AddScene("Main", "Assets/Main.unity", true).Handle;
        }

        static SceneInfo AddScene(string name, string path, bool loaded)
        {
            SceneInfo info = new SceneInfo { Handle = s_NextHandle++, Name = name, Path = path, Loaded = loaded };
            s_Scenes.Add(info);
            return info;
        }

        static SceneInfo Find(string nameOrPath)
        {
            foreach (SceneInfo s in s_Scenes)
            {
                if (string.Equals(s.Name, nameOrPath, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(s.Path, nameOrPath, StringComparison.OrdinalIgnoreCase))
                {
                    return s;
                }
            }
            return null;
        }

        static string NameOf(string sceneName)
        {
            string n = sceneName.Replace('\\', '/');
            int slash = n.LastIndexOf('/');
            if (slash >= 0)
            {
                n = n.Substring(slash + 1);
            }
            if (n.EndsWith(".unity", StringComparison.OrdinalIgnoreCase))
            {
                n = n.Substring(0, n.Length - 6);
            }
            return n;
        }

        public static int sceneCount
        {
            get
            {
                int n = 0;
                foreach (SceneInfo s in s_Scenes)
                {
                    if (s.Loaded)
                    {
                        n++;
                    }
                }
                return n;
            }
        }

        /// <summary>
        /// Any name loads here as a new empty scene. Unity instead returns null and logs an error
        /// for a scene that is not in the build, and its loads can take several frames.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            SceneInfo info = StartLoad(sceneName, mode);
            SceneOperation op = new SceneOperation { StartFrame = Time.frameCount };
            op.OnDone = () => FinishLoad(info, mode);
            op.Queue();
            return op;
        }

        static SceneInfo StartLoad(string sceneName, LoadSceneMode mode)
        {
            string name = NameOf(sceneName ?? string.Empty);
            string path = sceneName != null && sceneName.EndsWith(".unity", StringComparison.OrdinalIgnoreCase) ? sceneName : "Assets/" + name + ".unity";
            return AddScene(name, path, false);
        }

        static void FinishLoad(SceneInfo info, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                // A single load replaces every other scene; objects are not tied to scenes here, so only the
                // scene list changes.
                foreach (SceneInfo s in s_Scenes.ToArray())
                {
                    if (s != info && s.Loaded)
                    {
                        s.Loaded = false;
                        s_Scenes.Remove(s);
                        RaiseUnloaded(new Scene(s.Handle));
                    }
                }
                s_Active = info.Handle;
            }
            info.Loaded = true;
            UnityAction<Scene, LoadSceneMode> cb = sceneLoaded;
            if (cb != null)
            {
                cb(new Scene(info.Handle), mode);
            }
        }

        static void RaiseUnloaded(Scene scene)
        {
            UnityAction<Scene> cb = sceneUnloaded;
            if (cb != null)
            {
                cb(scene);
            }
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            SceneInfo info = Find(NameOf(sceneName ?? string.Empty)) ?? Find(sceneName ?? string.Empty);
            return info == null ? null : Unload(info);
        }

        static AsyncOperation Unload(SceneInfo info)
        {
            if (!info.Loaded || sceneCount <= 1)
            {
                return null;
            }
            SceneOperation op = new SceneOperation { StartFrame = Time.frameCount };
            op.OnDone = () =>
            {
                info.Loaded = false;
                s_Scenes.Remove(info);
                if (s_Active == info.Handle)
                {
                    foreach (SceneInfo s in s_Scenes)
                    {
                        if (s.Loaded)
                        {
                            s_Active = s.Handle;
                            break;
                        }
                    }
                }
                RaiseUnloaded(new Scene(info.Handle));
            };
            op.Queue();
            return op;
        }
    }
}
