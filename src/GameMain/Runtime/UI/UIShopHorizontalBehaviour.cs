/*
 * Counts calls to CanAdd and answers true only for the first: the counter becomes 1, below 2,
 * while every later call raises it past that limit and returns false.
 */
using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GameMain.Runtime.UI
{
    public class UIShopHorizontalBehaviour : UIBehaviour
    {
        private int childCount = 0;
        public bool CanAdd()
        {
            childCount++;
            return childCount < 2;
        }

        protected override void InitWidget()
        {
            base.InitWidget();
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
        }
    }
}
