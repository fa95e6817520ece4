using UnityEngine;
using UnityEngine.EventSystems;

namespace Framework.Runtime.UI
{
    /// <summary>
    /// What the scene's UI component hands UIManager: the UI root, its event system, the layer
    /// template, and hooks for window and loading changes.
    /// </summary>
    public interface IUIManager
    {
        Transform GetRoot();

        EventSystem GetEventSystem();

        GameObject GetCloneLayer();

        void OpenWindow(UIPathData pathData);

        void CloseWindow();

        void OpenLoading();

        void CloseLoading();
    }
}
