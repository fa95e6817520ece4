/*
 * Adapter that only sets the XIAOMIGUANWANG channel; all behaviour is inherited.
 */
namespace GardeTix
{
    public class XiaoMiGuanWangSDK: PlatformSDK
    {
        public XiaoMiGuanWangSDK()
        {
            m_platformChannel = EPlatformChannel.XIAOMIGUANWANG;
        }
    }
}
