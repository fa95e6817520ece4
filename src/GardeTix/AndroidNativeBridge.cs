/*
 * Wraps calls from C# into a Java object on Android. Each call passes one string argument to a
 * Java method whose name is fixed by a constant, so the Java side exposes one entry point per
 * return type rather than one per feature. The plain helpers return the Java result directly. The
 * callback helpers first store the C# delegate on the shared AndroidNativeCallback proxy, then
 * hand that proxy to Java, which answers later through it. Every helper checks the Java object for
 * null and, if it is null, logs an error and returns a default instead of calling.
 */
using UnityEngine;
using Utility;

namespace GardeTix
{
    /// <summary>
    /// Holds only protected static helpers and constants, so derived components use them without
    /// needing an instance.
    /// </summary>
    public class AndroidNativeBridge : MonoBehaviour
    {
        /// <summary>
        /// Java method names for the synchronous calls; AndroidJavaObject.Call resolves the method
        /// by name and argument types at run time, so each string must match the Java method
        /// exactly.
        /// </summary>
        protected const string ANDROID_VOIDMETHOD = "VoidMethod";
        protected const string ANDROID_INTMETHOD = "IntMethod";
        protected const string ANDROID_LONGMETHOD = "LongMethod";
        protected const string ANDROID_BOOLMETHOD = "BoolMethod";
        protected const string ANDROID_STRINGMETHOD = "StringMethod";


        /// <summary>
        /// Java method names for the asynchronous variants; each receives the string parameter plus
        /// the callback proxy as a second argument.
        /// </summary>
        protected const string ANDROID_VOIDCALLBACKMETHOD = "VoidCallbackMethod";
        protected const string ANDROID_INTCALLBACKMETHOD = "IntCallbackMethod";
        protected const string ANDROID_BOOLCALLBACKMETHOD = "BoolCallbackMethod";
        protected const string ANDROID_STRINGCALLBACKMETHOD = "StringCallbackMethod";

        protected static void NativeVoidMethod(AndroidJavaObject javaObj, string parameter)
        {
            if (javaObj != null)
            {
                javaObj.Call(ANDROID_VOIDMETHOD, parameter);
            }
            else
            {
                Debug.LogError("[AndroidNativeBridge] NativeVoidMethod javaObj is null!");
            }
        }

        protected static int NativeIntMethod(AndroidJavaObject javaObj, string parameter)
        {
            if (javaObj != null)
            {
                return javaObj.Call<int>(ANDROID_INTMETHOD, parameter);
            }
            else
            {
                Debug.LogError("[AndroidNativeBridge] NativeIntMethod javaObj is null!");
            }
            // Reached only when javaObj is null; this 0 looks the same as a real 0 returned by
            // Java, so callers can't use it to detect the missing object.
            return 0;
        }

        protected static long NativeLongMethod(AndroidJavaObject javaObj, string parameter)
        {
            if (javaObj != null)
            {
                return javaObj.Call<long>(ANDROID_LONGMETHOD, parameter);
            }
            else
            {
                Debug.LogError("[AndroidNativeBridge] NativeLongMethod javaObj is null!");
            }
            return 0;
        }

        protected static bool NativeBoolMethod(AndroidJavaObject javaObj, string parameter)
        {
            if (javaObj != null)
            {
                return javaObj.Call<bool>(ANDROID_BOOLMETHOD, parameter);
            }
            else
            {
                Debug.LogError("[AndroidNativeBridge] NativeBoolMethod javaObj is null!");
            }
            return false;
        }

        protected static string NativeStringMethod(AndroidJavaObject javaObj, string parameter)
        {
            if (javaObj != null)
            {
                return javaObj.Call<string>(ANDROID_STRINGMETHOD, parameter);
            }
            else
            {
                Debug.LogError("[AndroidNativeBridge] NativeStringMethod javaObj is null!");
            }
            // Null here means the Java object was missing, which a caller can't tell apart from a
            // Java method that itself returned null.
            return null;
        }

        protected static void NativeVoidCallbackMethod(AndroidJavaObject javaObj, string parameter, PlatformCallbackWithVoid callback)
        {
            if (javaObj != null)
            {
                // The delegate is registered before the Java call so it is already in place if
                // Java answers synchronously inside Call. The proxy keeps one delegate per result
                // type, so a second void-callback call made before the first is answered replaces
                // the first delegate, and both answers reach the newer one.
                AndroidNativeCallback.GetInstance().SetVoidCallback(callback);
                javaObj.Call(ANDROID_VOIDCALLBACKMETHOD, parameter, AndroidNativeCallback.GetInstance());
            }
            else
            {
                Debug.LogError("[AndroidNativeBridge] NativeVoidCallbackMethod javaObj is null!");
            }
        }

        protected static void NativeIntCallbackMethod(AndroidJavaObject javaObj, string parameter, PlatformCallbackWithInt callback)
        {
            if (javaObj != null)
            {
                // Same order as the void variant: the single int slot on the singleton is
                // overwritten first, then that same proxy is passed to Java.
                AndroidNativeCallback.GetInstance().SetIntCallback(callback);
                javaObj.Call(ANDROID_INTCALLBACKMETHOD, parameter, AndroidNativeCallback.GetInstance());
            }
            else
            {
                Debug.LogError("[AndroidNativeBridge] NativeIntCallbackMethod javaObj is null!");
            }
        }

        protected static void NativeBoolCallbackMethod(AndroidJavaObject javaObj, string parameter, PlatformCallbackWithBool callback)
        {
            if (javaObj != null)
            {
                // Overwrites the one bool slot before calling Java, so overlapping bool requests
                // share the last delegate set.
                AndroidNativeCallback.GetInstance().SetBoolCallback(callback);
                javaObj.Call(ANDROID_BOOLCALLBACKMETHOD, parameter, AndroidNativeCallback.GetInstance());
            }
            else
            {
                Debug.LogError("[AndroidNativeBridge] NativeBoolCallbackMethod javaObj is null!");
            }
        }

        protected static void NativeStringCallbackMethod(AndroidJavaObject javaObj, string parameter, PlatformCallbackWithString callback)
        {
            if (javaObj != null)
            {
                // Overwrites the one string slot before calling Java, so overlapping string
                // requests share the last delegate set.
                AndroidNativeCallback.GetInstance().SetStringCallback(callback);
                javaObj.Call(ANDROID_STRINGCALLBACKMETHOD, parameter, AndroidNativeCallback.GetInstance());
            }
            else
            {
                Debug.LogError("[AndroidNativeBridge] NativeStringCallbackMethod javaObj is null!");
            }
        }
    }
}
