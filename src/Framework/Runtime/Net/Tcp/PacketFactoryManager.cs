/*
 * Maps each packet ID to the factory that builds that packet type. A later factory with an ID
 * already present is ignored, so the first registration wins. CreatePacket returns null for any ID
 * of 1400 or more and for IDs with no factory.
 */
using System.Collections;

namespace Framework.Runtime.Net.Tcp
{
    public class PacketFactoryManager
    {
        Hashtable m_FactoriesHashTable;
        int m_Size;

        public PacketFactoryManager()
        {
            m_Size = 1400;
            m_FactoriesHashTable = new Hashtable();
        }

        public void AddFactory(PacketFactory pFactory)
		{
            if (m_FactoriesHashTable.ContainsKey(pFactory.GetPacketID()))
                return;

            m_FactoriesHashTable.Add(pFactory.GetPacketID(), pFactory);
        }

        public Packet CreatePacket(ushort packetID)
		{
            if (packetID >= m_Size)
                return null;

            if (!m_FactoriesHashTable.Contains(packetID))
            {
                return null;
            }

            return ((PacketFactory)m_FactoriesHashTable[packetID]).CreatePacket();
        }

        public void RemovePacket(Packet pPacket)
        {
            if (pPacket == null)
            {
                return;
            }

            ushort packetID = pPacket.GetPacketID();
            if (packetID >= m_Size)
            {
                return;
            }

            // Only the local parameter is set to null; the caller's reference and the table are
            // unchanged.
            pPacket = null;
        }
    }
}
