/*
 * Scroll-rect helpers: an internal three-way alignment and a cell contract for updating content
 * from item data and position.
 */
using Framework.Runtime;
using UnityEngine;

namespace GameMain.Runtime.UI.Custom
{
    enum Alignment
    {
        Upper,
        Middle,
        Lower,
    }

    public interface ICustomScrollRectCell
    {
        void UpdateContent(IReference itemData);
        void UpdatePosition(Transform transform, float normalizedPosition, float localPosition);
    }
}
