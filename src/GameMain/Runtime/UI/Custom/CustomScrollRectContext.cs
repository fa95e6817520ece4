/*
 * Shared context for the custom scroll cells, carrying the factory each cell uses to build its
 * handler, a click callback and a selected index.
 */
using System;

namespace GameMain.Runtime.UI.Custom
{
    class CustomScrollRectContext : FancyScrollView.FancyScrollRectContext
    {
        public Func<CustomScrollRectCell, ICustomScrollRectCell> InitCustomFunc { get; set; }
        public Action<int> OnCellClicked;
        /// <summary>
        /// Starts at -1, which matches no cell index.
        /// </summary>
        public int SelectedIndex = -1;

        public ICustomScrollRectCell InitCustom(CustomScrollRectCell cell)
        {
            // Without a factory every cell gets null and skips all forwarding.
            if (InitCustomFunc != null)
            {
                return InitCustomFunc(cell);
            }

            return null;
        }
    }
}
