// Stand-in for the Unity engine: the Android bridge. There is no device here: calls answer the type's default.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        internal AndroidJavaObject()
        {
        }

        internal string className { get; set; }

        public void Call(string methodName, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public T Get<T>(string fieldName)
        {
            return default(T);
        }

        public void Set<T>(string fieldName, T val)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return default(T);
        }

        public void SetStatic<T>(string fieldName, T val)
        {
        }

        public IntPtr GetRawObject()
        {
            return IntPtr.Zero;
        }

        public IntPtr GetRawClass()
        {
            return IntPtr.Zero;
        }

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
        public readonly AndroidJavaClass javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = new AndroidJavaClass(javaInterface);
        }

        public AndroidJavaProxy(AndroidJavaClass javaInterface)
        {
            this.javaInterface = javaInterface;
        }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            return null;
        }

        public virtual AndroidJavaObject Invoke(string methodName, AndroidJavaObject[] javaArgs)
        {
            return null;
        }
    }

    public delegate void AndroidJavaRunnable();

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }
}
