/*
 * Pooled record linking an opened UI instance to its path data and window component; Init fills it
 * on open and Clear wipes it.
 */
using UnityEngine;

namespace Framework.Runtime.UI.Layer
{
    public class UILayerData : IReference
    {
        public GameObject gameObject { get; private set; }
        
        public UIPathData pathData { get; private set; }
        
        public UGUIWindow window { get; private set; }
        
        public void Init(GameObject gameObject, UIPathData pathData, UGUIWindow window)
        {
            this.gameObject = gameObject;
            this.pathData = pathData;
            this.window = window;
        }
        
        public void Clear()
        {
            gameObject = null;
            pathData = null;
            window = null;
        }
    }
}
