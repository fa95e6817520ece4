namespace GardeTix
{
    /// <summary>
    /// The "errorCode" of a platform reply; 0 is success, as the login reply is read.
    /// </summary>
    public enum EPlatformErrorNo
    {
        eSuccess = 0,
        eFailed = 1,
        eParamErr = 2,
        eCallNotImpl = 3,
        eMgrNotImpl = 4,
    }
}
