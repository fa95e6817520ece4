/*
 * Base TCP packet: Read, Write and Execute succeed without doing anything and the ID is 0, so
 * subclasses override the ones they need. Index and status are plain fields with accessors.
 */
namespace Framework.Runtime.Net.Tcp
{
    public class Packet
    {
		public ushort m_Index;
		public byte  m_Status;

        public Packet()
        {
        }

        public virtual void CleanUp()
        {
        }

		public virtual bool Read(RingInputStream iStream)
		{
			return true;
		}

		public virtual bool Write(RingOutputStream oStream)
		{
			return true;
		}

		public virtual int Execute()
		{
			return 0;
		}

		public virtual ushort GetPacketID()
		{
			return 0x0000;
		}

		public ushort GetPacketIndex()
		{
			return m_Index;
		}
		public void SetPacketIndex(ushort Index)
		{
			m_Index = Index;
		}
		public byte GetPacketStatus()
		{
			return m_Status;
		}
		public void SetPacketStatus(byte Status)
		{
			m_Status = Status;
		}
	}
}
