/*
 * Encodes outgoing data into the ring buffer inherited from RingStream. WritePacket frames a
 * packet as a 2-byte ID, a 2-byte index and a 4-byte body length. It then lets the packet write
 * its own body through the Add methods, patches the length in and encrypts the body in place. Each
 * Add method writes a one-byte DATA_TYPE tag and then the value. The integer writers pick the
 * smallest tag whose range holds the value, and all layouts follow BitConverter's machine byte
 * order.
 */
using System;
using System.Text;

namespace Framework.Runtime.Net.Tcp
{
    /// <summary>
    /// 网络数据流写入操作
    /// </summary>
    public class RingOutputStream : RingStream
    {
        public RingOutputStream()
        {
        }

		/// <summary>
		/// The length is written as zero first because the body size is known only after
		/// packet.Write returns. The body is then passed to Crypt.crypt_make with the packet index,
		/// and the 8-byte header stays plain.
		/// </summary>
		public void WritePacket(Packet packet)
		{
            // 协议ID
            ushort nPacketID = packet.GetPacketID();
            AddData(BitConverter.GetBytes(nPacketID), 2);

            // 协议索引
            ushort wPacketIndex = packet.GetPacketIndex();
            AddData(BitConverter.GetBytes(wPacketIndex), 2);

            int nBodyLen = 0;
            // An offset from Position, since a growth in AddData moves the data to the front.
            int nDataBeginPos = ValidLength;

            AddData(BitConverter.GetBytes(nBodyLen), 4);

            packet.Write(this);

            int nDataEndPos = ValidLength;
            // Example: ValidLength 10 before the placeholder and 30 after the body gives 30 - 10 -
            // 4 = 16 body bytes.
            nBodyLen = nDataEndPos - nDataBeginPos - 4;

            int nBodyPos = 0;
            byte[] btLen = BitConverter.GetBytes(nBodyLen);

            for (int i = 0; i < btLen.Length; i++)
            {
                // Each length byte is wrapped on its own, so a field starting at 1398 in a
                // 1400-byte buffer lands in 1398, 1399, 0 and 1.
                int nLenPos = (Position + nDataBeginPos + i) % Length;
                Buffer[nLenPos] = btLen[i];
            }

            nBodyPos = (Position + nDataBeginPos + btLen.Length) % Length;
            byte[] blockTemp = new byte[nBodyLen];
            byte[] blockOrg = new byte[nBodyLen];
            // The body, like the length, may wrap past the buffer's end.
            for (int i = 0; i < nBodyLen; i++)
            {
                blockTemp[i] = Buffer[(nBodyPos + i) % Length];
            }
            System.Buffer.BlockCopy(blockTemp, 0, blockOrg, 0, nBodyLen);

            // Only the copied body is encrypted; the result then overwrites the plain bytes at the
            // same wrapped positions.
            Crypt.crypt_make(ref blockTemp, blockTemp.Length, wPacketIndex, true);

            for (int i = 0; i < nBodyLen; i++)
            {
                Buffer[(nBodyPos + i) % Length] = blockTemp[i];
            }
        }        

        /// <summary>
        /// 写SByte有符号8位数据
        /// </summary>
        /// <param name="value">值</param>
        public void AddSByte(sbyte value)
        {
            WriteType(DATA_TYPE.SBYTE);
            // Only the first of the short's two bytes is kept, which on a little-endian machine is
            // the low byte: -5 becomes FB FF, and FB is written.
            AddData(BitConverter.GetBytes((short)value), 1);
        }

        /// <summary>
        /// 写short有符号16位数据
        /// </summary>
        /// <param name="value">值</param>
        public void AddInt16(short value)
        {
            // The compact range is -127 to 126, so -128 and 127 still take the INT16 path.
            if (-127 <= value && value < 127)
            {
                AddSByte((sbyte)value);
                return;
            }

            WriteType(DATA_TYPE.INT16);
            AddData(BitConverter.GetBytes(value), 2);
        }

        /// <summary>
        /// 写int有符号32位数据
        /// </summary>
        /// <param name="value">值</param>
        public void AddInt32(int value)
        {
            // Each step hands the value to a smaller writer, which checks again: 50 ends as SBYTE,
            // 1000 as INT16 and 40000 as INT32.
            if (-127 <= value && value < 127)
            {
                AddSByte((sbyte)value);
                return;
            }
            if (-32767 <= value && value < 32767)
            {
                AddInt16((short)value);
                return;
            }
            WriteType(DATA_TYPE.INT32);
            AddData(BitConverter.GetBytes(value), 4);
        }

        public void AddInt64(long value)
        {
            if (-127 <= value && value < 127)
            {
                AddSByte((sbyte)value);
                return;
            }
            if (-32767 <= value && value < 32767)
            {
                AddInt16((short)value);
                return;
            }
            // int.MinValue and int.MaxValue fail this test and are written as INT64 with 8 bytes.
            if (-2147483647 <= value && value < 2147483647)
            {
                AddInt32((int)value);
                return;
            }
            WriteType(DATA_TYPE.INT64);
            AddData(BitConverter.GetBytes(value), 8);
        }

        /// <summary>
        /// 写byte无符号8位数据
        /// </summary>
        /// <param name="value">值</param>
        public void AddByte(byte value)
        {
            WriteType(DATA_TYPE.BYTE);
            AddData(BitConverter.GetBytes((short)value), 1);
        }

        /// <summary>
        /// 写ushort无符号16位数据
        /// </summary>
        /// <param name="value">值</param>
        public void AddUInt16(ushort value)
        {
            // 255 fails this test, so BYTE carries only 0 to 254 here.
            if (value < 255)
            {
                AddByte((byte)value);
                return;
            }
            WriteType(DATA_TYPE.UINT16);
            AddData(BitConverter.GetBytes(value), 2);
        }

        /// <summary>
        /// 写uint无符号32位数据
        /// </summary>
        /// <param name="value">值</param>
        public void AddUInt32(uint value)
        {
            if (value < 255)
            {
                AddByte((byte)value);
                return;
            }
            if (value < 65535)
            {
                AddUInt16((ushort)value);
                return;
            }
            WriteType(DATA_TYPE.UINT32);
            AddData(BitConverter.GetBytes(value), 4);
        }

        public void AddUInt64(ulong value)
        {
            if (value < 255)
            {
                AddByte((byte)value);
                return;
            }
            if (value < 65535)
            {
                AddUInt16((ushort)value);
                return;
            }
            // uint.MaxValue itself fails the strict test and is written as UINT64.
            if (value < uint.MaxValue)
            {
                AddUInt32((uint)value);
                return;
            }
            WriteType(DATA_TYPE.UINT64);
            AddData(BitConverter.GetBytes(value), 8);
        }

        /// <summary>
        /// 写float数据
        /// </summary>
        /// <param name="value">值</param>
        public void AddFloat(float value)
        {
            WriteType(DATA_TYPE.FLOAT);
            AddData(BitConverter.GetBytes(value), 4);
        }

        /// <summary>
        /// 写字符串
        /// </summary>
        /// <param name="value"></param>
        public void AddString(string value)
        {
            // Null and empty strings both write a count of 0 with nothing after it.
            WriteType(DATA_TYPE.STRING);
            int len = 0;
            byte[] bytes = null;
            if (!string.IsNullOrEmpty(value))
            {
                bytes = Encoding.UTF8.GetBytes(value);
                len = bytes.Length;
            }
            
            AddData(BitConverter.GetBytes(len), 4);
            if (len > 0)
            {
                AddData(bytes, len);
            }
        }

        /// <summary>
        /// 以BYTE的枚举类型写Byte数组数据
        /// </summary>
        /// <param name="bytes"></param>
        public void AddBytes(Byte[] bytes)
        {
            // One BYTE tag covers the whole array and no element count is written, unlike calling
            // AddByte per element.
            WriteType(DATA_TYPE.BYTE);
            for (int i = 0, n = bytes.Length; i < n; i++)
            {
                AddData(BitConverter.GetBytes((short)bytes[i]), 1);
            }
        }

        void WriteType(DATA_TYPE t)
        {
            AddData(BitConverter.GetBytes((short)(byte)t), 1);
        }
    }
}
