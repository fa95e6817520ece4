using UnityEngine;

namespace GameMain.Runtime.Base
{
    /// <summary>
    /// Drives GameEntry from the launch object: the modules' frame, their shutdown on quit, and
    /// the application's pause as ApplicationEvent.OnApplicationPause.
    /// </summary>
    [DisallowMultipleComponent]
    public class GameEntryComponent : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        private void Update()
        {
            GameEntry.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }

        private void OnApplicationPause(bool pause)
        {
            GameEntry.Event.Fire(this, ApplicationEvent.OnApplicationPause, pause);
        }

        private void OnApplicationQuit()
        {
            GameEntry.Shutdown();
        }

        private void OnDestroy()
        {
            GameEntry.Shutdown();
        }
    }
}
