/*
 * Looks up types across the assemblies that were loaded into the current application domain when
 * the class was first used. The static constructor takes that snapshot once, and every method
 * reads it. GetType adds a name-to-type cache that is filled only by successful lookups, so
 * repeated queries for the same name skip reflection.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

namespace Utility
{
    /// <summary>
    /// 程序集相关的实用函数。
    /// </summary>
    public static class Assembly
    {
        /// <summary>
        /// Filled once by the static constructor; assemblies loaded after that are never searched
        /// or listed.
        /// </summary>
        private static readonly System.Reflection.Assembly[] s_Assemblies;
        /// <summary>
        /// Keyed by the exact string passed to GetType. Names that resolve to no type are not
        /// stored, so each failed lookup repeats the full search.
        /// </summary>
        private static readonly Dictionary<string, Type> s_CachedTypes = new Dictionary<string, Type>();

        static Assembly()
        {
            s_Assemblies = AppDomain.CurrentDomain.GetAssemblies();
        }

        /// <summary>
        /// 获取已加载的程序集。
        /// </summary>
        /// <returns>已加载的程序集。</returns>
        public static System.Reflection.Assembly[] GetAssemblies()
        {
            // Returns the snapshot array itself, so a caller that writes into it changes what the
            // other methods here search.
            return s_Assemblies;
        }

        /// <summary>
        /// 获取已加载的程序集中的所有类型。
        /// </summary>
        /// <returns>已加载的程序集中的所有类型。</returns>
        public static Type[] GetTypes()
        {
            List<Type> types = new List<Type>();
            foreach (System.Reflection.Assembly assembly in s_Assemblies)
            {
                types.AddRange(assembly.GetTypes());
            }
            return types.ToArray();
        }

        /// <summary>
        /// 获取已加载的程序集中的所有类型。
        /// </summary>
        /// <param name="results">已加载的程序集中的所有类型。</param>
        public static void GetTypes(List<Type> results)
        {
            if (results == null)
            {
                throw new Exception("Results is invalid.");
            }

            // Clearing first means the list holds only this call's result, which lets a caller
            // reuse one list across calls.
            results.Clear();
            foreach (System.Reflection.Assembly assembly in s_Assemblies)
            {
                results.AddRange(assembly.GetTypes());
            }
        }

        /// <summary>
        /// 获取指定类型名的类型。
        /// </summary>
        /// <param name="typeName">要获取类型的名称。</param>
        /// <returns>指定类型名的类型，若对应类型不存在则返回空。</returns>
        public static Type GetType(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                throw new Exception("Type name is invalid.");
            }

            Type type = null;
            if (s_CachedTypes.TryGetValue(typeName, out type))
            {
                return type;
            }

            // Without an assembly name, Type.GetType searches only the calling assembly and
            // mscorlib, which is why the loop below retries with each assembly's full name.
            type = Type.GetType(typeName);
            if (type != null)
            {
                s_CachedTypes.Add(typeName, type);
                return type;
            }

            foreach (System.Reflection.Assembly assembly in s_Assemblies)
            {
                // Builds an assembly-qualified name, such as "Game.Player, " followed by the
                // assembly's full name. The first assembly in snapshot order that resolves it wins
                // and is cached.
                type = Type.GetType(Utility.TextAPI.Format("{0}, {1}", typeName, assembly.FullName));
                if (type != null)
                {
                    s_CachedTypes.Add(typeName, type);
                    return type;
                }
            }

            return null;
        }
    }
}
