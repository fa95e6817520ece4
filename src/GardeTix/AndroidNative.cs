/*
 * Static forwarders to the helpers inherited from AndroidNativeBridge, one for each result type:
 * each passes its Java object and single string parameter unchanged to the matching
 * Native...Method. The direct forms return that helper's value. The callback forms return nothing
 * and hand the caller's typed callback on instead. Nothing is checked on the way, so null objects,
 * parameters or callbacks reach the bridge as given. There is a long form that returns directly
 * but no long callback form.
 */
using UnityEngine;

namespace GardeTix
{
    /// <summary>
    /// The public face of AndroidNativeBridge that the platform SDK classes call: each call is sent
    /// to the Java object by the bridge's fixed method names.
    /// </summary>
    public class AndroidNative : AndroidNativeBridge
    {
        public static void AndroidNativeVoidMethod(AndroidJavaObject javaObj, string parameter)
        {
            NativeVoidMethod(javaObj, parameter);
        }

        public static int AndroidNativeIntMethod(AndroidJavaObject javaObj, string parameter)
        {
            return NativeIntMethod(javaObj, parameter);
        }

        public static long AndroidNativeLongMethod(AndroidJavaObject javaObj, string parameter)
        {
            return NativeLongMethod(javaObj, parameter);
        }

        public static bool AndroidNativeBoolMethod(AndroidJavaObject javaObj, string parameter)
        {
            return NativeBoolMethod(javaObj, parameter);
        }

        public static string AndroidNativeStringMethod(AndroidJavaObject javaObj, string parameter)
        {
            return NativeStringMethod(javaObj, parameter);
        }

        /// <summary>
        /// Any result of the call can reach the caller only through the callback passed on here,
        /// since this method returns nothing itself.
        /// </summary>
        public static void AndroidNativeVoidCallback(AndroidJavaObject javaObj, string parameter, PlatformCallbackWithVoid callback)
        {
            NativeVoidCallbackMethod(javaObj, parameter, callback);
        }

        public static void AndroidNativeIntCallback(AndroidJavaObject javaObj, string parameter, PlatformCallbackWithInt callback)
        {
            NativeIntCallbackMethod(javaObj, parameter, callback);
        }

        public static void AndroidNativeBoolCallback(AndroidJavaObject javaObj, string parameter, PlatformCallbackWithBool callback)
        {
            NativeBoolCallbackMethod(javaObj, parameter, callback);
        }

        public static void AndroidNativeStringCallback(AndroidJavaObject javaObj, string parameter, PlatformCallbackWithString callback)
        {
            NativeStringCallbackMethod(javaObj, parameter, callback);
        }
    }
}
