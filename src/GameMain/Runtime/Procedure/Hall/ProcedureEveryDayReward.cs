using System.Collections.Generic;
using Framework.Runtime.Procedure;
using GameMain.Runtime.Modules.Control.Game;

namespace GameMain.Runtime.Procedure.Hall
{
    /// <summary>
    /// Runs after the offline reward step and returns to the main procedure 10400 once the daily
    /// reward is no longer pending.
    /// </summary>
    public class ProcedureEveryDayReward : ProcedureBase
    {
        private EveryDayRewardControl everyDayRewardControl = null;
        public override int Id { get { return ProcedureDefine.EveryDayReward; } }
        protected override void OnEnter(object userData)
        {
            base.OnEnter(userData);
            // Control is fetched and entered only on the first entry of each game; later entries
            // reuse it without calling Enter again. A cleared game drops its controls.
            if (everyDayRewardControl != GameEntry.Control.GetControl<EveryDayRewardControl>())
            {
                everyDayRewardControl = GameEntry.Control.GetControl<EveryDayRewardControl>();
                everyDayRewardControl.Enter();
            }
        }
        protected override void OnExecute(float elapseSeconds, float realElapseSeconds)
        {
            base.OnExecute(elapseSeconds, realElapseSeconds);
            // Leaves as soon as GetReward is false, opening the gift window first only when at
            // least one limited-time gift exists and the window is not already up.
            if (!everyDayRewardControl.GetReward)
            {
                List<GiftData> list = GameEntry.Model.GetModel<GiftModel>().GetLimitTimeGift();
                if (list.Count>0 && !GameEntry.UI.IsUIShow(UIInfo.UIGiftShowWindow))
                {
                    GameEntry.UI.OpenWindow(UIInfo.UIGiftShowWindow);
                }
                GameEntry.Procedure.Change(ProcedureDefine.HallMain);
            }
        }
    }
}
