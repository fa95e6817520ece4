/*
 * On notch-screen devices, pulls the RectTransform's top or right edge inward by size when the
 * object wakes; the notch check runs once and is cached in a static shared by all instances.
 */
using GameMain.Runtime;
using UnityEngine;
using UnityEngine.UI;

public class ParentEdgeExtend : MonoBehaviour
{
    private static bool? isNotchScreen;
    public RectTransform.Edge edge;
    public float size;

    private void Awake()
    {
        if(!isNotchScreen.HasValue)
            isNotchScreen = PlatformManager.GetInstance().isNotchScreen();
        if(isNotchScreen == true)
        {
            RectTransform rect = transform.GetComponent<RectTransform>();
            // Only Top and Right are handled; other edges leave the rect unchanged.
            switch (edge)
            {
                case RectTransform.Edge.Top:
                    rect.offsetMax = new Vector2(rect.offsetMax.x, -size);
                    break;
                case RectTransform.Edge.Right:
                    rect.offsetMax = new Vector2(-size, rect.offsetMax.y);
                    break;
            }
        }
    }
}
