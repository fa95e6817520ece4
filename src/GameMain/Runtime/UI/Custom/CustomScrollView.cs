/*
 * Wraps a FancyScrollRect list of IReference items that uses a serialized cell prefab and cell
 * size. Callers set the cell factory and click handler on the shared context, then push data with
 * UpdateData. Each scroll or jump first writes the selected index into the context and refreshes
 * the cells if the index changed. It then moves the scroller, with the Alignment turned into a
 * fraction from 0 to 1.
 */
using EasingCore;
using FancyScrollView;
using Framework.Runtime;
using Framework.Runtime.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameMain.Runtime.UI.Custom
{
    class CustomScrollView : FancyScrollRect<IReference, CustomScrollRectContext>
    {
        [SerializeField] GameObject cellPrefab = default;
        [SerializeField] float cellSize = 100f;

        protected override float CellSize => cellSize;
        protected override GameObject CellPrefab => cellPrefab;

        public int DataCount => ItemsSource.Count;
        /// <summary>
        /// Each padding and spacing setter calls Relayout, so the new value takes effect on the
        /// visible cells at once.
        /// </summary>
        public float PaddingTop
        {
            get => paddingHead;
            set
            {
                paddingHead = value;
                Relayout();
            }
        }
        public float PaddingBottom
        {
            get => paddingTail;
            set
            {
                paddingTail = value;
                Relayout();
            }
        }
        public float Spacing
        {
            get => spacing;
            set
            {
                spacing = value;
                Relayout();
            }
        }

        public void OnCellInit(Func<CustomScrollRectCell, ICustomScrollRectCell> func)
        {
            Context.InitCustomFunc = func;
        }

        public void OnCellClicked(Action<int> callback)
        {
            Context.OnCellClicked = callback;
        }

        public void UpdateData(IList<IReference> items)
        {
            UpdateContents(items);
        }

        public void ScrollTo(int index, float duration, Ease easing, Alignment alignment = Alignment.Middle)
        {
            UpdateSelection(index);
            // GetAlignment returns a float, so this call goes to the inherited ScrollTo overload
            // and does not call this method again.
            ScrollTo(index, duration, easing, GetAlignment(alignment));
        }

        public void JumpTo(int index, Alignment alignment = Alignment.Middle)
        {
            UpdateSelection(index);
            JumpTo(index, GetAlignment(alignment));
        }

        public void ForceJumpTo(int index, Alignment al = Alignment.Middle)
        {
            UpdateSelection(index);

            var alignment = GetAlignment(al);
            // The scroller position is set directly, with no animation. With cellInterval 0.2,
            // itemCount is 1/0.2 − 1 = 4. At Middle (0.5) with a margin count of 0, the offset is
            // 0.5 × (4 − 1) = 1.5, because the spacing factor (1 − 0.5 − 0.5) is zero at Middle.
            // So index 5 becomes ToScrollerPosition(3.5).
            var itemCount = 1f / Mathf.Max(cellInterval, 0.01f) - 1f;
            var offset = alignment * (itemCount - (1f + reuseCellMarginCount * 2f)) + (1f - alignment - 0.5f) * spacing / (CellSize + spacing);

            Scroller.Position = ToScrollerPosition(index - offset);
        }

        float GetAlignment(Alignment alignment)
        {
            switch (alignment)
            {
                case Alignment.Upper:
                    return 0f;
                case Alignment.Middle:
                    return 0.5f;
                case Alignment.Lower:
                    return 1f;
                default:
                    return GetAlignment(Alignment.Middle);
            }
        }

        void UpdateSelection(int index)
        {
            if (Context.SelectedIndex == index)
            {
                return;
            }

            Context.SelectedIndex = index;
            Refresh();
        }
    }
}
