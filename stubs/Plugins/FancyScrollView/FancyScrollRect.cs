// Stand-in for the FancyScrollView plug-in: a vertical list that makes cells from CellPrefab for the items in view
// (plus reuseCellMarginCount cells either side), reuses them as it scrolls and hides the unused ones.
using System;
using System.Collections.Generic;
using EasingCore;
using UnityEngine;

namespace FancyScrollView
{
    /// <summary>
    /// Items lie down the content from paddingHead, CellSize apart plus spacing. The scroller position is in
    /// cells (CellSize + spacing): position p shows the content from p cells down.
    /// </summary>
    public abstract class FancyScrollRect<TItemData, TContext> : MonoBehaviour
        where TContext : FancyScrollRectContext, new()
    {
        [SerializeField] protected float spacing = 0f;
        [SerializeField] protected float paddingHead = 0f;
        [SerializeField] protected float paddingTail = 0f;
        [SerializeField] protected int reuseCellMarginCount = 0;
        // One cell's share of the viewport; recomputed on layout.
        [SerializeField] protected float cellInterval = 0.2f;
        // Where cells are made; this object when not set.
        [SerializeField] protected Transform cellContainer = default;

        private readonly List<FancyScrollRectCell<TItemData, TContext>> m_Cells = new List<FancyScrollRectCell<TItemData, TContext>>();
        private Scroller m_Scroller;

        protected abstract float CellSize { get; }
        protected abstract GameObject CellPrefab { get; }

        protected TContext Context { get; } = new TContext();
        protected IList<TItemData> ItemsSource { get; set; } = new List<TItemData>();

        // The Scroller on this object (added when missing).
        protected Scroller Scroller
        {
            get
            {
                if (m_Scroller == null)
                {
                    m_Scroller = GetComponent<Scroller>();
                    if (m_Scroller == null)
                    {
                        m_Scroller = gameObject.AddComponent<Scroller>();
                    }
                    m_Scroller.OnValueChanged(UpdatePosition);
                }
                return m_Scroller;
            }
        }

        private float Stride
        {
            get { return CellSize + spacing; }
        }

        private float ContentSize
        {
            get
            {
                int count = ItemsSource.Count;
                float cells = count > 0 ? count * CellSize + (count - 1) * spacing : 0f;
                return paddingHead + cells + paddingTail;
            }
        }

        // The viewport's length, or the whole content when the viewport has no size.
        private float ScrollSize
        {
            get
            {
                var rect = transform as RectTransform;
                float viewport = rect != null ? rect.rect.height : 0f;
                return viewport > 0 ? viewport : ContentSize;
            }
        }

        protected virtual void UpdateContents(IList<TItemData> items)
        {
            ItemsSource = items ?? new List<TItemData>();
            Relayout();
        }

        // Recomputes the layout after a size or padding change, and refreshes every cell.
        protected virtual void Relayout()
        {
            float size = ScrollSize;
            Context.ScrollSize = size;
            if (size > 0 && Stride > 0)
            {
                cellInterval = Stride / size;
            }
            // Kept within the content, which may have shrunk.
            float max = Stride > 0 ? Math.Max(0f, ContentSize - size) / Stride : 0f;
            if (Scroller.Position > max || Scroller.Position < 0)
            {
                Scroller.Position = Math.Clamp(Scroller.Position, 0f, max);
            }
            Place(Scroller.Position, true);
        }

        // Updates the content of every cell in view.
        protected virtual void Refresh()
        {
            Place(Scroller.Position, true);
        }

        protected virtual void UpdatePosition(float position)
        {
            Place(position, false);
        }

        // Scroller position that brings item position (an item index, may be fractional) to the viewport's
        // head, kept within the content.
        protected float ToScrollerPosition(float position)
        {
            if (Stride <= 0)
            {
                return 0f;
            }
            float max = Math.Max(0f, ContentSize - ScrollSize) / Stride;
            return Math.Clamp(position + paddingHead / Stride, 0f, max);
        }

        // alignment: where the item lands in the viewport, 0 head, 0.5 middle, 1 tail.
        protected virtual void ScrollTo(int index, float duration, Ease easing, float alignment = 0.5f, Action onComplete = null)
        {
            Scroller.ScrollTo(ToScrollerPosition(HeadItemFor(index, alignment)), duration, easing, onComplete);
        }

        protected virtual void JumpTo(int index, float alignment = 0.5f)
        {
            Scroller.JumpTo(ToScrollerPosition(HeadItemFor(index, alignment)));
        }

        private float HeadItemFor(int index, float alignment)
        {
            return Stride > 0 ? index - alignment * (ScrollSize - CellSize) / Stride : index;
        }

        // Shows a cell for each item in view at this scroller position and places it; a cell that
        // keeps its item is only moved unless forced.
        private void Place(float position, bool forceContent)
        {
            float size = ScrollSize;
            float scrolled = position * Stride;
            float margin = reuseCellMarginCount * Stride;
            int first = -1;
            int last = -2;
            for (int i = 0; i < ItemsSource.Count; i++)
            {
                float head = paddingHead + i * Stride - scrolled;
                if (head + CellSize >= -margin && head <= size + margin)
                {
                    if (first < 0)
                    {
                        first = i;
                    }
                    last = i;
                }
            }

            var kept = new Dictionary<int, FancyScrollRectCell<TItemData, TContext>>();
            var free = new Queue<FancyScrollRectCell<TItemData, TContext>>();
            foreach (var cell in m_Cells)
            {
                if (cell.IsVisible && cell.Index >= first && cell.Index <= last && !kept.ContainsKey(cell.Index))
                {
                    kept[cell.Index] = cell;
                }
                else
                {
                    free.Enqueue(cell);
                }
            }

            for (int i = first; i <= last; i++)
            {
                FancyScrollRectCell<TItemData, TContext> cell;
                if (kept.TryGetValue(i, out cell))
                {
                    if (forceContent)
                    {
                        cell.UpdateContent(ItemsSource[i]);
                    }
                }
                else
                {
                    cell = free.Count > 0 ? free.Dequeue() : CreateCell();
                    cell.Index = i;
                    cell.SetVisible(true);
                    cell.UpdateContent(ItemsSource[i]);
                }
                float head = paddingHead + i * Stride - scrolled;
                cell.UpdatePosition(size > 0 ? head / size : 0f);
            }

            foreach (var cell in free)
            {
                cell.Index = -1;
                if (cell.IsVisible)
                {
                    cell.SetVisible(false);
                }
            }
        }

        private FancyScrollRectCell<TItemData, TContext> CreateCell()
        {
            if (CellPrefab == null)
            {
                throw new InvalidOperationException(GetType().Name + ": no CellPrefab.");
            }
            var container = cellContainer != null ? cellContainer : transform;
            var go = Instantiate(CellPrefab, container);
            var cell = go.GetComponent<FancyScrollRectCell<TItemData, TContext>>();
            if (cell == null)
            {
                throw new InvalidOperationException(GetType().Name + ": CellPrefab has no "
                    + typeof(FancyScrollRectCell<TItemData, TContext>).Name + ".");
            }
            cell.SetContext(Context);
            cell.Initialize();
            cell.SetVisible(false);
            m_Cells.Add(cell);
            return cell;
        }
    }
}
