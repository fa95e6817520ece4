namespace Framework.Runtime.Net.Web
{
    /// <summary>
    /// The caller's side of the web module: WebManager hands module-data requests on to it.
    /// </summary>
    public interface IWebManager
    {
        void SendModuleDataMsg(EModuleType moduleType, string dataType, bool showLoading);
    }

    /// <summary>
    /// Request states in order: Wait and None are still running, Success and everything after
    /// it are finished.
    /// </summary>
    public enum EErrorCode
    {
        None,
        Wait,
        Success,
        UriError,
        BeginGetRequestStream,
        EndGetRequestStream,
        BeginGetResponse,
        EndGetResponse,
        HTTPError,
        GetResponseStream,
    }
}
