using GameMain.Runtime;
using UnityEngine;
using UnityEngine.UI;

public class ParentEdgeExtend : MonoBehaviour
{
    /// <summary>
    /// Queried once and shared by every instance for the rest of the run.
    /// </summary>
    private static bool? isNotchScreen;
    public RectTransform.Edge edge;
    public float size;

    private void Awake()
    {
        if(!isNotchScreen.HasValue)
            isNotchScreen = PlatformManager.GetInstance().isNotchScreen();
        if(isNotchScreen == true)
        {
            RectTransform parent = transform.GetComponent<RectTransform>();
            // Only Top and Right are handled, and other edges leave the rect unchanged. A size of
            // 80 pulls that edge 80 units inward from the anchors.
            switch (edge)
            {
                case RectTransform.Edge.Top:
                    parent.offsetMax = new Vector2(parent.offsetMax.x, -size);
                    break;
                case RectTransform.Edge.Right:
                    parent.offsetMax = new Vector2(-size, parent.offsetMax.y);
                    break;
            }
        }
    }
}
