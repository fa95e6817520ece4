/*
 * Provides a single C# object that stands in for a Java callback interface, so Java code can
 * report results back to C#. AndroidNativeBridge stores a delegate in one of four slots (void,
 * int, bool, string) and then passes this object to Java. When Java calls the interface method of
 * the matching name, AndroidJavaProxy routes it to the same-named C# method, which forwards to the
 * stored delegate. Slots are not cleared after use, so a later answer of the same type reaches the
 * same delegate until it is replaced.
 */
using UnityEngine;
using Utility;

namespace GardeTix
{
    public class AndroidNativeCallback : AndroidJavaProxy {

        /// <summary>
        /// Fully qualified name of the Java interface this proxy implements; it must match the Java
        /// side exactly.
        /// </summary>
        protected const string JAVANATIVECALLBACKPATH = "com.welrevio.base.sdk.NativeCallback";
        private static AndroidNativeCallback mInstance;
        private static readonly object locker = new object();

        public AndroidNativeCallback() : base(JAVANATIVECALLBACKPATH)
        {
        }

        /// <summary>
        /// Double-checked locking: the outer test skips the lock once the instance exists, and the
        /// inner test stops two threads that both passed the outer test from each creating one.
        /// </summary>
        public static AndroidNativeCallback GetInstance()
        {
            if (mInstance == null)
            {
                lock (locker)
                {
                    if (mInstance == null)
                    {
                        mInstance = new AndroidNativeCallback();
                    }
                }
            }
            return mInstance;
        }

        private PlatformCallbackWithVoid _androidVoidCallback;

        public void SetVoidCallback(PlatformCallbackWithVoid callback)
        {
            _androidVoidCallback = callback;
        }


        /// <summary>
        /// Does nothing when no delegate is set, so an answer that arrives before any registration
        /// is dropped silently.
        /// </summary>
        private void CallbackWithVoid()
        {
            if (_androidVoidCallback != null)
            {
                _androidVoidCallback();
            }
        }

        private PlatformCallbackWithInt _androidIntCallback;

        public void SetIntCallback(PlatformCallbackWithInt callback)
        {
            _androidIntCallback = callback;
        }


        /// <summary>
        /// Forwards the Java result unchanged; with no registered delegate the value is discarded.
        /// </summary>
        private void CallbackWithInt(int result)
        {
            if (_androidIntCallback != null)
            {
                _androidIntCallback(result);
            }
        }


        private PlatformCallbackWithBool _androidBoolCallback;

        public void SetBoolCallback(PlatformCallbackWithBool callback)
        {
            _androidBoolCallback = callback;
        }


        /// <summary>
        /// Same forwarding rule for bool results: the value is passed through as-is, or discarded
        /// if no delegate is set.
        /// </summary>
        private void CallbackWithBool(bool result)
        {
            if (_androidBoolCallback != null)
            {
                _androidBoolCallback(result);
            }
        }


        private PlatformCallbackWithString _androidStringCallback;

        public void SetStringCallback(PlatformCallbackWithString callback)
        {
            _androidStringCallback = callback;
        }


        /// <summary>
        /// A null string from Java is handed to the delegate as null; nothing here substitutes an
        /// empty string.
        /// </summary>
        private void CallbackWithString(string result)
        {
            if (_androidStringCallback != null)
            {
                _androidStringCallback(result);
            }
        }
    }

}
