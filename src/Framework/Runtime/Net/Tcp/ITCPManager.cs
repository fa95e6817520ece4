namespace Framework.Runtime.Net.Tcp
{
    /// <summary>
    /// Told by TCPManager when the connection is made or fails (with an ErrorCode value).
    /// </summary>
    public interface ITCPManager
    {
        void OnConnected();

        void OnFailed(int errorCode);
    }
}
