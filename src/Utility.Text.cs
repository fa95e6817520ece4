using System;
using System.Text;

namespace Utility
{
    /// <summary>
    /// 文本相关的实用函数。
    /// </summary>
    public static class TextAPI
    {
        /// <summary>
        /// Each thread gets its own builder, so Format calls on different threads never share one
        /// buffer.
        /// </summary>
        [ThreadStatic]
        private static StringBuilder s_CachedStringBuilder;

        /// <summary>
        /// A [ThreadStatic] field starts null on every thread, so each thread makes its own
        /// builder on first use.
        /// </summary>
        private static StringBuilder CachedStringBuilder
        {
            get
            {
                if (s_CachedStringBuilder == null)
                {
                    s_CachedStringBuilder = new StringBuilder(1024);
                }
                return s_CachedStringBuilder;
            }
        }

        /// <summary>
        /// 将指定的对象列表中的每一个格式项替换为相应对象的值的文本表示形式。
        /// </summary>
        /// <param name="format">格式字符串。</param>
        /// <param name="arg0">第 0 个要格式化的对象。</param>
        /// <returns>格式化后的字符串。</returns>
        public static string Format(string format, object arg0)
        {
            if (format == null)
            {
                throw new Exception("Format is invalid.");
            }

            StringBuilder builder = CachedStringBuilder;
            // Resetting Length reuses the builder's capacity instead of allocating. ToString
            // copies the text out, so the next call may overwrite the buffer.
            builder.Length = 0;
            builder.AppendFormat(format, arg0);
            return builder.ToString();
        }

        /// <summary>
        /// 将指定的对象列表中的每一个格式项替换为相应对象的值的文本表示形式。
        /// </summary>
        /// <param name="format">格式字符串。</param>
        /// <param name="arg0">第 0 个要格式化的对象。</param>
        /// <param name="arg1">第 1 个要格式化的对象。</param>
        /// <returns>格式化后的字符串。</returns>
        public static string Format(string format, object arg0, object arg1)
        {
            if (format == null)
            {
                throw new Exception("Format is invalid.");
            }

            StringBuilder builder = CachedStringBuilder;
            builder.Length = 0;
            builder.AppendFormat(format, arg0, arg1);
            return builder.ToString();
        }

        /// <summary>
        /// 将指定的对象列表中的每一个格式项替换为相应对象的值的文本表示形式。
        /// </summary>
        /// <param name="format">格式字符串。</param>
        /// <param name="arg0">第 0 个要格式化的对象。</param>
        /// <param name="arg1">第 1 个要格式化的对象。</param>
        /// <param name="arg2">第 2 个要格式化的对象。</param>
        /// <returns>格式化后的字符串。</returns>
        public static string Format(string format, object arg0, object arg1, object arg2)
        {
            if (format == null)
            {
                throw new Exception("Format is invalid.");
            }

            StringBuilder builder = CachedStringBuilder;
            builder.Length = 0;
            builder.AppendFormat(format, arg0, arg1, arg2);
            return builder.ToString();
        }

        /// <summary>
        /// 将指定的对象列表中的每一个格式项替换为相应对象的值的文本表示形式。
        /// </summary>
        /// <param name="format">格式字符串。</param>
        /// <param name="args">包含零个或多个要格式化的对象的对象数组。</param>
        /// <returns>格式化后的字符串。</returns>
        public static string Format(string format, params object[] args)
        {
            if (format == null)
            {
                throw new Exception("Format is invalid.");
            }

            // args is null only when a caller passes null explicitly, and that throws here instead
            // of formatting.
            if (args == null)
            {
                throw new Exception("Args is invalid.");
            }

            StringBuilder builder = CachedStringBuilder;
            builder.Length = 0;
            builder.AppendFormat(format, args);
            return builder.ToString();
        }

        /// <summary>
        /// 获取类型的完整名。
        /// </summary>
        /// <typeparam name="T">要获取完整名的类型。</typeparam>
        /// <param name="name">名称。</param>
        /// <returns>类型的完整名。</returns>
        public static string GetFullName<T>(string name)
        {
            return GetFullName(typeof(T), name);
        }

        /// <summary>
        /// 获取类型的完整名。
        /// </summary>
        /// <param name="type">要获取完整名的类型。</param>
        /// <param name="name">名称。</param>
        /// <returns>类型的完整名。</returns>
        public static string GetFullName(Type type, string name)
        {
            if (type == null)
            {
                throw new Exception("Type is invalid.");
            }

            string fullName = type.FullName;
            // A null or empty name returns the type's full name alone. Otherwise the name is
            // appended: "Ns.Type" becomes "Ns.Type.name".
            return string.IsNullOrEmpty(name) ? fullName : Format("{0}.{1}", fullName, name);
        }
    }
}
