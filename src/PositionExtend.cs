/*
 * On notch-screen devices, replaces the RectTransform's anchored position with the serialized
 * value at Awake; the notch check is cached once for all instances.
 */
using GameMain.Runtime;
using UnityEngine;
using UnityEngine.UI;


public class PositionExtend : MonoBehaviour
{
    [SerializeField] 
    private Vector2 anchoredPosition = Vector2.zero;
    private static bool? isNotchScreen;

    void Awake()
    {
        if(!isNotchScreen.HasValue)
            isNotchScreen = PlatformManager.GetInstance().isNotchScreen();
        if (isNotchScreen == true)
        {
            (transform as RectTransform).anchoredPosition = anchoredPosition;

        }
    }
}
