namespace GameMain.Runtime.Net.Http
{
    /// <summary>
    /// The MessageID of a web reply, passed on with NetEvent.HTTPMSG; ids are the server's.
    /// </summary>
    public enum EHttpMsgId
    {
    }
}
