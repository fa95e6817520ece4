/*
 * Fixed buffer and packet limits, plus one shared PacketFactoryManager that the static initializer
 * builds before the class is first used.
 */
namespace Framework.Runtime.Net.Tcp
{
    public class TcpConfig
    {
        public const int RECV_BUFFER_SIZE = 32 * 1024;
        public const int PACKET_HEADER_SIZE = 8;
        public const int PACKET_MAX_LENGTH = 1400;

        public static PacketFactoryManager g_PacketFactoryManager = new PacketFactoryManager();
    }
}
