/*
 * Plays a coin or diamond flight effect between two positions and closes itself after a timer.
 * OnOpen clears leftover children, starts the effect chosen by the item ID in a pooled ParamData,
 * releases the param and schedules the close.
 */
using Framework.Runtime;
using Framework.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace GameMain.Runtime.UI
{
    public class UIRewardWindow : UIWindow
    {
        protected override void OnOpen(object context)
        {
            base.OnOpen(context);
            // Removes every child under this window before each play so objects from an earlier
            // opening do not pile up. The loop ends only because each removal takes effect at
            // once, which lowers childCount.
            while (transform.childCount>0)
            {
                var child = transform.GetChild(0);
                UnityAPI.DestoryImmediate(child.gameObject);
            }
            // context must be a ParamData, because the switch below reads it without a null check.
            ParamData paramData = context as ParamData;
            switch (paramData.ItemId)
            {
                // ID 1 plays the coin effect and ID 2 the diamond effect, each with its own
                // prefab. Other IDs play nothing but still close on the timer.
                case 1:
                    GameEntry.Effect.PlayCoinEffect(transform, m_Fx_FlyCoinObj, paramData.ItemCount,paramData.fromPos,paramData.toPos);
                    break;
                case 2:
                    GameEntry.Effect.PlayDiamondEffect(transform,m_Fx_FlyDiamondObj, paramData.ItemCount,paramData.fromPos, paramData.toPos);
                    break;
            }
            
            // Released after its values have been passed to the effect call.
            ReferencePool.Release(paramData);
            GameEntry.Timer.AddTimer(this,1000,()=>
            {
                GameEntry.UI.CloseWindowInstance(this);
            });
        }

        public class ParamData : IReference
        {
            public int ItemId;
            public int ItemCount;
            public Vector3 fromPos;
            public Vector3 toPos;

            public void Clear()
            {
                ItemId = 0;
                ItemCount = 0;
                fromPos = Vector3.zero;
                toPos = Vector3.zero;
            }
        }

        //-------------------------------------------------
        protected GameObject m_Fx_FlyCoinObj { get; private set; }
        protected GameObject m_Fx_FlyDiamondObj { get; private set; }

        protected override void InitWidget()
        {
            base.InitWidget();

            m_Fx_FlyCoinObj = this.baseBridge.Prefabs[0];
            m_Fx_FlyDiamondObj = this.baseBridge.Prefabs[1];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();

            m_Fx_FlyCoinObj = null;
            m_Fx_FlyDiamondObj = null;
        }
        //-------------------------------------------------
    }
}
