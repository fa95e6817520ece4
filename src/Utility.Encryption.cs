/*
 * Applies a repeating-key XOR to byte arrays, either to the whole array or only to a leading
 * prefix; the Quick variants stop after 512 bytes. The Self variants change the passed array in
 * place and return it, while the others copy it first and XOR the copy. Every overload ends in
 * GetSelfXorBytes. Applying the same key twice restores the original bytes.
 */
using System;

namespace Utility
{
    /// <summary>
    /// 加密解密相关的实用函数。
    /// </summary>
    public class Encryption
    {
        /// <summary>
        /// Prefix length used by the Quick overloads; shorter arrays are processed in full.
        /// </summary>
        private const int QuickEncryptLength = 512;

        /// <summary>
        /// 获取指定数据的异或结果（快速）。
        /// </summary>
        /// <param name="bytes">要处理的数据流。</param>
        /// <param name="code">异或码流。</param>
        /// <returns>异或结果。</returns>
        public static byte[] GetQuickXorBytes(byte[] bytes, byte[] code)
        {
            return GetXorBytes(bytes, code, QuickEncryptLength);
        }

        /// <summary>
        /// 对指定数据进行异或（快速）。
        /// </summary>
        /// <param name="bytes">要处理的数据流。</param>
        /// <param name="code">异或码流。</param>
        /// <returns>异或结果。</returns>
        public static byte[] GetQuickSelfXorBytes(byte[] bytes, byte[] code)
        {
            return GetSelfXorBytes(bytes, code, QuickEncryptLength);
        }

        /// <summary>
        /// 获取指定数据的异或结果。
        /// </summary>
        /// <param name="bytes">要处理的数据流。</param>
        /// <param name="code">异或码流。</param>
        /// <returns>异或结果。</returns>
        public static byte[] GetXorBytes(byte[] bytes, byte[] code)
        {
            // -1 falls into the out-of-range branch, which means the whole array.
            return GetXorBytes(bytes, code, -1);
        }

        /// <summary>
        /// 对指定数据进行异或。
        /// </summary>
        /// <param name="bytes">要处理的数据流。</param>
        /// <param name="code">异或码流。</param>
        /// <returns>异或结果。</returns>
        public static byte[] GetSelfXorBytes(byte[] bytes, byte[] code)
        {
            return GetSelfXorBytes(bytes, code, -1);
        }

        /// <summary>
        /// 获取指定数据的异或结果。
        /// </summary>
        /// <param name="bytes">要处理的数据流。</param>
        /// <param name="code">异或码流。</param>
        /// <returns>异或结果。</returns>
        public static byte[] GetXorBytes(byte[] bytes, byte[] code, int length)
        {
            if (bytes == null)
            {
                return null;
            }

            int bytesLength = bytes.Length;
            if (length < 0 || length > bytesLength)
            {
                length = bytesLength;
            }

            // Copies so the caller's array is left as it was. The key checks happen only after
            // this copy, inside GetSelfXorBytes.
            byte[] encryptBytes = new byte[bytesLength];
            Buffer.BlockCopy(bytes, 0, encryptBytes, 0, bytesLength);
            return GetSelfXorBytes(encryptBytes, code, length);
        }

        /// <summary>
        /// 对指定数据进行异或。
        /// </summary>
        /// <param name="bytes">要处理的数据流。</param>
        /// <param name="code">异或码流。</param>
        /// <returns>异或结果。</returns>
        public static byte[] GetSelfXorBytes(byte[] bytes, byte[] code, int length)
        {
            // A null array returns null before the key is checked, so a null key with null data
            // does not throw.
            if (bytes == null)
            {
                return null;
            }

            if (code == null)
            {
                throw new Exception("Code is invalid.");
            }

            int codeLength = code.Length;
            if (codeLength <= 0)
            {
                throw new Exception("Code length is invalid.");
            }

            int codePosition = 0;
            int bytesLength = bytes.Length;
            if (length < 0 || length > bytesLength)
            {
                length = bytesLength;
            }

            // The key index wraps with modulo: with a 3-byte key, bytes 0 to 4 use key bytes 0, 1,
            // 2, 0, 1.
            for (int i = 0; i < length; i++)
            {
                bytes[i] ^= code[codePosition++];
                codePosition %= codeLength;
            }

            return bytes;
        }
    }
}
