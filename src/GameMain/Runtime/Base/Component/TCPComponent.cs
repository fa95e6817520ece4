/*
 * Meets the TCP manager callbacks for connection and failure with empty handlers.
 */
using Framework.Runtime.Net.Tcp;
using UnityEngine;

namespace GameMain.Runtime.Base.Component
{
    public class TCPComponent : MonoBehaviour, ITCPManager
    {
        public void OnConnected() { }

        public void OnFailed(int errorCode) { }
    }
}
