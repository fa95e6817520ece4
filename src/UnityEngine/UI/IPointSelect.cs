/*
 * Selection contract receiving a GameObject and a boolean selection state.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    public interface IPointSelect
    {
        void OnSelect(GameObject gameObject, bool value);
    }
}
