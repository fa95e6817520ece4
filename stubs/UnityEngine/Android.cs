// Stand-in for the Unity engine: the Android bridge. There is no device here: each call prints what the game
// asks ("[Android] ..."); a Java object asked for is a handle named after the ask, anything else the type's default.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Console.Out.WriteLine("[Android] new " + className + "(" + Args(args) + ")");
        }

        internal AndroidJavaObject()
        {
        }

        internal string className { get; set; }

        public void Call(string methodName, params object[] args)
        {
            Ask(methodName + "(" + Args(args) + ")");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Ask<T>(methodName + "(" + Args(args) + ")", methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Ask<T>(methodName + "(" + Args(args) + ")", methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Ask<T>(fieldName, fieldName);
        }

        void Ask(string what)
        {
            Console.Out.WriteLine("[Android] " + className + "." + what);
        }

        T Ask<T>(string what, string name)
        {
            Ask(what);
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject { className = className + "." + name };
            }
            return default(T);
        }

        static string Args(params object[] args)
        {
            return string.Join(", ", (args ?? new object[] { null }).Select(a =>
                a == null ? "null" : a is string text ? "\"" + text + "\"" : a is AndroidJavaObject o ? o.className : a.ToString()));
        }

        /// <summary>
        /// Releases nothing; Unity's Dispose frees the Java reference the object holds.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            this.className = className;
        }
    }

    public class AndroidJavaProxy
    {
        /// <summary>
        /// The interface name is dropped, so no Java call ever reaches this proxy; Unity's proxy
        /// forwards calls on that interface to C# methods.
        /// </summary>
        public AndroidJavaProxy(string javaInterface)
        {
        }
    }
}
