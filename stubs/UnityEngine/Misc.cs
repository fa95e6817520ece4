// Stand-in for the Unity engine: Input, Physics, LayerMask, Random, Animator, AnimationCurve and Canvas.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public Vector2 position { get; set; }

        public TouchPhase phase { get; set; }

    }

    // No touch screen, keyboard or mouse here: nothing is ever pressed.
    public static class Input
    {
        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }

        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

    }

    public class Collider : Component
    {
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
    }

    // No physics scene: rays hit nothing.
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    [Serializable]
    public struct LayerMask
    {
        // Unity's built-in layers; user layers are not defined in this project.
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < s_Names.Length; i++)
            {
                if (s_Names[i] != null && s_Names[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }
    }

    public static class Random
    {
        static System.Random s_Random = new System.Random();

        // Host-side: fixes the sequence (tests).
        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
        }

        // Min inclusive, max exclusive; max <= min gives min.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                return minInclusive;
            }
            return s_Random.Next(minInclusive, maxExclusive);
        }

        // Both ends inclusive.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)s_Random.NextDouble() * (maxInclusive - minInclusive);
        }

    }

    // ---- animation ----

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    // No state machine runs: the parameters are stored and read back.
    public class Animator : Behaviour
    {
        readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();

        public static int StringToHash(string name)
        {
            // FNV-1a: stable across runs.
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name ?? string.Empty)
                {
                    h = (h ^ c) * 16777619;
                }
                return h;
            }
        }

        /// <summary>
        /// This stub has no controller, so it stores a value under any name. Unity logs a warning
        /// for a parameter that the Animator's controller does not define.
        /// </summary>
        public void SetInteger(string name, int value) { m_Ints[StringToHash(name)] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }

        public int GetInteger(int id)
        {
            int i;
            return m_Ints.TryGetValue(id, out i) ? i : 0;
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    [Serializable]
    public struct Keyframe
    {
        [SerializeField]
        float m_Time;
        [SerializeField]
        float m_Value;
        [SerializeField]
        float m_InTangent;
        [SerializeField]
        float m_OutTangent;

        public float time { get { return m_Time; } set { m_Time = value; } }
        public float value { get { return m_Value; } set { m_Value = value; } }
        public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
        public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField]
        Keyframe[] m_Curve = Array.Empty<Keyframe>();

        public AnimationCurve()
        {
        }

        // Cubic Hermite between keys using their tangents (straight lines when tangents match the slope);
        // clamped outside the first and last keys.
        public float Evaluate(float time)
        {
            Keyframe[] k = m_Curve;
            if (k.Length == 0)
            {
                return 0f;
            }
            if (time <= k[0].time)
            {
                return k[0].value;
            }
            if (time >= k[k.Length - 1].time)
            {
                return k[k.Length - 1].value;
            }
            int i = 0;
            while (i < k.Length - 2 && time > k[i + 1].time)
            {
                i++;
            }
            Keyframe a = k[i];
            Keyframe b = k[i + 1];
            float dt = b.time - a.time;
            if (dt <= 0f)
            {
                return b.value;
            }
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
            {
                return a.value;
            }
            float t = (time - a.time) / dt;
            float t2 = t * t;
            float t3 = t2 * t;
            float h00 = 2f * t3 - 3f * t2 + 1f;
            float h10 = t3 - 2f * t2 + t;
            float h01 = -2f * t3 + 3f * t2;
            float h11 = t3 - t2;
            return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
        }
    }

    // ---- canvas ----

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        WorldSpace = 2
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;

        public int sortingOrder { get; set; }

        public float scaleFactor { get; set; } = 1f;

        public bool isRootCanvas
        {
            get
            {
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    if (t.GetComponent<Canvas>() != null)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        // A screen-space root canvas covers the screen.
        internal override void EngineOnEnable()
        {
            if (renderMode != RenderMode.WorldSpace && isRootCanvas)
            {
                RectTransform rt = (RectTransform)transform;
                float f = scaleFactor > 0f ? scaleFactor : 1f;
                rt.sizeDelta = new Vector2(Screen.width / f, Screen.height / f);
                rt.anchorMin = Vector2.zero;
                rt.anchorMax = Vector2.zero;
                rt.pivot = new Vector2(0.5f, 0.5f);
                rt.anchoredPosition = new Vector2(Screen.width / f * 0.5f, Screen.height / f * 0.5f);
            }
        }
    }

    public sealed class CanvasGroup : Component
    {
        float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool interactable { get; set; } = true;

        public bool blocksRaycasts { get; set; } = true;
    }

    // Nothing is drawn, so nothing is kept.
    public sealed class CanvasRenderer : Component
    {
        public void SetAlpha(float alpha)
        {
        }
    }

}
