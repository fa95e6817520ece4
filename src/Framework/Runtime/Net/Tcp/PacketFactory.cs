namespace Framework.Runtime.Net.Tcp
{
    /// <summary>
    /// Makes the packet of one id; registered with PacketFactoryManager so received ids can be
    /// decoded.
    /// </summary>
    public abstract class PacketFactory
    {
        public abstract ushort GetPacketID();

        public abstract Packet CreatePacket();
    }
}
