/*
 * Sells double-speed time for an ad or for diamonds. Define values 13 and 14 are read once in
 * OnInit and used as the diamond price and the time added per purchase. Both buttons refuse while
 * the stored time is more than four grants. A finished ad requested here adds one grant, and the
 * diamond button adds one after charging when its payload is positive.
 */
using Framework.Runtime;
using Framework.Runtime.Modules;
using Table = GameMain.Runtime.Table;
namespace GameMain.Runtime.Modules.Control.Main
{
    public class DoubleSpeedControl : ControlBase
    {
        AccountModel m_AccountModel;

        /// <summary>
        /// Cached in OnInit, so table changes after init are not seen.
        /// </summary>
        private ulong costDiamond;
        private int doubleSpeedTime;

        protected override void OnInit()
        {
            base.OnInit();
            m_AccountModel = GameEntry.Model.GetModel<AccountModel>();
            costDiamond = GameEntry.Table.Define.GetUInt64(13);
            doubleSpeedTime = GameEntry.Table.Define.GetInt(14);
        }

        protected override void OnEnter()
        {
            base.OnEnter();
            GameEntry.Event.Subscribe(UIEvent.ClickDoubleSpeedVideo, OnClickVideoBtn);
            GameEntry.Event.Subscribe(UIEvent.ClickDoubleSpeedDiamond, OnClickDiamondBtn);
            GameEntry.Event.Subscribe(EventID.PlayAdvertFinish, OnPlayAdvertFinish);
        }

        protected override void OnExit()
        {
            base.OnExit();
            GameEntry.Event.Unsubscribe(UIEvent.ClickDoubleSpeedVideo, OnClickVideoBtn);
            GameEntry.Event.Unsubscribe(UIEvent.ClickDoubleSpeedDiamond, OnClickDiamondBtn);
            GameEntry.Event.Unsubscribe(EventID.PlayAdvertFinish, OnPlayAdvertFinish);
        }
        private void OnClickVideoBtn(object sender, GameEventArgs eventArgs)
        {
            var time = m_AccountModel.GetDoubleSpeedTime();
            // The test is strict: with a grant of 30, a stored 120 still passes and becomes 150
            // after the ad, and only more than 120 is refused.
            if (time > doubleSpeedTime * 4)
            {
                GameEntry.Event.Fire(this, UIEvent.LogicError, LogicError.DoubleSpeedTimeFull);
                return;
            }
            GameEntry.Event.Fire(this, EventID.PlayAdvertStart, 0);
        }
        private void OnClickDiamondBtn(object sender, GameEventArgs eventArgs)
        {
             if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", UIEvent.ClickDoubleSpeedDiamond);
                return;
            }
            if (!(eventArgs is EventData<int> eventData))
            {
                GameEntry.Logger.Error("{0} 事件参数类型", UIEvent.ClickDoubleSpeedDiamond);
                return;
            }
            // A payload of 0 or less skips the cap check and the charge but still adds time on the
            // line after the block.
            if (eventData.Data > 0)
            {
                var time = m_AccountModel.GetDoubleSpeedTime();
                if (time > doubleSpeedTime * 4)
                {
                    GameEntry.Event.Fire(this, UIEvent.LogicError, LogicError.DoubleSpeedTimeFull);
                    return;
                }
                ulong currDiamond = m_AccountModel.GetCurrentDiamond();
                if(currDiamond < costDiamond)
                {
                    GameEntry.Event.Fire(this, UIEvent.LogicError, LogicError.DiamondNotEnough);
                    return;
                }
                m_AccountModel.AddDiamondCost(costDiamond);
            }
            m_AccountModel.AddDoubleSpeedTime(doubleSpeedTime);
        }
        private void OnPlayAdvertFinish(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", EventID.PlayAdvertFinish);
                return;
            }
            if (!(eventArgs is EventData<object, int> eventData))
            {
                GameEntry.Logger.Error("{0} 事件参数类型", EventID.PlayAdvertFinish);
                return;
            }
            // Ads started by other controls carry other requesters and are skipped. This grant
            // does not recheck the cap, which was checked before the ad started.
            if (!eventData.DataT.Equals(this))
            {
                return;
            }
            m_AccountModel.AddDoubleSpeedTime(doubleSpeedTime);
        }
    }
}
