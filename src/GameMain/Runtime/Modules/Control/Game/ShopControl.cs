/*
 * Runs shop purchases from the buy click to the granted items. A buy click carries a shop id and
 * is routed by the row's currency: 1 fires a Recharge request, 2 spends diamonds, and 3 starts an
 * ad. Recharge and ad results come back as events naming their requester, and only results
 * addressed to this control reach WarnGetItems. WarnGetItems records the purchase in ShopModel,
 * may double the amounts through DoubleFromADModel, fires AddItem for each item and shows the
 * result. Restore re-buys every restorable id directly, and all handlers are live only between
 * OnEnter and OnExit.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.UI;
using GameMain.Runtime.Modules.Custom;
using Table = GameMain.Runtime.Table;
using GameMain.Runtime.Modules.Control.SDK;
namespace GameMain.Runtime.Modules.Control.Game
{
    public class ShopControl : ControlBase
    {
        /// <summary>
        /// Resolved once in OnInit, and the handlers use them without null checks, so OnInit must
        /// run before OnEnter.
        /// </summary>
        private AccountModel accountModel;
        private ShopModel shopModel;
        private DoubleFromADModel doubleFromADModel;
        protected override void OnInit()
        {
            base.OnInit();
            accountModel = GameEntry.Model.GetModel<AccountModel>();
            shopModel = GameEntry.Model.GetModel<ShopModel>();
            doubleFromADModel = GameEntry.Model.GetModel<DoubleFromADModel>();
        }

        protected override void OnEnter()
        {
            base.OnEnter();
            // Each subscription has a matching unsubscribe in OnExit, so a new event needs an
            // entry in both or its handler keeps firing after exit.
            GameEntry.Event.Subscribe(UIEvent.ClickBuyInShop, OnBuy);
            GameEntry.Event.Subscribe(EventID.PlayAdvertFinish, OnPlayAdFinish);
            GameEntry.Event.Subscribe(EventID.RechargeSuccess, OnRechargeSuccess);
            GameEntry.Event.Subscribe(UIEvent.ClickRestoreInShop, OnRestore);
            GameEntry.Event.Subscribe(EventID.RefreshOnZero, OnZeroRefresh);
        }

        protected override void OnExit()
        {
            base.OnExit();
            GameEntry.Event.Unsubscribe(UIEvent.ClickBuyInShop, OnBuy);
            GameEntry.Event.Unsubscribe(EventID.PlayAdvertFinish, OnPlayAdFinish);
            GameEntry.Event.Unsubscribe(EventID.RechargeSuccess, OnRechargeSuccess);
            GameEntry.Event.Unsubscribe(UIEvent.ClickRestoreInShop, OnRestore);
            GameEntry.Event.Unsubscribe(EventID.RefreshOnZero, OnZeroRefresh);
        }

        /// <summary>
        /// Clears the per-product double-reward counters and asks the UI to redraw them, on the
        /// same RefreshOnZero event that resets spins.
        /// </summary>
        private void OnZeroRefresh(object sender, GameEventArgs e)
        {
            doubleFromADModel.ResetOnZero();
            GameEntry.Event.Fire(this, UIEvent.RefreshDoubleAD);
        }

        /// <summary>
        /// The payload is a shop table id. An unknown id or a payload of another type is dropped
        /// without a message.
        /// </summary>
        private void OnBuy(object sender, GameEventArgs e)
        {
            if (e is EventData<int> data)
            {
                var table = GameEntry.Table.Shop[data.Data];
                if (table == null)
                {
                    return;
                }
                DealCost(table);
            }
        }

        /// <summary>
        /// DataT is the object that fired the Recharge request. Results for other requesters are
        /// ignored, so only purchases started here are granted. The order id from the original
        /// RechargeParam is reused as the purchase id, and the items are tagged Shop_RMB.
        /// </summary>
        private void OnRechargeSuccess(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", EventID.RechargeSuccess);
                return;
            }
            if (!(eventArgs is EventData<object, SDKControl.RechargeParam> eventData))
            {
                GameEntry.Logger.Error("{0} 事件参数类型", EventID.RechargeSuccess);
                return;
            }
            if (!eventData.DataT.Equals(this))
            {
                return;
            }
            var table = eventData.DataK.shopTable;
            ulong originOrderId = eventData.DataK.orderID;
            WarnGetItems(table, originOrderId, EItemSource.Shop_RMB);
        }

        /// <summary>
        /// Re-buys every id that ShopModel reports as restorable, without the double reward or
        /// per-item windows. The id starts at the current ticks and grows by one per table, so each
        /// restored purchase gets its own id within one call: ticks T gives T, T+1, T+2.
        /// </summary>
        private void OnRestore(object sender, GameEventArgs eventArgs)
        {
            var restoreConfigId = shopModel.GetIdsCanRestore();
            var restoreTable = restoreConfigId.ConvertAll((int id) =>
            {
                return GameEntry.Table.Shop[id];
            });
            ulong uId = (ulong)(DateTime.Now.Ticks);
            restoreTable.ForEach(table =>
            {
                List<ItemInfo> items;
                ShopData shopData = shopModel.Buy(uId++, table.Id, out items);
                if (items == null)
                {
                    // Leaves only this table's lambda, and the remaining tables are still
                    // restored.
                    return;
                }
                GameEntry.Logger.Info("OnRestore : " + shopData);
                for (int i = 0; i < items.Count; ++i)
                {
                    var info = items[i];
                    GameEntry.Event.Fire(this, EventID.AddItem, info, EItemSource.Shop);
                }
            });
            // The refresh and the confirmation text run even when nothing was restorable.
            GameEntry.Event.Fire(this, UIEvent.RefreshShop);
            var restoreContent = GameEntry.Table.Language.GetString(402008);
            UIManagerExtend.WarnWithOkOnly(GameEntry.UI, string.Empty, restoreContent, null);
        }

        /// <summary>
        /// Other controls also start ads and hear this event, so the DataT check keeps their ads
        /// out. DataK is the shop id that DealCost passed to PlayAdvertStart, and a fresh tick
        /// count serves as the purchase id.
        /// </summary>
        private void OnPlayAdFinish(object sender, GameEventArgs eventArgs)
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
            if (!eventData.DataT.Equals(this))
            {
                return;
            }
            var table = GameEntry.Table.Shop[eventData.DataK];
            ulong uId = (ulong)(DateTime.Now.Ticks);
            WarnGetItems(table, uId, EItemSource.Shop);
        }

        /// <summary>
        /// Currency 1 builds a RechargeParam whose adjustOrderID reads device id, ticks, shop id
        /// and count joined by underscores, for example "D_T_5_60" for shop 5 with count 60.
        /// Currency 2 goes to the diamond path and currency 3 requests an ad with the shop id. Any
        /// other value does nothing.
        /// </summary>
        private void DealCost(Table.Tab_Shop table)
        {
            switch (table.Currency)
            {
                case 1:
                    SDKControl.RechargeParam result = new SDKControl.RechargeParam();
                    StringBuilder sb = new StringBuilder();
                    sb.Append(SystemInfo.deviceUniqueIdentifier).Append("_").Append(DateTime.Now.Ticks)
                    .Append("_").Append(table.Id).Append("_").Append(table.Count);
                    result.shopTable = table;
                    result.orderID = (ulong)(DateTime.Now.Ticks);
                    result.adjustOrderID = sb.ToString();
                    GameEntry.Event.Fire(this, EventID.Recharge, result);
                    break;
                case 2:
                    DealCostWithDiamond(table);
                    break;
                case 3:
                    GameEntry.Event.Fire(this, EventID.PlayAdvertStart, table.Id);
                    break;
            }
        }

        /// <summary>
        /// For diamond products table.Count is the price: it is compared with the balance and then
        /// deducted. A short balance shows a warning and refreshes the shop. funcOk deducts and
        /// grants in that order, and it runs at once when ConfirmBuy is 0 or less, otherwise only
        /// when the dialog's OK is pressed.
        /// </summary>
        private void DealCostWithDiamond(Table.Tab_Shop table)
        {
            if (accountModel.GetCurrentDiamond() < ((ulong)table.Count))
            {
                UIManagerExtend.WarnDiamondNotEnough(GameEntry.UI);
                GameEntry.Event.Fire(this, UIEvent.RefreshShop);
                return;
            }
            Action funcOk = () =>
            {
                accountModel.AddDiamondCost((ulong)table.Count);
                ulong uId = (ulong)(DateTime.Now.Ticks);
                WarnGetItems(table, uId, EItemSource.Shop);
            };
            if (table.ConfirmBuy <= 0)
            {
                funcOk();
                return;
            }
            // ConfirmBuy also serves as the language string id. "[Count]" becomes the price and
            // "[Goods]" the formatted count of the product's first item, or stays empty when the
            // product lists no items.
            var buyTipText = GameEntry.Table.Language.GetString(table.ConfirmBuy);
            var goods = string.Empty;
            var itemInfosOfShop = shopModel.GetItemInfos(table.Id);
            if (itemInfosOfShop != null && itemInfosOfShop.Count > 0)
            {
                goods += Utility.Common.FormatNumber(itemInfosOfShop[0].ItemCount);
            }
            buyTipText = buyTipText.Replace("[Count]", table.Count.ToString()).Replace("[Goods]", goods);
            UIManagerExtend.WarnWithOkAndCancel(GameEntry.UI, string.Empty, buyTipText, funcOk);
        }

        /// <summary>
        /// Buy records the purchase and outputs the items. A null list means nothing is granted, so
        /// the method returns before any counter, event or sound.
        /// </summary>
        private void WarnGetItems(Table.Tab_Shop table, ulong uId, EItemSource eSource)
        {
            List<ItemInfo> items = new List<ItemInfo>();
            // The out argument replaces the list created on the line above.
            ShopData shopData = shopModel.Buy(uId, table.Id, out items);
            if (items == null)
            {
                return;
            }
            // The copy lets the loop below swap in new entries without touching the list Buy
            // returned.
            items = new List<ItemInfo>(items);
            ulong multiNum = 1;
            // A stored record with countRemain above 0 doubles every item and consumes one use.
            // For example, 50 coins with 3 uses left grants 100 and leaves 2, which is saved at
            // once and the UI refreshed.
            var addData = doubleFromADModel.Get(table.Id);
            if (addData != null)
            {
                if (addData.countRemain > 0)
                {
                    multiNum = 2;
                    addData.CostCount();
                    doubleFromADModel.SaveData(addData);
                    GameEntry.Event.Fire(this, UIEvent.RefreshDoubleAD);
                }
            }
            for (int i = 0; i < items.Count; ++i)
            {
                // Each entry becomes a pooled ItemInfo with the scaled count. The last AddItem
                // argument is true only for single-item purchases.
                ItemInfo info = ReferencePool.Acquire<ItemInfo>();
                info.Init(items[i].ItemId, items[i].ItemCount * multiNum);
                items[i] = info;
                GameEntry.Event.Fire(this, EventID.AddItem, info, eSource, items.Count == 1);
            }
            if (items.Count == 1)
            {
                // A single item opens the reward window unless its id is 101. Its OK refreshes the
                // shop.
                if (items[0].ItemId != 101)
                {
                    var param = UIGetItemWindow.GetParam();
                    param.info = items[0];
                    param.Ok_action = () =>
                    {
                        GameEntry.Event.Fire(this, UIEvent.RefreshShop);
                    };
                    GameEntry.UI.OpenWindow(UIInfo.UIGetItemWindow, param, null);
                }
            }
            else
            {
                // String 403100 is filled from the first two items only, while the dialog still
                // receives the whole list.
                var msg = GameEntry.Table.Language.GetString(403100);
                var item = GameEntry.Table.Item[items[0].ItemId];
                var itemName = GameEntry.Table.Language.GetString(item.Name);
                msg = msg.Replace("[Count1]", items[0].ItemCount.ToString()).Replace("[Name1]", itemName);
                item = GameEntry.Table.Item[items[1].ItemId];
                itemName = GameEntry.Table.Language.GetString(item.Name);
                msg = msg.Replace("[Count2]", items[1].ItemCount.ToString()).Replace("[Name2]", itemName);
                UIManagerExtend.WarnWithOkOnlyWithoutClose(GameEntry.UI, string.Empty, msg, () =>
                {
                    GameEntry.Event.Fire(this, UIEvent.RefreshShop);
                }, items);
            }
            SoundManagerExtend.PlaySound(GameEntry.Sound, SoundDefine.Get);
        }
    }
}
