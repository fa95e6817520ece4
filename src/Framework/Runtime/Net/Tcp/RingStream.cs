/*
 * Keeps a circular byte buffer whose unread data starts at Position and runs for ValidLength
 * bytes, wrapping past the end of Buffer. AddData appends after that run and grows the buffer in
 * 1024-byte steps. Read copies from the front without consuming, and Delete consumes by moving
 * Position forward, so callers read and then delete. Reset is the growth step: it copies the data
 * to the front of a larger array.
 */
using System;
namespace Framework.Runtime.Net.Tcp
{    
    /// <summary>
    /// 写入流相关操作
    /// </summary>
    public abstract class RingStream : IReference
    {
        /// <summary>
        /// 缓冲区（最大上限）
        /// </summary>
        protected byte[] Buffer;
        /// <summary>
        /// 缓冲字节大小
        /// </summary>
        public const int BYTE_SIZE = 1;
        /// <summary>
        /// 缓冲短整型数
        /// </summary>
        public const int SHORT_SIZE = 2;
        /// <summary>
        /// 缓冲整数数据
        /// </summary>
        public const int INT_SIZE = 4;
        /// <summary>
        /// 缓冲长整型
        /// </summary>
        public const int LONG_SIZE = 8;
        /// <summary>
        /// 缓冲浮点数
        /// </summary>
        public const int FLOAT_SIZE = 4;
        /// <summary>
        /// 缓冲双精度浮点数
        /// </summary>
        public const int DOUBLE_SIZE = 8;

        /// <summary>
        /// 构造方法
        /// </summary>
        public RingStream()
        {
            Buffer = null;
            Length = 0;
            Position = 0;
            ValidLength = 0;
        }
        /// <summary>
        /// 流最大长度
        /// </summary>
        protected int Length { get; private set; }
        /// <summary>
        /// 游标
        /// </summary>
        public int Position { get; private set; }
        /// <summary>
        /// 有效长度
        /// </summary>
        public int ValidLength { get; private set; }
        /// <summary>
        /// 初始化数组大小
        /// </summary>
        /// <param name="capacity">流长度</param>
        public void Init( int capacity )
        {
            Buffer = new byte[capacity];
            Length = capacity;
            ValidLength = 0;
            Position = 0;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="bytes"></param>
        public void Init( byte[] bytes )
        {
            // The array becomes the buffer itself, without a copy. Any bytes already in it count
            // as free space, because ValidLength starts at 0.
            Buffer = bytes;
            Length = bytes.Length;
            ValidLength = 0;
            Position = 0;
        }
        /// <summary>
        /// 重置(一般是数据部队将要爆满，而需要重新加倍长度进行处理) (比如数据已经为1024（L）,下一次写入200个数据，可能已经1000了，需要重新申请空间(2048))
        /// </summary>
        /// <param name="count"></param>
        public void Reset( int count )
        {
            // count must be at least ValidLength, since Read copies every valid byte into the new
            // array. ValidLength is kept, and Position moves to 0 because the data now starts
            // there.
            byte[] newBuffer = new byte[count];
            Read(newBuffer, ValidLength);
            Buffer = null;
            Buffer = newBuffer;
            Position = 0;
            Length = count;
        }
        /// <summary>
        /// 读出bytes到buffer
        /// </summary>
        /// <param name="buffer">bytes</param>
        /// <param name="count">数据长度</param>
        /// <returns>读走的数据长度</returns>
        public int Read( byte[] buffer, int count )
        {
            // Position does not move; callers pair Read with Delete to consume. At most
            // ValidLength bytes are copied, and that count is returned.
            if ( count == 0 )
            {
                return 0;
            }
            
            int readDataLength = count;
            if ( readDataLength > ValidLength )
            {
                readDataLength = ValidLength;
            }
            // 此处是为了效率考虑，不是游标+长度大于总长度进行取模，以为游标头少的，可能会不值得进行取模
            if (readDataLength + Position >= Length)// 数据的游标起始位置+数据长度 超出了 实际长度
            {
                // Example: Length 10, Position 8 and 5 bytes to read copies 2 bytes from indexes 8
                // and 9, then 3 from indexes 0 to 2.
                int readLength = Length - Position;// 头到尾的长度，接下来分两段读取数据，从头到尾，从数组起始位置到读取所需，
                                                   // 数据不是重头开始的，需要进行取模偏移计数
                if (readLength > 0)
                {
                    System.Buffer.BlockCopy(Buffer, Position, buffer, 0, readLength);
                }
                System.Buffer.BlockCopy(Buffer, 0, buffer, readLength, (readDataLength - readLength));
            }
            else
            {
                // 直接读取就行
                System.Buffer.BlockCopy(Buffer, Position, buffer, 0, readDataLength);
            }
            return readDataLength;
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="size">删除尺寸大小</param>
        public void Delete(int size)
        {
            if (size > ValidLength)
            {
                size = ValidLength;
            }

            // size was capped above, so Position cannot pass the end of the valid data.
            Position += size;
            while (Position >= Length)
            {
                Position -= Length;
            }

            ValidLength -= size;
            // 最后应该设置为游标0处，方便接下来的任何操作
            if (0 == ValidLength)
                Position = 0;
        }

        /// <summary>
        /// 写入数据
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="dataSize">数据尺寸</param>
        public void AddData(byte[] data, int dataSize)
        {
            int bufferLength = Length;
            // 这种情况写数据，就要考虑是否写入新的内存，而不是以前的内存区域(防止覆盖未处理数据)
            while (ValidLength + dataSize >= bufferLength)
            {
                bufferLength += 1024;// 以前空间不足，需要扩张数据
            }
            if (bufferLength > Length)// 此处进行重新赋值内存空间
            {
                Reset(bufferLength);
            }
            // 对数据进行写操作
            int writePos = (Position + ValidLength) % Length;

            if (dataSize + writePos > Length)
            {   // 此情况就是分两段写，从游标位置写到尾部， 从0开始，不是从头到尾是因为有游标偏移
                int lastLength = Length - writePos;
                System.Buffer.BlockCopy(data, 0, Buffer, writePos, lastLength);
                System.Buffer.BlockCopy(data, lastLength, Buffer, 0, dataSize - lastLength);
            }
            else
            {   // 直接写入，没有考虑循环问题
                System.Buffer.BlockCopy(data, 0, Buffer, writePos, dataSize);
            }
            ValidLength += dataSize;
        }

        public void Clear()
        {
            ValidLength = 0;
            Position = 0;
            // The whole array is zeroed, not just the valid bytes.
            Memset(Buffer, 0, Length);
        }

        private void Memset(byte[] buf, byte val, int size)
        {
            for(int i = 0; i < size; i++)
            {
                buf[i] = val;
            }
        }
    }
}
