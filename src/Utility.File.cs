/*
 * Provides string and buffer hashing, Base64 text conversion, XOR-based encryption of file data
 * with one fixed key, and path and directory helpers. The encrypt and decrypt methods are thin
 * wrappers over Encryption, so XORing twice with the same key restores the data. String MD5
 * results are memoised in a static dictionary that is never cleared.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Collections.Generic;

namespace Utility
{
    /// <summary>
    /// 文件相关的实用函数。
    /// </summary>
    public class FileAPI
    {
        /// <summary>
        /// Shared by all four encrypt and decrypt methods. Data written with a Quick or full method
        /// must be read back with the matching one, since Quick covers only the first 512 bytes.
        /// </summary>
        private static byte[] EncryptKey = Encoding.UTF8.GetBytes("FILE_ENCRYPT_KEY_PLACEHOLDER");
        private static Dictionary<string, string> md5Map = new Dictionary<string, string>();

        /// <summary>
        /// 获取字符串的 MD5 值
        /// </summary>
        public static string GetMD5WithString(string data)
        {
            string cacheMd5 = string.Empty;
            if (md5Map.TryGetValue(data, out cacheMd5))
                return cacheMd5;

            cacheMd5 = string.Empty;
            byte[] bytes = Encoding.GetEncoding("utf-8").GetBytes(data);
            var md5 = new MD5CryptoServiceProvider();
            byte[] result = md5.ComputeHash(bytes);
            for (int i = 0; i < result.Length; i++)
            {
                // Each hash byte becomes two lowercase hex digits, giving a 32-character string
                // for the 16-byte MD5 result.
                cacheMd5 += result[i].ToString("x2");
            }
            // Stores the result under the input string, so the map grows by one entry for each
            // distinct string hashed.
            md5Map.Add(data, cacheMd5);
            return cacheMd5;
        }

        /// <summary>
        /// 获取文件数据的 MD5 值
        /// </summary>
        public static string GetMD5WithBuffer(byte[] data)
        {
            string cacheMd5 = string.Empty;
            var md5 = new MD5CryptoServiceProvider();
            byte[] result = md5.ComputeHash(data);
            for (int i = 0; i < result.Length; i++)
            {
                cacheMd5 += result[i].ToString("x2");
            }
            return cacheMd5;
        }

        public static string DecodeBase64(string base64)
        {
            var ret = string.Empty;
            try
            {
                byte[] bytes = Convert.FromBase64String(base64);
                ret = Encoding.UTF8.GetString(bytes);
            }
            catch
            {
                // Input that is not valid Base64 comes back unchanged, so a caller cannot tell a
                // failed decode from a successful one by the result alone.
                ret = base64;
            }
            return ret;
        }

        public static string EncodeBase64(string value)
        {
            var ret = string.Empty;
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(value);
                ret = Convert.ToBase64String(bytes);
            }
            catch
            {
                ret = value;
            }
            return ret;
        }

        /// <summary>
        /// 快速加密文件数据
        /// </summary>
        public static byte[] QuickEncrypt(byte[] data)
        {
            // QuickEncrypt XORs the caller's array in place, whereas QuickDecrypt below works on a
            // copy.
            return Encryption.GetQuickSelfXorBytes(data, EncryptKey);
        }

        /// <summary>
        /// 快速解密文件数据
        /// </summary>
        public static byte[] QuickDecrypt(byte[] data)
        {
            return Encryption.GetQuickXorBytes(data, EncryptKey);
        }

        /// <summary>
        /// 完整加密文件数据
        /// </summary>
        public static byte[] Encrypt(byte[] data)
        {
            return Encryption.GetSelfXorBytes(data, EncryptKey);
        }

        /// <summary>
        /// 完整解密文件数据
        /// </summary>
        public static byte[] Decrypt(byte[] data)
        {
            return Encryption.GetXorBytes(data, EncryptKey);
        }

        /// <summary>
        /// 格式化路径
        /// </summary>
        public static string GetRegularPath(string path)
        {
            if (path == null)
            {
                return null;
            }

            return path.Replace('\\', '/');
        }

        /// <summary>
        /// 移除空目录（应用程序可读写目录）。
        /// </summary>
        /// <param name="directoryName">要移除空目录的目录名。</param>
        /// <returns>是否移除空目录成功。</returns>
        public static bool RemoveEmptyDirectory(string directoryName)
        {
            if (string.IsNullOrEmpty(directoryName))
            {
                throw new Exception("Directory name is invalid.");
            }

            try
            {
                if (!Directory.Exists(directoryName))
                {
                    return false;
                }

                // Each subdirectory that is removed recursively lowers the count; any one left
                // behind keeps this directory too.
                string[] subDirectoryNames = Directory.GetDirectories(directoryName, "*");
                int removedSubDirectoryCount = subDirectoryNames.Length;
                foreach (string subDirectoryName in subDirectoryNames)
                {
                    if (RemoveEmptyDirectory(subDirectoryName))
                    {
                        removedSubDirectoryCount--;
                    }
                }

                if (removedSubDirectoryCount > 0)
                {
                    return false;
                }

                if (Directory.GetFiles(directoryName, "*").Length > 0)
                {
                    return false;
                }

                Directory.Delete(directoryName);
                return true;
            }
            catch
            {
                // Any I/O or permission failure is reported as false instead of being thrown.
                return false;
            }
        }

        /// <summary>
        /// 从文件路径中获取不带扩展名的文件名
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetFileNameWithoutExtension(string fileName)
        {
            int start = 0;
            int length = 0;
            start = fileName.LastIndexOf('/');
            if (start <= 0)
            {
                start = 0;
            }
            else
            {
                start++;
            }
            // For "a/b/c.txt", start is 4 and the dot is at 5, so the result is "c". In
            // "dir.v2/file" the dot lies before start, so the name runs to the end and the result
            // is "file".
            length = fileName.LastIndexOf('.');
            // With no slash and no dot after index 0, the whole input is returned unchanged,
            // including names like ".txt".
            if (start <= 0 && length <= 0)
            {
                return fileName;
            }
            if (length < start)
            {
                length = fileName.Length;
            }
            return fileName.Substring(start, length - start);
        }

        /// <summary>
        /// 获取不带扩展名的文件路径
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetFilePathWithoutExtension(string fileName)
        {
            int start = 0;
            int length = 0;
            // Uses the last dot anywhere in the path, so "Atlas/ui.png" becomes "Atlas/ui", and a
            // path with no dot is returned unchanged.
            length = fileName.LastIndexOf('.');
            if (start <= 0 && length <= 0)
            {
                return fileName;
            }
            if (length <= 0)
            {
                length = fileName.Length;
            }
            return fileName.Substring(start, length - start);
        }
    }
}
