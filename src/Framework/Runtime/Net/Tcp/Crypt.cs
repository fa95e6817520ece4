/*
 * Keeps one process-wide XOR key pair for TCP packet bodies. initData derives the current key from
 * two embedded strings and copies it into the pending new key. crypt_make then XORs a buffer in
 * place with whichever key applies to the given packet index. All state is static, so every
 * connection in the process shares the keys and index markers. initData must run before the first
 * crypt_make so that the key arrays are filled.
 */
namespace Framework.Runtime.Net.Tcp
{
    public class Crypt
    {
        /// <summary>
        /// 收包索引
        /// </summary>
        private static ushort recvPacketIdx = 0;

        /// <summary>
        /// 发包索引
        /// </summary>
        private static ushort sendPacketIdx = 0;

        /// <summary>
        /// 接收新密钥索引
        /// </summary>
        private static ushort m_newKeyRecvIdx = 0;

        /// <summary>
        /// 发送新密钥索引
        /// </summary>
        private static ushort m_newKeySendIdx = 0;
        uint m_nextChangeKeyTime = 0;

        public const int KEY_MAX_LENGTH = 32;

        static int m_protocolKeyLen = 0;
        static char[] m_protocolKey = new char[KEY_MAX_LENGTH];

        static int m_newProtocolKeyLen = 0;
        static char[] m_newProtocolKey = new char[KEY_MAX_LENGTH];

        /// <summary>
        /// 检查版本是否一致
        /// </summary>
        bool m_bIsCheckVersion = false;

        static char[] __PROTOCOL_KEY__ = "PROTOCOL_KEY_PLACEHOLDER".ToCharArray();
        static int __PROTOCOL_KEY_LEN__ = __PROTOCOL_KEY__.Length;

        static char[] keySrc = "KEY_SOURCE_PLACEHOLDER".ToCharArray();
        static int origKeyLength = keySrc.Length;

        public static void initData()
        {
            m_protocolKeyLen = KEY_MAX_LENGTH;
            // CryptProtocolKey returns 0 on success, and the usable length then becomes the source
            // string length; on failure it stays at KEY_MAX_LENGTH.
            if (0 == CryptProtocolKey(ref m_protocolKey, m_protocolKeyLen, keySrc, origKeyLength))
            {
                m_protocolKeyLen = origKeyLength;
            }

            // The pending key starts as a copy of the current key and its length.
            Memcpy(ref m_newProtocolKey, m_protocolKey, KEY_MAX_LENGTH);
            m_newProtocolKeyLen = m_protocolKeyLen;

            m_newKeyRecvIdx = 0;
            m_newKeySendIdx = 0;

            recvPacketIdx = 0;
            sendPacketIdx = 0;
        }

        public static bool crypt_make(ref byte[] data, int size, ushort packetIdx, bool isEncrypt)
        {
            // Null or zero-size input is rejected with false, and the buffer is left untouched.
            if (null == data || 0 == size)
            {
                return false;
            }

            char[] pProtocolKey = m_protocolKey;
            int pProtocolKeyLen = m_protocolKeyLen;

            if (isEncrypt)
            {
                // Sending switches to the pending key when the send marker is nonzero and equals
                // this packet's index, or when it is 1. Because && binds tighter than ||, the test
                // reads (marker != 0 && index match) || marker == 1.
                if (0 != m_newKeySendIdx && packetIdx == m_newKeySendIdx || m_newKeySendIdx == 1)
                {
                    pProtocolKey = m_newProtocolKey;
                    pProtocolKeyLen = m_newProtocolKeyLen;
                    m_newKeyRecvIdx = 1;

                    // m_newKeyRecvIdx was set to 1 on the line above, so this branch always runs.
                    // The pending key becomes the current key and both markers return to 0.
                    if(m_newKeyRecvIdx == 1)
                    {
                        Memcpy(ref m_protocolKey, m_newProtocolKey, KEY_MAX_LENGTH);
                        m_protocolKeyLen = m_newProtocolKeyLen;

                        m_newKeySendIdx = 0;
                        m_newKeyRecvIdx = 0;
                    }
                }
            }

            if (!isEncrypt)
            {
                // Receiving uses the same rule with the receive marker. Setting the marker to 1
                // keeps every later received packet on the pending key until a send resets it.
                if(0 != m_newKeyRecvIdx && packetIdx == m_newKeyRecvIdx || m_newKeyRecvIdx == 1)
                {
                    pProtocolKey = m_newProtocolKey;
                    pProtocolKeyLen = m_newProtocolKeyLen;
                    m_newKeyRecvIdx = 1;
                }
            }

            // XOR is its own inverse, so the same call encrypts and decrypts as long as both sides
            // use the same key.
            CryptData(ref data, size, pProtocolKey, pProtocolKeyLen);

            return true;
        }

        static int CryptData(ref byte[] pData, int dataLength, char[] protocolKey, int protocolKeyLength)
        {
            // The key walk starts at index 2 and wraps to 0. For example, with a key length of 4
            // the bytes use key indices 2, 3, 0, 1, 2 and so on. With a length of 2 or less, the
            // first byte already wraps to 0.
            int j = 2;
            int i = 0;

            if (null == pData || null == protocolKey)
                return -1;

            for (i = 0; i < dataLength; i++)
            {
                if (j >= protocolKeyLength)
                    j = 0;

                // The byte is XORed with one key char, and the result keeps only its low 8 bits.
                pData[i] = (byte)(pData[i] ^ protocolKey[j]);                

                j++;
            }

            return 0;
        }

        static int CryptProtocolKey(ref char[] pKey, int keyLen, char[] pOrigKey, int origLen)
        {
            // Each source char is XORed with the embedded key, starting at that key's index 1 and
            // wrapping by its length. A source longer than keyLen returns -1 and leaves pKey
            // unchanged.
            int j = 1;

            if (null == pKey)
                return -1;

            if (origLen > keyLen)
            {
                return -1;
            }

            for (int i = 0; i < origLen; i++)
            {
                pKey[i] = (char)(pOrigKey[i] ^ __PROTOCOL_KEY__[j % __PROTOCOL_KEY_LEN__]);

                j++;
            }

            return 0;
        }

        static void Memcpy(ref char[] target, char[] srcArray, int len)
        {
            // Copies exactly len elements with no bounds check of its own; callers pass
            // KEY_MAX_LENGTH, which is the size of both key arrays.
            for(int i = 0; i < len; i++)
            {
                target[i] = srcArray[i];
            }
        }
    }
}
