using UnityEngine;

namespace UnityEngine.UI
{
    /// <summary>
    /// Receives the GameObject whose tween animation has finished.
    /// </summary>
    public interface ITweenPlayFinish
    {
        void OnPlayTweenFinish(GameObject gameObject);
    }
}
