/*
 * Adapts a FancyScrollView cell to a per-list handler. On Initialize the cell asks its context to
 * create an ICustomScrollRectCell, then forwards each content update and position update to it.
 * With no handler, the cell keeps only the base positioning.
 */
using FancyScrollView;
using Framework.Runtime;
using UnityEngine;

namespace GameMain.Runtime.UI.Custom
{
    class CustomScrollRectCell : FancyScrollRectCell<IReference, CustomScrollRectContext>
    {
        private ICustomScrollRectCell custom = null;

        public override void Initialize()
        {
            custom = Context.InitCustom(this);
        }

        public override void UpdateContent(IReference itemData)
        {
            if (custom != null)
                custom.UpdateContent(itemData);
        }

        protected override void UpdatePosition(float normalizedPosition, float localPosition)
        {
            // Base positioning runs first, so the handler receives a transform that is already
            // placed and can adjust it from there.
            base.UpdatePosition(normalizedPosition, localPosition);

            if (custom != null)
                custom.UpdatePosition(transform, normalizedPosition, localPosition);
        }
    }
}
