using UnityEngine;
using UnityEngine.Video;

namespace GameMain.Runtime.Base
{
    /// <summary>
    /// The logo video shown while the game launches. Its end is reported when the player reaches
    /// the end of the clip; the launch procedure removes it once its windows are up.
    /// </summary>
    public class LogoVideo : MonoBehaviour
    {
        [SerializeField]
        private VideoPlayer m_VideoPlayer;

        private void OnEnable()
        {
            GameEntry.Event.Subscribe(EventID.LogoVideoDestory, OnLogoVideoDestory);
            m_VideoPlayer.loopPointReached += OnLoopPointReached;
        }

        private void OnDisable()
        {
            GameEntry.Event.Unsubscribe(EventID.LogoVideoDestory, OnLogoVideoDestory);
            m_VideoPlayer.loopPointReached -= OnLoopPointReached;
        }

        private void Start()
        {
            m_VideoPlayer.Play();
        }

        private void OnLoopPointReached(VideoPlayer source)
        {
            GameEntry.Event.Fire(this, EventID.LogoVideoFinish);
        }

        private void OnLogoVideoDestory(object sender, Framework.Runtime.GameEventArgs eventArgs)
        {
            Destroy(gameObject);
        }
    }
}
