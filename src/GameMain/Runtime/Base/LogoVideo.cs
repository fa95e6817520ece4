using UnityEngine;

namespace GameMain.Runtime.Base
{
    /// <summary>
    /// The logo video shown while the game launches. This host has no video to play, so it ends
    /// as soon as it starts; the launch procedure removes it once its windows are up.
    /// </summary>
    public class LogoVideo : MonoBehaviour
    {
        private void OnEnable()
        {
            GameEntry.Event.Subscribe(EventID.LogoVideoDestory, OnLogoVideoDestory);
        }

        private void OnDisable()
        {
            GameEntry.Event.Unsubscribe(EventID.LogoVideoDestory, OnLogoVideoDestory);
        }

        private void Start()
        {
            GameEntry.Event.Fire(this, EventID.LogoVideoFinish);
        }

        private void OnLogoVideoDestory(object sender, Framework.Runtime.GameEventArgs eventArgs)
        {
            Destroy(gameObject);
        }
    }
}
