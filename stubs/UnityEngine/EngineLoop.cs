// Stand-in for the Unity engine: the frame loop. Host-side (not a Unity API): the console player and the tests
// drive the engine through Step/Run/Pause/Quit/Reset.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_PendingStarts = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, double>> s_PendingDestroys = new List<KeyValuePair<Object, double>>();
        static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
        static bool s_GameObjectsDirty;
        static bool s_InStep;

        // Seconds of simulated time one Step advances (unscaled).
        public static float FrameSeconds { get; set; } = 0.05f;

        // Set by Quit(); the host decides when to stop.
        public static bool QuitRequested { get; internal set; }

        // Runs one frame.
        public static void Step()
        {
            if (s_InStep)
            {
                throw new InvalidOperationException("EngineLoop.Step called from inside a frame");
            }
            s_InStep = true;
            try
            {
                StepCore();
            }
            finally
            {
                s_InStep = false;
                Time.s_InFixedStep = false;
            }
        }

        // Runs frames until that many seconds of unscaled time have passed (so a timeScale of 0 cannot hang it).
        public static void Run(double seconds)
        {
            double end = Time.s_UnscaledTime + seconds - 1e-9;
            while (Time.s_UnscaledTime < end && !QuitRequested)
            {
                Step();
            }
        }

        // Sends OnApplicationPause(paused) to every live behaviour.
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
                {
                    Lifecycle.Send(mb, "OnApplicationPause", paused);
                }
            }
        }

        // Sends OnApplicationQuit to every live behaviour and sets QuitRequested.
        public static void Quit()
        {
            QuitRequested = true;
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed)
                {
                    Lifecycle.Send(mb, "OnApplicationQuit");
                }
            }
        }

        // Forgets every live object and all engine state (no messages are sent); for tests starting fresh.
        public static void Reset()
        {
            foreach (GameObject go in s_GameObjects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                }
            }
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_PendingStarts.Clear();
            s_PendingDestroys.Clear();
            s_Operations.Clear();
            s_InStep = false;
            QuitRequested = false;
            CoroutineRunner.Reset();
            Time.Reset();
            UnityEditor.AssetDatabase.ClearCache();
            SceneManagement.SceneManager.ResetState();
            AudioSource.ResetState();
            EventSystems.EventSystem.ResetState();
            Camera.ResetState();
            UI.Selectable.ResetState();
            PlayerPrefs.Reload();
            Screen.ResetState();
        }

        // ---- registration ----

        internal static void RegisterGameObject(GameObject go)
        {
            s_GameObjects.Add(go);
        }

        internal static void RegisterBehaviour(MonoBehaviour mb)
        {
            s_Behaviours.Add(mb);
        }

        internal static void QueueStart(MonoBehaviour mb)
        {
            mb.m_StartQueued = true;
            s_PendingStarts.Add(mb);
        }

        internal static void QueueOperation(AsyncOperation op)
        {
            s_Operations.Add(op);
        }

        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            CompactGameObjects();
            return s_GameObjects.ToArray();
        }

        static void CompactGameObjects()
        {
            if (s_GameObjectsDirty)
            {
                s_GameObjects.RemoveAll(g => g.m_Destroyed);
                s_Behaviours.RemoveAll(b => b.m_Destroyed);
                s_GameObjectsDirty = false;
            }
        }

        internal static List<Object> FindLive(Type type, bool includeInactive)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in LiveGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    result.Add(go);
                    continue;
                }
                foreach (Component c in go.m_Components)
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    {
                        result.Add(c);
                    }
                }
            }
            return result;
        }

        // ---- the frame ----

        static void StepCore()
        {
            CompactGameObjects();
            float dt = FrameSeconds;
            Time.s_FrameCount++;
            Time.s_UnscaledDeltaTime = dt;
            Time.s_UnscaledTime += dt;
            Time.s_Realtime += dt;
            Time.s_DeltaTime = dt * Time.timeScale;
            Time.s_Time += Time.s_DeltaTime;

            RunPendingStarts();

            double fdt = Time.fixedDeltaTime;
            // Unity limits how much time one frame may catch up in fixed steps through
            // Time.maximumDeltaTime; this loop has no such cap, so a large FrameSeconds or
            // timeScale runs every fixed step that fits, e.g. 0.5 s of scaled time with a 0.02 s
            // step gives 25 FixedUpdate calls in one frame.
            while (Time.s_FixedTime + fdt <= Time.s_Time + 1e-7)
            {
                Time.s_FixedTime += fdt;
                Time.s_InFixedStep = true;
                CallAll("FixedUpdate");
                CoroutineRunner.RunPhase(CoroutineRunner.Wait.FixedUpdate);
                Time.s_InFixedStep = false;
            }

            RunPendingStarts();
            CallAll("Update");
            PollOperations();
            CoroutineRunner.RunPhase(CoroutineRunner.Wait.NextFrame);
            CallAll("LateUpdate");
            CoroutineRunner.RunPhase(CoroutineRunner.Wait.EndOfFrame);
            RunDestroys();
        }

        static void RunPendingStarts()
        {
            // Starts may enable more behaviours; those start in the same pass.
            while (s_PendingStarts.Count > 0)
            {
                MonoBehaviour[] batch = s_PendingStarts.ToArray();
                s_PendingStarts.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.m_StartQueued = false;
                    if (mb.m_Started || mb.m_Destroyed || !mb.m_EnabledState || !mb.isActiveAndEnabled)
                    {
                        continue;
                    }
                    mb.m_Started = true;
                    Lifecycle.Send(mb, "Start");
                }
            }
        }

        static readonly Dictionary<string, Dictionary<Type, MethodInfo>> s_PerFrame = new Dictionary<string, Dictionary<Type, MethodInfo>>();

        static void CallAll(string message)
        {
            Dictionary<Type, MethodInfo> methods;
            if (!s_PerFrame.TryGetValue(message, out methods))
            {
                methods = new Dictionary<Type, MethodInfo>();
                s_PerFrame[message] = methods;
            }
            MonoBehaviour[] snapshot = s_Behaviours.ToArray();
            foreach (MonoBehaviour mb in snapshot)
            {
                if (!mb.m_Started || !mb.m_EnabledState || mb.m_Destroyed)
                {
                    continue;
                }
                Type type = mb.GetType();
                MethodInfo m;
                if (!methods.TryGetValue(type, out m))
                {
                    m = Lifecycle.FindMessage(type, message, 0);
                    methods[type] = m;
                }
                if (m != null)
                {
                    Lifecycle.Call(mb, m, null);
                }
            }
        }

        static void PollOperations()
        {
            if (s_Operations.Count == 0)
            {
                return;
            }
            AsyncOperation[] snapshot = s_Operations.ToArray();
            foreach (AsyncOperation op in snapshot)
            {
                bool done;
                try
                {
                    done = op.Poll();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                }
                if (done)
                {
                    s_Operations.Remove(op);
                    op.Complete();
                }
            }
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            GameObject go = obj as GameObject;
            if (go != null && go.m_IsAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            s_PendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + Math.Max(0f, delay)));
        }

        static void RunDestroys()
        {
            if (s_PendingDestroys.Count == 0)
            {
                return;
            }
            var due = new List<Object>();
            for (int i = 0; i < s_PendingDestroys.Count; i++)
            {
                if (s_PendingDestroys[i].Value <= Time.s_Time + 1e-9)
                {
                    due.Add(s_PendingDestroys[i].Key);
                    s_PendingDestroys.RemoveAt(i);
                    i--;
                }
            }
            foreach (Object obj in due)
            {
                if (!obj.m_Destroyed)
                {
                    DestroyNow(obj, false);
                }
            }
        }

        internal static void DestroyNow(Object obj, bool allowAssets)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.m_IsAsset && !allowAssets)
                {
                    Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                    return;
                }
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                DestroyComponent(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed)
            {
                return;
            }
            if (go.m_InWorld && go.activeInHierarchy)
            {
                Lifecycle.Deactivate(go);
            }
            List<GameObject> all = Components.Subtree(go);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c.m_Destroyed)
                    {
                        continue;
                    }
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        mb.StopAllCoroutines();
                        if (mb.m_Awoken && g.m_InWorld)
                        {
                            Lifecycle.Send(mb, "OnDestroy");
                        }
                    }
                    c.EngineOnDestroy();
                }
            }
            go.m_Transform.SetParentRaw(null);
            foreach (GameObject g in all)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components)
                {
                    c.m_Destroyed = true;
                }
            }
            s_GameObjectsDirty = true;
        }

        /// <summary>
        /// Unity refuses to remove a component that another component on the same GameObject
        /// requires through RequireComponent; this stub destroys it without that check.
        /// </summary>
        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed)
            {
                return;
            }
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                Lifecycle.DisableBehaviour(b);
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.StopAllCoroutines();
                if (mb.m_Awoken && mb.m_GameObject != null && mb.m_GameObject.m_InWorld)
                {
                    Lifecycle.Send(mb, "OnDestroy");
                }
            }
            c.EngineOnDestroy();
            if (c.m_GameObject != null)
            {
                c.m_GameObject.m_Components.Remove(c);
            }
            c.m_Destroyed = true;
            s_GameObjectsDirty = true;
        }
    }
}
