// Stand-in for the FancyScrollView plug-in: the base of a list cell, shown and placed by its FancyScrollRect.
using UnityEngine;

namespace FancyScrollView
{
    /// <summary>
    /// Context shared by a scroll and its cells.
    /// </summary>
    public class FancyScrollRectContext
    {
        // Pixels spanned by the normalized positions 0..1 given to cells (the viewport, or the whole
        // content when the viewport has no size); set by the scroll when it lays out.
        public float ScrollSize { get; internal set; }
    }

    public abstract class FancyScrollRectCell<TItemData, TContext> : MonoBehaviour
        where TContext : FancyScrollRectContext, new()
    {
        // Index of the item shown, -1 when none.
        public int Index { get; set; } = -1;

        public virtual bool IsVisible
        {
            get { return gameObject.activeSelf; }
        }

        protected TContext Context { get; private set; }

        public virtual void SetContext(TContext context)
        {
            Context = context;
        }

        // Called once after the context is set.
        public virtual void Initialize()
        {
        }

        public virtual void SetVisible(bool visible)
        {
            gameObject.SetActive(visible);
        }

        public abstract void UpdateContent(TItemData itemData);

        // position: where the cell's head is along the viewport, 0 at its head and 1 at its tail.
        public virtual void UpdatePosition(float position)
        {
            UpdatePosition(position, position * Context.ScrollSize);
        }

        // Places the cell localPosition pixels down from the viewport's head (vertical lists only).
        protected virtual void UpdatePosition(float normalizedPosition, float localPosition)
        {
            var p = transform.localPosition;
            transform.localPosition = new Vector3(p.x, -localPosition, p.z);
        }
    }
}
