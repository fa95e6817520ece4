/*
 * Applies item grants that arrive as the AddItem event. Each accepted event first stores the item
 * in ItemModel. DealTheAddItem then applies that id's side effect to the account, game, item or
 * spin models. An optional bool in the event decides whether the time travel popup opens.
 */
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Modules.Custom;
using GameMain.Runtime.UI;

namespace GameMain.Runtime.Modules.Control.Game;

public class ItemControl : ControlBase
{
    
    private ItemModel itemModel;
    private AccountModel accountModel;
    private GameModel gameModel;
    protected override void OnInit()
    {
        base.OnInit();
        itemModel = GameEntry.Model.GetModel<ItemModel>();
        accountModel = GameEntry.Model.GetModel<AccountModel>();
        gameModel = GameEntry.Model.GetModel<GameModel>();
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        GameEntry.Event.Subscribe(EventID.AddItem,OnAddItem);
    }
    
    protected override void OnExit()
    {
        base.OnExit();
        GameEntry.Event.Unsubscribe(EventID.AddItem,OnAddItem);
    }
    
    
    
    
    private void OnAddItem(object sender,GameEventArgs e)
    {
        // Two payload shapes are accepted; any other shape is ignored without logging.
        if (e is EventData<ItemInfo, EItemSource> evt)
        {
            itemModel.AddItem(evt.DataT,evt.DataK);
            DealTheAddItem(evt.DataT,evt.DataK);
            return;
        }

        if (e is EventData<ItemInfo, EItemSource,bool> evt2)
        {
            itemModel.AddItem(evt2.DataT,evt2.DataK);
            DealTheAddItem(evt2.DataT,evt2.DataK,evt2.DataM);
            return;
        }
    }
    

    /// <summary>
    /// show defaults to true for the two-value event form.
    /// </summary>
    private void DealTheAddItem(ItemInfo item,EItemSource eItemSource ,bool show=true)
    {
        if (item == null)
        {
            return;
        }

        // Ids are checked one after another, and each id matches at most one branch.
        if (item.ItemId == 1)
        {
            accountModel.AddCoinProduce(item.ItemCount);
        }

        if (item.ItemId == 2)
        {
            // Shop_RMB diamonds use a separate account call; diamonds from every other source go
            // through AddDiamondProduce.
            if (eItemSource == EItemSource.Shop_RMB)
            {
                //计费点获取的钻石 不需要产出限制
                accountModel.AddDiamondFromShopProduce(item.ItemCount);
            }
            else
            {
                accountModel.AddDiamondProduce(item.ItemCount);
            }
        }

        if (item.ItemId == 101)
        {
            // Worth the current coin speed times the count; a speed of 50 and a count of 3600
            // credits 180000 coins.
            var finalValue = gameModel.CoinProduceSpeed * item.ItemCount;
            accountModel.AddCoinProduce(finalValue);
            if (show)
            {
                var param=UITimeTravelGetWindow.GetParam();
                param.time=item.ItemCount;
                param.add = finalValue;
                GameEntry.UI.OpenWindow(UIInfo.UITimeTravelGetWindow,param);
            }
        }
        
        //部件单次点击倍率 +1
        if (item.ItemId == 102)
        { 
            // The multiplier is recalculated by the model rather than incremented here.
            itemModel.ReCalCellProduceMultipleOnClick();
        }

        //抽奖次数 + count
        if (item.ItemId == 103)
        {
            var spin = GameEntry.Model.GetModel<SpinModel>();
            // The count is cast to int for the spin model.
            spin.ModifyAddCount((int)item.ItemCount);
        }

        //翻倍卡使用
        if (item.ItemId == 104)
        {
            accountModel.AddDoubleSpeedTime((int)item.ItemCount);
        }
    }
}
