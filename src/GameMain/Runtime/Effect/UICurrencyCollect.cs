/*
 * Runs the effect as one coroutine in two timed phases. The icons first move from the effect's
 * position out to a circle, then from the circle to the target. Move drives each phase by linear
 * interpolation, and the object destroys itself after the second phase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameMain.Runtime.Effect
{
    /// <summary>
    /// The flying-currency effect: bursts currency icons (one per unit of the amount, up to
    /// m_MaxItemCount) around its position, flies them to the target, then removes itself.
    /// </summary>
    public class UICurrencyCollect : MonoBehaviour
    {
        [SerializeField] private GameObject m_Item;
        [SerializeField] private float m_BoombRadius = 100f;
        [SerializeField] private float m_BoombTime = 0.3f;
        [SerializeField] private float m_FlyTime = 0.6f;
        [SerializeField] private int m_MaxItemCount = 10;

        public void BoombToCollectCurrency(int count, Vector3 toPos)
        {
            // The amount is clamped to 1..m_MaxItemCount. So 0 or a negative amount still flies
            // one icon, and 25 with the default maximum of 10 flies 10.
            StartCoroutine(Collect(Mathf.Clamp(count, 1, m_MaxItemCount), toPos));
        }

        private IEnumerator Collect(int count, Vector3 toPos)
        {
            var items = new List<Transform>();
            var targets = new List<Vector3>();
            for (int i = 0; i < count; i++)
            {
                // Without an item prefab, every slot is the effect's own transform, so the whole
                // effect object moves instead of spawned icons.
                Transform item = m_Item != null ? Instantiate(m_Item, transform).transform : transform;
                // Icons are spaced evenly round the circle. With count 4 the angles are 0, 90, 180
                // and 270 degrees, and each target lies m_BoombRadius away in the XY plane.
                float angle = Mathf.PI * 2 * i / count;
                items.Add(item);
                targets.Add(transform.position + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * m_BoombRadius);
            }

            var from = new List<Vector3>();
            foreach (var item in items)
            {
                from.Add(item.position);
            }

            yield return Move(items, from, targets, m_BoombTime);

            var flyTargets = new List<Vector3>();
            foreach (var _ in items)
            {
                flyTargets.Add(toPos);
            }

            yield return Move(items, targets, flyTargets, m_FlyTime);
            Destroy(gameObject);
        }

        private IEnumerator Move(List<Transform> items, List<Vector3> from, List<Vector3> to, float duration)
        {
            // Elapsed time grows by Time.deltaTime each frame, so the move follows scaled time and
            // halts while timeScale is zero.
            for (float time = 0; time < duration; time += Time.deltaTime)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    items[i].position = Vector3.Lerp(from[i], to[i], time / duration);
                }

                yield return null;
            }

            // The last frame's interpolation stops short of 1, so positions are snapped to their
            // targets here. A zero duration skips the loop and lands here straight away.
            for (int i = 0; i < items.Count; i++)
            {
                items[i].position = to[i];
            }
        }
    }
}
