/*
 * Keeps windows on this layer mutually exclusive: before opening, it closes every window whose
 * name differs from the incoming one, then opens normally, so windows sharing the new window's
 * name remain.
 */
using UnityEngine;

namespace Framework.Runtime.UI.Layer
{
    public class UIMutexLayer : UILayer
    {
        public UIMutexLayer(LayerType layerType, Transform attachParent, UIManager manager) :
          base(layerType, attachParent, manager)
        {
        }

        private void CloseOtherWindow(string uiName)
        {
            if (addedUIs == null || addedUIs.Count < 1) return;
            var cur = addedUIs.First;
            while (cur != null)
            {
                if (cur.Value.pathData == null)
                {
                    GameEntry.Logger.Error("当前的UI为空");
                }

                if (cur.Value.pathData.Name != uiName)
                {
                    // The next node is saved before closing, so the walk continues if the close
                    // unlinks the current node.
                    var tempNext = cur.Next;
                    UIManager.CloseWindowInstance(cur.Value.window.UIModuleInstance);
                    cur = tempNext;
                }
                else
                {
                    cur = cur.Next;
                }
            }
        }
        
        public override bool DoOpenWindow(UIPathData pathData, GameObject uiObj, object param)
        {
            // Others are closed first, so the new window is added to a layer that holds only
            // windows with its name.
            CloseOtherWindow(pathData.Name);
            return base.DoOpenWindow(pathData, uiObj, param);
        }
    }
}
