/*
 * Decodes tagged values from a received byte ring, where each value is a one-byte DATA_TYPE tag
 * followed by its raw bytes. The public Get methods read the tag and accept that tag or any
 * narrower tag of the same signedness, widening the result. This lets a sender write a small
 * number in fewer bytes. The private helpers pair Read with Delete of the same count, so each call
 * consumes what it decodes. On a mismatched tag, the tag byte is consumed but the value bytes are
 * not, and 0 or an empty string is returned.
 */
using System;
using System.Text;

namespace Framework.Runtime.Net.Tcp
{
    public class RingInputStream : RingStream
    {
        public RingInputStream()
        {
        }

        /// <summary>
        /// ValidLength &lt; 1 only confirms that the tag byte is present; it does not check that
        /// the value bytes after it are there.
        /// </summary>
        public sbyte GetSByte()
        {
            if (ValidLength < 1)
            {
                return 0;
            }

            DATA_TYPE type = readType();
            if (type == DATA_TYPE.SBYTE)
            {
                return readSByte();
            }

            return 0;
        }
        /// <summary>
        /// Accepts SBYTE or INT16. For example, an SBYTE tag followed by byte 0xFF yields -1 after
        /// sign extension.
        /// </summary>
        public short GetInt16()
        {
            if (ValidLength < 1)
            {
                return 0;
            }

            DATA_TYPE type = readType();
            switch (type)
            {
                case DATA_TYPE.SBYTE:
                    return readSByte();
                case DATA_TYPE.INT16:
                    return readInt16();
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Accepts SBYTE, INT16 or INT32; GCPacket reads its error code through here.
        /// </summary>
        public int GetInt32()
        {
            if (ValidLength < 1)
            {
                return 0;
            }

            DATA_TYPE type = readType();
            switch (type)
            {
                case DATA_TYPE.SBYTE:
                    return readSByte();
                case DATA_TYPE.INT16:
                    return readInt16();
                case DATA_TYPE.INT32:
                    return readInt32();
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Accepts every signed tag up to INT64. Unsigned tags are not accepted, so an unsigned
        /// value sent to a signed reader yields 0.
        /// </summary>
        public long GetInt64()
        {
            if (ValidLength < 1)
            {
                return 0;
            }

            DATA_TYPE type = readType();
            switch (type)
            {
                case DATA_TYPE.SBYTE:
                    return readSByte();
                case DATA_TYPE.INT16:
                    return readInt16();
                case DATA_TYPE.INT32:
                    return readInt32();
                case DATA_TYPE.INT64:
                    return readInt64();
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Unlike the widening readers, only BYTE is accepted; an SBYTE tag returns 0 even for a
        /// nonnegative value.
        /// </summary>
        public byte  GetByte()
        {
            if (ValidLength < 1)
            {
                return 0;
            }

            DATA_TYPE type = readType();
            if (type == DATA_TYPE.BYTE)
            {
                return readByte();
            }

            return 0;
        }

        public ushort GetUInt16()
        {
            if (ValidLength < 1)
            {
                return 0;
            }

            DATA_TYPE type = readType();
            switch (type)
            {
                case DATA_TYPE.BYTE:
                    return readByte();
                case DATA_TYPE.UINT16:
                    return readUInt16();
                default:
                    return 0;
            }
        }

        /// <summary>
        /// The unsigned counterpart of GetInt32: BYTE, UINT16 or UINT32 are widened. For example, a
        /// BYTE tag followed by 200 returns 200.
        /// </summary>
        public uint GetUInt32()
        {
            if (ValidLength < 1)
            {
                return 0;
            }

            DATA_TYPE type = readType();
            switch (type)
            {
                case DATA_TYPE.BYTE:
                    return readByte();
                case DATA_TYPE.UINT16:
                    return readUInt16();
                case DATA_TYPE.UINT32:
                    return readUInt32();
                default:
                    return 0;
            }
        }

        public ulong GetUInt64()
        {
            if (ValidLength < 1)
            {
                return 0;
            }

            DATA_TYPE type = readType();
            switch (type)
            {
                case DATA_TYPE.BYTE:
                    return readByte();
                case DATA_TYPE.UINT16:
                    return readUInt16();
                case DATA_TYPE.UINT32:
                    return readUInt32();
                case DATA_TYPE.UINT64:
                    return readUInt64();
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Only FLOAT is accepted; integer tags are not converted.
        /// </summary>
        public float GetFloat()
        {
            if (ValidLength < 1)
            {
                return 0F;
            }

            DATA_TYPE type = readType();
            if(type == DATA_TYPE.FLOAT)
            {
                return readFloat();
            }

            return 0F;
        }

        /// <summary>
        /// After a STRING tag, readString takes an untagged 32-bit length and then that many UTF-8
        /// bytes.
        /// </summary>
        public string GetString()
        {
            if (ValidLength < 1)
            {
                return string.Empty;
            }

            DATA_TYPE type = readType();
            if (type == DATA_TYPE.STRING)
            {
                return readString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns an array of max bytes, zero-filled wherever nothing was read. One BYTE tag
        /// covers the whole run: with max 3 the stream must hold BYTE, b0, b1, b2, and each b is
        /// read raw with no tag of its own.
        /// </summary>
        public byte[] GetBytes(int max)
        {
            byte[] bytes = new byte[max];
            if (ValidLength < 1 || max <= 0)
            {
                return bytes;
            }
            DATA_TYPE type = readType();
            if (type != DATA_TYPE.BYTE) return bytes;
            for (int i = 0; i < max; i++)
            {
                bytes[i] = readByte();
            }

            return bytes;
        }

        sbyte readSByte()
        {
            byte[] buffer = new byte[1];
            Read(buffer, 1);
            Delete(1);
            return (sbyte)buffer[0];
        }
        short readInt16()
        {
            byte[] buffer = new byte[2];
            Read(buffer, 2);
            Delete(2);
            // BitConverter uses the machine's byte order, so the sender must write multi-byte
            // values in that same order.
            return BitConverter.ToInt16(buffer, 0);
        }
        int readInt32()
        {
            byte[] buffer = new byte[4];
            Read(buffer, 4);
            Delete(4);
            return BitConverter.ToInt32(buffer, 0);
        }

        long readInt64()
        {
            byte[] buffer = new byte[8];
            Read(buffer, 8);
            Delete(8);
            return BitConverter.ToInt64(buffer, 0);
        }

        byte readByte()
        {
            byte[] buffer = new byte[1];
            Read(buffer, 1);
            Delete(1);
            return buffer[0];
        }

        ushort readUInt16()
        {
            byte[] buffer = new byte[2];
            Read(buffer, 2);
            Delete(2);
            return BitConverter.ToUInt16(buffer, 0);
        }

        uint readUInt32()
        {
            byte[] buffer = new byte[4];
            Read(buffer, 4);
            Delete(4);
            return BitConverter.ToUInt32(buffer, 0);
        }

        ulong readUInt64()
        {
            byte[] buffer = new byte[8];
            Read(buffer, 8);
            Delete(8);
            return BitConverter.ToUInt64(buffer, 0);
        }
        float readFloat()
        {
            byte[] buffer = new byte[4];
            Read(buffer, 4);
            Delete(4);
            return BitConverter.ToSingle(buffer, 0);
        }

        string readString()
        {
            // The length is read without a tag because GetString has already checked the STRING
            // tag. A length of 0 or below gives an empty string and reads nothing more.
            int length = readInt32();
            if (length <= 0)
            {
                return string.Empty;
            }

            byte[] bytes = new byte[length];
            Read(bytes, length);
            Delete(length);
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// The tag is a single raw byte cast to DATA_TYPE; an unknown value falls to each Get
        /// method's rejection path.
        /// </summary>
        DATA_TYPE readType()
        {
            return (DATA_TYPE)readByte();
        }
    }
}
