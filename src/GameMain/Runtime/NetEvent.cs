/*
 * Network events numbered from None at 1000, so HTTPError is 1001 and TCPRoomError 1010.
 */
namespace GameMain.Runtime
{
    public enum NetEvent
    {
        None = 1000,
        HTTPError,
        HTTPFatal,
        HTTPMSG,
        HTTPRecvHeart,
        HTTPOpenHeart,
        HTTPCloseHeart,
        TCPConnect,
        TCPConnectError,
        TCPLoginError,
        TCPRoomError,
    }
}
