/*
 * Keeps the game model's per-second coin speed and per-click coin value up to date, and credits
 * idle coins to the account on a timer. OnInit caches the models. OnEnter reads the base rate,
 * computes both values, subscribes to the two recalculation events and starts a 1000 ms timer.
 * OnExit undoes the subscriptions and removes the timer. The speed written to GameModel is what
 * RefreshCoinProduce reads on each tick.
 */
using Framework.Runtime;
using Framework.Runtime.Modules;

namespace GameMain.Runtime.Modules.Control;

public class CoinProduceControl : ControlBase
{
    private GameModel m_GameModel;
    private PartsModel m_PartsModel;
    private SkillModel m_SkillModel;
    private AccountModel m_AcountModel;
    private ItemModel m_ItemModel;

    /// <summary>
    /// Base coins per second, read from Define table entry 2 in OnEnter; it is added once to the
    /// summed part and refit produce, before the prestige multiplier is applied.
    /// </summary>
    int CoinBaseProduce = 0;
    /// <summary>
    /// Id returned by the timer module, which OnExit uses to remove the timer.
    /// </summary>
    private int TimerId; // 定时器

    protected override void OnInit()
    {
        base.OnInit();
        m_GameModel = GameEntry.Model.GetModel<GameModel>();
        m_PartsModel = GameEntry.Model.GetModel<PartsModel>();
        m_SkillModel = GameEntry.Model.GetModel<SkillModel>();
        m_AcountModel = GameEntry.Model.GetModel<AccountModel>();
        m_ItemModel = GameEntry.Model.GetModel<ItemModel>();
    }
    /// <summary>
    /// 部件升级后 重新计算
    /// </summary>
    protected override void OnEnter()
    {
        base.OnEnter();
        // Read before both calculations because CalculateCoinProduceSpeed adds this base rate.
        CoinBaseProduce = GameEntry.Table.Define.GetInt(2);
        CalculateCoinProduceSpeed();
        CalculateClickCoinProduce();
        GameEntry.Event.Subscribe(EventID.UpdateCoinProduceSpeed, UpdateCoinProduceSpeed);
        GameEntry.Event.Subscribe(EventID.UpdateClickCoinProduce, UpdateClickCoinProduce);
        // The timer starts only after the speed is computed, so the first tick already reads a
        // current CoinProduceSpeed.
        TimerId = GameEntry.Timer.AddTimer(this, 1000, 0, RefreshCoinProduce);
    }
  
    protected override void OnExit()
    {
        base.OnExit();
        GameEntry.Event.Unsubscribe(EventID.UpdateCoinProduceSpeed, UpdateCoinProduceSpeed);
        GameEntry.Event.Unsubscribe(EventID.UpdateClickCoinProduce, UpdateClickCoinProduce);
        GameEntry.Timer.Remove(TimerId);
        // After removal the field no longer holds the removed timer's id.
        TimerId = int.MinValue;
    }


    private void UpdateCoinProduceSpeed(object sender, GameEventArgs eventArgs)
    {
        if(eventArgs == null)
        {
            GameEntry.Logger.Error("{0} 事件参数为空", EventID.UpdateCoinProduceSpeed);
            return;
        }
        
        if(m_GameModel == null)
        {
            GameEntry.Logger.Error("游戏数据[GameModel]为空");
            return;
        }

        CalculateCoinProduceSpeed();
    } 
    private void UpdateClickCoinProduce(object sender, GameEventArgs eventArgs)
    {
        if(eventArgs == null)
        {
            GameEntry.Logger.Error("{0} 事件参数为空", EventID.UpdateClickCoinProduce);
            return;
        }
        // The int payload plays no part in the calculation; it is only passed on to the UI event
        // fired below.
        if (eventArgs is not EventData<int> typeEvent)
        {
            GameEntry.Logger.Error("{0} 事件参数类型错误", EventID.UpdateClickCoinProduce);
            return;
        }
        if(m_GameModel == null)
        {
            GameEntry.Logger.Error("游戏数据[GameModel]为空");
            return;
        }

        CalculateClickCoinProduce();
        // Fired after the recalculation, so the new click value is already stored in GameModel
        // when the UI event goes out.
        GameEntry.Event.Fire(this, UIEvent.RefreshCoinClickProduce,typeEvent.Data); 
    }
    

    /// <summary>
    /// Sums the produce of every unlocked part and every unlocked refit, adds CoinBaseProduce, then
    /// multiplies by the total prestige value. For example, parts 30 plus refits 10 plus base 5
    /// gives 45, and a prestige total of 2 stores 90.
    /// </summary>
    private void CalculateCoinProduceSpeed()
    {
        double TotalProduce = 0;
        var parts = m_PartsModel.GetAll();
        //计算部件增益
        foreach (var item in parts)
        {
            if (item.IsLock)
            {
                continue;
            }
            TotalProduce += item.GetProduce();
        }
        
        //计算改装增益
        var refitDatas=GameEntry.Model.GetModel<RefitModel>().GetRefitsUnlock();
        foreach (var item in refitDatas)
        {
            TotalProduce += item.GetProduce();
        }
        
        //计算转生倍数
        var prestigeModel = GameEntry.Model.GetModel<PrestigeModel>();
        var speed = TotalProduce + CoinBaseProduce;
        var speedTotal = speed * prestigeModel.GetPrestigeValueTotal();
        
        // The cast drops any fractional part, so 90.9 becomes 90.
        m_GameModel.RefreshCoinProduceSpeed((ulong)speedTotal);
    }
    


    /// <summary>
    /// 周期刷新产出  
    /// </summary>
    private void RefreshCoinProduce()
    {
        // 计算本周期的基础金币产出
        var coinProduce = m_GameModel.CoinProduceSpeed;

        //是否有二倍 时间卡产出
        if (m_AcountModel.IsDoubleSpeed())
        {
            // 产出翻倍
            coinProduce += coinProduce;
            // 倍率剩余时间-1 得到更新
            m_AcountModel.SubDoubleSpeed();
        }

        // Credits one tick's amount, doubled while a double-speed card is active; a speed of 40
        // credits 80 per tick while the card lasts. Online time grows by 1 per tick.
        m_AcountModel.AddCoinProduce(coinProduce);
        m_AcountModel.UpdateOnlineTotalTime(1);
    }

    /// <summary>
    ///  计算点击基础产出
    /// </summary>
    private void CalculateClickCoinProduce()
    {
        // Starts at 0, so without a ClickCoinProduce skill the click value stays 0 whatever the
        // multiplier.
        ulong produce = 0;
        
        var skillData=m_SkillModel.GetSkillData(ESkillType.ClickCoinProduce);
        if(skillData!=null)
        {
            var baseValue = skillData.GetProduceValueType();
            switch(baseValue) {
                case EValueType.Number:
                    // Number-type skills add their produce directly.
                    produce += (ulong)skillData.GetProduce();
                    break;
                case EValueType.Ratio:
                    produce = (ulong)(produce * (skillData.GetProduce() / 10000f + 1));
                    break;
            }
            
        }

        // Scales by the per-click multiplier held in ItemModel, which ItemControl recalculates
        // when item 102 is added. A skill produce of 5 with a multiplier of 3 gives 15 per click.
        produce *= m_ItemModel.CellProduceMultipleOnClick;
        m_GameModel.RefreshClickCoinProduce(produce);
    }
    
}
