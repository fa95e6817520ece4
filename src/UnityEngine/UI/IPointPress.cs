using UnityEngine;

namespace UnityEngine.UI
{
    /// <summary>
    /// Receives the pressed GameObject and whether the press began (true) or ended (false).
    /// </summary>
    public interface IPointPress
    {
        void OnPress(GameObject gameObject, bool isPress);
    }
}
