/*
 * Handles buying refit parts with one of four payment types taken from the refit's table row. Coin
 * and diamond buys are checked and charged at once. Video buys start an advert and finish in
 * OnPlayAdvertFinish, and RMB buys build a recharge request and finish in OnRechargeSuccess. Every
 * successful path ends with AddBuyCount on the refit. The account model is fetched on enter and
 * cleared on exit, matching the subscriptions that use it.
 */
using System;
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Modules.Control.SDK;
using GameMain.Runtime.Table;

namespace GameMain.Runtime.Modules.Control.Refit
{
    public class RefitAttrControl : ControlBase
    {
        /// <summary>
        /// Valid only between OnEnter and OnExit; the coin and diamond helpers read it.
        /// </summary>
        private AccountModel accountModel;

        protected override void OnEnter()
        {
            base.OnEnter();
            this.accountModel = GameEntry.Model.GetModel<AccountModel>();
            GameEntry.Event.Subscribe(EventID.BuyRefitPart, this.OnBuyRefitPart);
            GameEntry.Event.Subscribe(EventID.PlayAdvertFinish, this.OnPlayAdvertFinish);
            GameEntry.Event.Subscribe(EventID.RechargeSuccess, this.OnRechargeSuccess);

        }

        protected override void OnExit()
        {
            base.OnExit();
            this.accountModel = null;
            GameEntry.Event.Unsubscribe(EventID.BuyRefitPart, this.OnBuyRefitPart);
            GameEntry.Event.Unsubscribe(EventID.PlayAdvertFinish, this.OnPlayAdvertFinish);
            GameEntry.Event.Unsubscribe(EventID.RechargeSuccess, this.OnRechargeSuccess);
        }

        /// <summary>
        /// Bad payloads, unknown refit ids, missing table rows and unlisted money types are all
        /// dropped without a log.
        /// </summary>
        private void OnBuyRefitPart(object sender, GameEventArgs eventArgs)
        {
            if (!(eventArgs is EventData<int> eventData))
            {
                return;
            }

            RefitModel refitModel = GameEntry.Model.GetModel<RefitModel>();
            RefitData refitData = refitModel.Get(eventData.Data);
            if (refitData == null)
            {
                return;
            }

            Tab_Remould tabData = refitData.GetTableData();
            if (tabData == null)
            {
                return;
            }
            
            // RMB uses the row's Shop id; the other types use MoneyCount.
            switch ((EMoneyType)tabData.MoneyType)
            {
                case EMoneyType.Coin: this.BuyRefitByCoin(refitData,tabData.MoneyCount); break;
                case EMoneyType.Diamond: this.BuyRefitByDiamond(refitData, tabData.MoneyCount); break;
                case EMoneyType.Video: this.BuyRefitByVideo(refitData, tabData.MoneyCount); break;
                case EMoneyType.RMB: this.BuyRefitByRMB(refitData, tabData.Shop); break;
            }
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

            // Ignores advert finishes started by other controls, such as the skill adverts from
            // MainUIClickControl.
            if (!eventData.DataT.Equals(this))
            {
                return;
            }

            RefitModel refitModel = GameEntry.Model.GetModel<RefitModel>();
            RefitData refitData = refitModel.Get(eventData.DataK);
            if (refitData == null)
            {
                return;
            }
            
            refitData.AddBuyCount();
        }
        
        private void OnRechargeSuccess(object sender, GameEventArgs eventArgs)
        {
            if (!(eventArgs is EventData<object, SDKControl.RechargeParam> eventData))
            {
                return;
            }

            // Compares by reference, so only recharges whose first datum is this instance are
            // handled.
            if (eventData.DataT != this)
            {
                return;
            }
            
            RefitModel refitModel = GameEntry.Model.GetModel<RefitModel>();
            // The refit id travels through the purchase as otherTableId, which BuyRefitByRMB sets.
            RefitData refitData = refitModel.Get(eventData.DataK.otherTableId);
            if (refitData == null)
            {
                return;
            }
            
            refitData.AddBuyCount();
        }

        private void BuyRefitByCoin(RefitData refitData, double moneyCount)
        {
            double coinCount = this.accountModel.GetCurrentCoin();
            if (coinCount < moneyCount)
            {
                GameEntry.Event.Fire(this,UIEvent.LogicError, LogicError.CoinNotEnough);
                return;
            }
            
            // Coins are taken before the buy count rises; a shortage raises CoinNotEnough and
            // changes nothing.
            this.accountModel.AddCoinCost(moneyCount);
            refitData.AddBuyCount();
        }

        private void BuyRefitByDiamond(RefitData refitData, double moneyCount)
        {
            ulong diamondCount = this.accountModel.GetCurrentDiamond();
            if (diamondCount < moneyCount)
            {
                GameEntry.Event.Fire(this,UIEvent.LogicError, LogicError.DiamondNotEnough);
                return;
            }

            // The ulong balance is compared against the double amount, and the amount is turned
            // into ulong when charged.
            this.accountModel.AddDiamondCost((ulong)moneyCount);
            refitData.AddBuyCount();
        }

        private void BuyRefitByVideo(RefitData refitData, double moneyCount)
        {
            // Nothing is charged here; the buy count rises only when the matching advert finish
            // arrives in OnPlayAdvertFinish.
            GameEntry.Event.FireNow(this, EventID.PlayAdvertStart, refitData.Id);
        }

        private void BuyRefitByRMB(RefitData refitData, int shopId)
        {
            var data = GameEntry.Table.Shop[shopId];
            
            var rechargeData = new SDKControl.RechargeParam();

            // Joins the device identifier, the tick count, the shop id and the shop count with
            // underscores.
            var orderstr=new System.Text.StringBuilder();
            orderstr.Append(UnityEngine.SystemInfo.deviceUniqueIdentifier);
            orderstr.Append("_").Append(System.DateTime.Now.Ticks).Append("_").Append(data.Id)
                .Append("_").Append( data.Count);

            // Reads DateTime ticks again, separately from the ticks put into the string above.
            var order =(ulong) System.DateTime.Now.Ticks;
            rechargeData.shopTable =data; 
            rechargeData.orderID =order; //唯一订单号
            rechargeData.adjustOrderID =orderstr.ToString();
            rechargeData.otherTableId = refitData.Id; //外部表id
            // The Recharge listener handles the payment; OnRechargeSuccess then accepts only
            // results whose first datum is this instance.
            GameEntry.Event.FireNow(this, EventID.Recharge, rechargeData);
        }
    }
}
