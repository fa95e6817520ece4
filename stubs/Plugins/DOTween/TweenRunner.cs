// Stand-in for the DOTween plug-in: the runner that advances every live tween once a frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenRunner
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();
        private static TweenDriver s_Driver;

        internal static void Add(Tween tween)
        {
            EnsureDriver();
            s_Tweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            s_Tweens.Remove(tween);
        }

        // Callbacks may add or kill tweens, so a copy is walked.
        internal static void Step(float deltaTime)
        {
            foreach (var tween in s_Tweens.ToArray())
            {
                tween.Advance(deltaTime);
            }
        }

        // A hidden object whose Update steps the tweens, kept across scene loads. When it is gone the
        // engine was reset, and the tweens left belong to the old run.
        private static void EnsureDriver()
        {
            if (s_Driver != null)
            {
                return;
            }
            s_Tweens.Clear();
            var go = new GameObject("[DOTween]");
            Object.DontDestroyOnLoad(go);
            s_Driver = go.AddComponent<TweenDriver>();
        }
    }

    internal class TweenDriver : MonoBehaviour
    {
        private void Update()
        {
            TweenRunner.Step(Time.deltaTime);
        }
    }
}
