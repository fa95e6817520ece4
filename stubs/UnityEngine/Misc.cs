// Stand-in for the Unity engine: Input, Physics, LayerMask, Random, QualitySettings, Animator and AnimationCurve.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 rawPosition { get; set; }

        public Vector2 deltaPosition { get; set; }

        public float deltaTime { get; set; }

        public int tapCount { get; set; }

        public TouchPhase phase { get; set; }

    }

    // No touch screen, keyboard or mouse here: nothing is ever pressed.
    public static class Input
    {
        public static int touchCount
        {
            get { return 0; }
        }

        public static bool touchSupported
        {
            get { return false; }
        }

        public static bool multiTouchEnabled { get; set; } = true;

        public static Touch[] touches
        {
            get { return Array.Empty<Touch>(); }
        }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }

        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static Vector2 mouseScrollDelta
        {
            get { return Vector2.zero; }
        }

        public static bool mousePresent
        {
            get { return false; }
        }

        public static bool GetMouseButton(int button)
        {
            return false;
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
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        public Bounds bounds { get; set; }

    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }

        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    // No physics scene: rays hit nothing.
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int IgnoreRaycastLayer = 4;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray)
        {
            return false;
        }

        public static bool Raycast(Ray ray, float maxDistance)
        {
            return false;
        }

        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return false;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = -5)
        {
            return Array.Empty<RaycastHit>();
        }
    }

    [Serializable]
    public struct LayerMask
    {
        // Unity's built-in layers; user layers are not defined in this project.
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        [SerializeField]
        int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m = new LayerMask();
            m.m_Mask = intVal;
            return m;
        }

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

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < s_Names.Length ? s_Names[layer] ?? string.Empty : string.Empty;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0)
                {
                    mask |= 1 << l;
                }
            }
            return mask;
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

        public static float value
        {
            get { return (float)s_Random.NextDouble(); }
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

        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = s_Random.NextDouble() * Math.PI * 2;
                double r = Math.Sqrt(s_Random.NextDouble());
                return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r));
            }
        }

    }

    // ---- animation ----

    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }

        public int shortNameHash { get; internal set; }

        public int nameHash
        {
            get { return fullPathHash; }
        }

        public float normalizedTime { get; internal set; }

        public float length { get; internal set; }

        public float speed { get; internal set; }

        public float speedMultiplier { get; internal set; }

        public int tagHash { get; internal set; }

        public bool loop { get; internal set; }

        public bool IsName(string name)
        {
            return Animator.StringToHash(name) == fullPathHash || Animator.StringToHash(name) == shortNameHash;
        }

        public bool IsTag(string tag)
        {
            return Animator.StringToHash(tag) == tagHash;
        }
    }

    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullUpdateTransforms = 1,
        CullCompletely = 2
    }

    // No state machine runs: the parameters are stored and read back.
    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        int m_State;
        double m_StateStart;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public float speed { get; set; } = 1f;

        public bool applyRootMotion { get; set; }

        public AnimatorCullingMode cullingMode { get; set; }

        public bool isInitialized
        {
            get { return gameObject.activeInHierarchy; }
        }

        public int layerCount
        {
            get { return 1; }
        }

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

        public void SetFloat(string name, float value) { m_Floats[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { m_Floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }

        public float GetFloat(int id)
        {
            float f;
            return m_Floats.TryGetValue(id, out f) ? f : 0f;
        }

        public void SetInteger(string name, int value) { m_Ints[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { m_Ints[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }

        public int GetInteger(int id)
        {
            int i;
            return m_Ints.TryGetValue(id, out i) ? i : 0;
        }

        public void SetBool(string name, bool value) { m_Bools[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { m_Bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }

        public bool GetBool(int id)
        {
            bool b;
            return m_Bools.TryGetValue(id, out b) && b;
        }

        public void SetTrigger(string name) { m_Bools[StringToHash(name)] = true; }
        public void SetTrigger(int id) { m_Bools[id] = true; }
        public void ResetTrigger(string name) { m_Bools[StringToHash(name)] = false; }
        public void ResetTrigger(int id) { m_Bools[id] = false; }

        public void Play(string stateName)
        {
            Play(StringToHash(stateName), -1, 0f);
        }

        public void Play(string stateName, int layer)
        {
            Play(StringToHash(stateName), layer, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            m_State = stateNameHash;
            m_StateStart = Time.timeAsDouble - (float.IsInfinity(normalizedTime) ? 0f : normalizedTime);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            Play(stateName);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer)
        {
            Play(stateName, layer);
        }

        public void Rebind()
        {
            m_Floats.Clear();
            m_Ints.Clear();
            m_Bools.Clear();
        }

        public void Update(float deltaTime)
        {
        }

        // The state set by Play, with a normalized time of seconds since then over a one-second clip.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.fullPathHash = m_State;
            info.shortNameHash = m_State;
            info.length = 1f;
            info.speed = speed;
            info.speedMultiplier = 1f;
            info.normalizedTime = (float)((Time.timeAsDouble - m_StateStart) * speed);
            return info;
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }

        public bool IsInTransition(int layerIndex)
        {
            return false;
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            return null;
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            return Array.Empty<T>();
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

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
        {
        }

        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash)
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

        public Keyframe(float time, float value)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = 0f;
            m_OutTangent = 0f;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = inTangent;
            m_OutTangent = outTangent;
        }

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

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public WrapMode preWrapMode { get; set; }

        public WrapMode postWrapMode { get; set; }

        public Keyframe[] keys
        {
            get { return (Keyframe[])m_Curve.Clone(); }
            set
            {
                m_Curve = value != null ? (Keyframe[])value.Clone() : Array.Empty<Keyframe>();
                Array.Sort(m_Curve, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public int length
        {
            get { return m_Curve.Length; }
        }

        public Keyframe this[int index]
        {
            get { return m_Curve[index]; }
        }

        public int AddKey(float time, float value)
        {
            return AddKey(new Keyframe(time, value));
        }

        public int AddKey(Keyframe key)
        {
            var list = new List<Keyframe>(m_Curve);
            int i = 0;
            while (i < list.Count && list[i].time < key.time)
            {
                i++;
            }
            if (i < list.Count && list[i].time == key.time)
            {
                return -1;
            }
            list.Insert(i, key);
            m_Curve = list.ToArray();
            return i;
        }

        public void RemoveKey(int index)
        {
            var list = new List<Keyframe>(m_Curve);
            list.RemoveAt(index);
            m_Curve = list.ToArray();
        }

        public int MoveKey(int index, Keyframe key)
        {
            RemoveKey(index);
            return AddKey(key);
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

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return new AnimationCurve(new Keyframe(timeStart, value, 0f, 0f), new Keyframe(timeEnd, value, 0f, 0f));
        }
    }

    // ---- canvas ----

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;

        public Camera worldCamera { get; set; }

        public float planeDistance { get; set; } = 100f;

        public bool overrideSorting { get; set; }

        public int sortingOrder { get; set; }

        public int sortingLayerID { get; set; }

        public string sortingLayerName { get; set; } = "Default";

        public bool pixelPerfect { get; set; }

        public float scaleFactor { get; set; } = 1f;

        public float referencePixelsPerUnit { get; set; } = 100f;

        public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }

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

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null)
                    {
                        root = c;
                    }
                }
                return root;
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

        public static void ForceUpdateCanvases()
        {
        }
    }

    [Flags]
    public enum AdditionalCanvasShaderChannels
    {
        None = 0,
        TexCoord1 = 1,
        TexCoord2 = 2,
        TexCoord3 = 4,
        Normal = 8,
        Tangent = 16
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

        public bool ignoreParentGroups { get; set; }

        public bool enabled { get; set; } = true;
    }

    public sealed class CanvasRenderer : Component
    {
        public bool cull { get; set; }

        public int materialCount { get; set; }

        public void SetColor(Color color)
        {
            m_Color = color;
        }

        public Color GetColor()
        {
            return m_Color;
        }

        Color m_Color = Color.white;

        public void SetAlpha(float alpha)
        {
            m_Color.a = alpha;
        }

        public float GetAlpha()
        {
            return m_Color.a;
        }

        public void Clear()
        {
        }
    }

}
