/*
 * A packet that reads one integer error code after the base fields; CleanUp resets it to 0.
 */
namespace Framework.Runtime.Net.Tcp
{
	public class GCPacket : Packet
	{
        public int iErrorCode;

        public GCPacket()
        {
        }

        public override void CleanUp()
		{
			base.CleanUp ();
			iErrorCode = 0x0000;

        }

		public override bool Read(RingInputStream iStream)
		{
			base.Read (iStream);
			iErrorCode = iStream.GetInt32 ();
			
			return true;
		}
	}
}
