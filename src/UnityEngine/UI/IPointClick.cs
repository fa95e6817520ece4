/*
 * Click-handling contract whose single method receives a GameObject.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    public interface IPointClick
    {
        void OnClick(GameObject gameObject);
    }
}
