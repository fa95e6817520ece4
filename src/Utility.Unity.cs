/*
 * Null-guarded wrappers for common Unity GameObject and Transform operations, touch input read by
 * touch index, platform folder naming, a coroutine that fetches text with UnityWebRequest, and
 * lookups from a GameObject to its attached UI module instance. Null checks go through Unity's
 * object comparison, so destroyed objects are skipped the same way as null references.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace Utility
{
    public class UnityAPI
    {
        public static void Destory(UnityEngine.Object obj)
        {
            if (obj != null)
            {
                // Object.Destroy defers the actual destruction until after the current Update
                // loop, unlike DestoryImmediate below.
                UnityEngine.Object.Destroy(obj);
            }
        }

        public static void DestoryImmediate(UnityEngine.Object obj)
        {
            if (obj != null)
            {
                UnityEngine.Object.DestroyImmediate(obj);
            }
        }

        public static GameObject AddChild(Transform parent, GameObject child)
        {
            if (null == parent || null == child)
            {
                return null;
            }

            // The copy is made only after both arguments pass the null check, and it is then
            // parented with its local transform reset.
            GameObject go = GameObject.Instantiate(child);
            UnityAPI.SetParent(parent, go.transform);
            return go;
        }

        public static void SetParent(Transform parent, Transform child)
        {
            if (null == parent || null == child)
            {
                return;
            }
            // SetParent keeps the world pose, so the three resets that follow are what put the
            // child at the parent's origin with no rotation and unit scale.
            child.SetParent(parent);
            child.localPosition = Vector3.zero;
            child.localEulerAngles = Vector3.zero;
            child.localScale = Vector3.one;
        }

        public static void SetActive(Component component, bool value)
        {
            if (component != null)
            {
                // Calls SetActive only on a real change.
                if (component.gameObject.activeSelf != value)
                {
                    component.gameObject.SetActive(value);
                }
            }
        }

        public static void SetActive(GameObject gameObject, bool value)
        {
            if (gameObject != null)
            {
                if (gameObject.activeSelf != value)
                {
                    gameObject.SetActive(value);
                }
            }
        }

        public static void SetEnabled(Behaviour behaviour, bool value)
        {
            if (behaviour != null)
            {
                behaviour.enabled = value;
            }
        }

        public static void SetLocalScale(Component component, Vector3 value)
        {
            if (component != null)
            {
                component.transform.localScale = value;
            }
        }

        public static void SetLocalScale(GameObject gameObject, Vector3 value)
        {
            if (gameObject != null)
            {
                gameObject.transform.localScale = value;
            }
        }

        public static void SetLocalPosition(Component component, Vector3 value)
        {
            if (component != null)
            {
                component.transform.localPosition = value;
            }
        }

        public static void SetLocalRotation(Component component, Vector3 value)
        {
            if (component != null)
            {
                component.transform.localEulerAngles = value;
            }
        }

        public static Transform GetChild(Transform transform, string boneName)
        {
            // Transform.Find checks direct children by name. On a miss, the search recurses
            // depth-first through each child in order and returns the first match, or null if
            // there is none.
            Transform child = transform.Find(boneName);
            if (child == null)
            {
                foreach (Transform item in transform)
                {
                    child = GetChild(item, boneName);
                    if (child != null)
                    {
                        return child;
                    }
                }
            }

            return child;
        }

        public static bool GetMouseButtonDown(int Id)
        {
            // Id is an index into Input.touches, not a fingerId. With fewer touches than Id + 1,
            // there is no press.
            if (Input.touchCount <= Id)
            {
                return false;
            }

            if (Input.GetTouch(Id).phase == TouchPhase.Began)
            {
                return true;
            }

            return false;
        }

        public static bool GetMouseButtonUp(int Id)
        {
            // A missing touch at this index counts as released, so this returns true when no
            // finger is down.
            if (Input.touchCount <= Id)
            {
                return true;
            }
            var t = Input.GetTouch(Id);
            if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
            {
                return true;
            }
            return false;
        }

        public static Vector3 GetMousePosition(int Id)
        {
            if (Input.touchCount <= Id)
            {
                return Vector3.zero;
            }

            // The touch's 2D screen position is widened to a Vector3 with a z of 0.
            return (Vector3)Input.GetTouch(Id).position;
        }

        public static string PlatformFolderName()
        {
            // Android and iOS players map to their own folders, the macOS editor uses "ios", and
            // every other platform falls back to "android".
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return "android";
                case RuntimePlatform.IPhonePlayer:
                    return "ios";
                case RuntimePlatform.OSXEditor:
                    return "ios";
                default:
                    return "android";
            }
        }

        public static IEnumerator LoadText(string assetPath, Action<string> callback)
        {
            UnityWebRequest request = UnityWebRequest.Get(assetPath);
            // Must be run as a coroutine. The callback fires once the request completes and
            // receives null on a network or HTTP error.
            yield return request.SendWebRequest();

            string result = null;
            if (request.isDone && request.isNetworkError == false && request.isHttpError == false)
            {
                result = request.downloadHandler.text;
            }

            if (callback != null)
            {
                callback(result);
            }
        }

        public static T GetBehaviour<T>(GameObject child) where T : Framework.Runtime.UI.UIBehaviour
        {
            if (child == null)
            {
                return null;
            }
            Framework.Runtime.UI.UGUIBehaviour widget = child.GetComponent<Framework.Runtime.UI.UGUIBehaviour>();
            if (widget == null)
            {
                return null;
            }

            // The component's UIModuleInstance is cast with as, so a module of a different type
            // yields null, just like a missing component.
            return widget.UIModuleInstance as T;
        }

        public static T GetWindiw<T>(GameObject child) where T : Framework.Runtime.UI.UIWindow
        {
            if (child == null)
            {
                return null;
            }
            Framework.Runtime.UI.UGUIWindow window = child.GetComponent<Framework.Runtime.UI.UGUIWindow>();
            if (window == null)
            {
                return null;
            }

            // Performs the same lookup as GetBehaviour, but through the UGUIWindow component.
            return window.UIModuleInstance as T;
        }
    }
}
