// Stand-in for the DOTween plug-in: the shortcuts the game calls (Transform.DOPath, Text.DOText) and their tweens.
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // Moves the transform's world position from where it is through the points, at even speed.
        // Only linear paths; the resolution is for curved paths and is not used.
        public static Tween DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            return new PathTween(target, path, duration);
        }
    }

    public static class DOTweenModuleUI
    {
        // Writes the text out letter by letter over the duration, from what the Text shows now.
        public static Tween DOText(this Text target, string endValue, float duration, bool richTextEnabled = true)
        {
            return new TextTween(target, endValue, duration, richTextEnabled);
        }
    }

    internal class PathTween : Tween
    {
        private readonly Transform m_Target;
        private readonly Vector3[] m_Waypoints;
        private Vector3[] m_Points;
        private float[] m_Lengths;     // path length up to each point
        private float m_Total;

        internal PathTween(Transform target, Vector3[] waypoints, float duration) : base(duration, true)
        {
            m_Target = target;
            m_Waypoints = waypoints ?? new Vector3[0];
        }

        protected override bool TargetGone()
        {
            return m_Target == null;
        }

        protected override void Startup()
        {
            m_Points = new Vector3[m_Waypoints.Length + 1];
            m_Points[0] = m_Target.position;
            m_Waypoints.CopyTo(m_Points, 1);
            m_Lengths = new float[m_Points.Length];
            for (int i = 1; i < m_Points.Length; i++)
            {
                m_Lengths[i] = m_Lengths[i - 1] + Vector3.Distance(m_Points[i - 1], m_Points[i]);
            }
            m_Total = m_Lengths[m_Lengths.Length - 1];
        }

        protected override void Apply(float t)
        {
            if (m_Target == null)
            {
                return;
            }
            float distance = t * m_Total;
            int i = 1;
            while (i < m_Points.Length - 1 && m_Lengths[i] < distance)
            {
                i++;
            }
            if (m_Points.Length == 1)
            {
                m_Target.position = m_Points[0];
                return;
            }
            float segment = m_Lengths[i] - m_Lengths[i - 1];
            float f = segment > 0 ? (distance - m_Lengths[i - 1]) / segment : 1f;
            m_Target.position = Vector3.Lerp(m_Points[i - 1], m_Points[i], f);
        }
    }

    internal class TextTween : Tween
    {
        private readonly Text m_Target;
        private readonly string m_End;
        private readonly bool m_RichText;
        private string m_Start;

        internal TextTween(Text target, string endValue, float duration, bool richText) : base(duration, true)
        {
            m_Target = target;
            m_End = endValue ?? string.Empty;
            m_RichText = richText;
        }

        protected override bool TargetGone()
        {
            return m_Target == null;
        }

        protected override void Startup()
        {
            m_Start = m_Target.text ?? string.Empty;
        }

        // The first part of the new text replaces the same number of letters of the old one.
        protected override void Apply(float t)
        {
            if (m_Target == null)
            {
                return;
            }
            int shown = (int)(t * VisibleLength(m_End));
            string head = Reveal(shown);
            m_Target.text = shown < m_Start.Length ? head + m_Start.Substring(shown) : head;
        }

        // With rich text a tag such as <color=red> is not a letter: it is written whole when reached.
        private int VisibleLength(string s)
        {
            int count = 0;
            for (int i = 0; i < s.Length; i++)
            {
                int tagEnd = TagEnd(s, i);
                if (tagEnd >= 0)
                {
                    i = tagEnd;
                    continue;
                }
                count++;
            }
            return count;
        }

        private string Reveal(int letters)
        {
            var sb = new StringBuilder();
            int count = 0;
            for (int i = 0; i < m_End.Length; i++)
            {
                int tagEnd = TagEnd(m_End, i);
                if (tagEnd >= 0)
                {
                    sb.Append(m_End, i, tagEnd - i + 1);
                    i = tagEnd;
                    continue;
                }
                if (count == letters)
                {
                    break;
                }
                sb.Append(m_End[i]);
                count++;
            }
            return sb.ToString();
        }

        // Index of the '>' closing a tag that starts at i, or -1.
        private int TagEnd(string s, int i)
        {
            if (!m_RichText || s[i] != '<')
            {
                return -1;
            }
            return s.IndexOf('>', i);
        }
    }
}
