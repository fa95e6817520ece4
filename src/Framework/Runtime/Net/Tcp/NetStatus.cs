namespace Framework.Runtime.Net.Tcp
{
    public enum NetStatus
    {
        None,
        DNSQuery,
        Wait,
        Connect,
        Connected,
        Network,
        Close,
    }

    /// <summary>
    /// Socket failures; None is the lowest, so "no error" is any value at or below it.
    /// </summary>
    public enum ErrorCode
    {
        None,
        BeginGetHostAddressError,
        EndGetHostAddressesError,
        BeginConnectError,
        EndConnectError,
        BeginReceiveError,
        EndReceiveError,
        RecvMsgLengthZero,
        BeginSendError,
        EndSendError,
    }

    /// <summary>
    /// The one-byte tag written before each field of a packet body.
    /// </summary>
    public enum DATA_TYPE : byte
    {
        SBYTE = 1,
        INT16,
        INT32,
        INT64,
        BYTE,
        UINT16,
        UINT32,
        UINT64,
        FLOAT,
        STRING,
    }
}
