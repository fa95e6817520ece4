/*
 * Computes and grants the offline coin reward when the game starts, and schedules local
 * notifications when the app goes to the background. OnEnter pushes skill-based produce and time
 * limits into OffLineModel and stores the offline span in seconds. It also subscribes to pause,
 * reward choice, skill refresh and ad finish events. Check opens the welcome back window once. The
 * chosen reward type then credits coins through AddCoin: at once for the default and diamond
 * rewards, and only after a matching ad finish for the video reward.
 */
using System;
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Modules.Custom;
using GameMain.Runtime.UI;
using UnityEngine;

namespace GameMain.Runtime.Modules.Control.Game;

public class OffLineControl : ControlBase
{
    /// <summary>
    /// False from the end of OnEnter, and true after OnExit.
    /// </summary>
    public bool bExited { get; private set; }

    /// <summary>
    /// True while the welcome back reward is pending; each reward path clears it except the video
    /// one, which waits for the ad to finish.
    /// </summary>
    public bool GetReward { get; private set; }

    private AccountModel accountModel;
    private GameModel gameModel;
    private OffLineModel offLineModel;

    private SkillModel skillModel;
    /// <summary>
    /// Whole seconds since the last session, so a 90.7 second span gives 90; Check zeroes it after
    /// use.
    /// </summary>
    private long timeSinceLastTime;

    protected override void OnInit()
    {
        base.OnInit();
        accountModel = GameEntry.Model.GetModel<AccountModel>();
        gameModel = GameEntry.Model.GetModel<GameModel>();
        offLineModel = GameEntry.Model.GetModel<OffLineModel>();
        skillModel = GameEntry.Model.GetModel<SkillModel>();
        GetReward = false;
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        RefreshOffLineData();
        timeSinceLastTime = (long)(offLineModel.GetOffLineSpan().Ticks / TimeSpan.TicksPerSecond);
        GameEntry.Logger.Info("OffLine : " + timeSinceLastTime);
        
        GameEntry.Event.Subscribe(ApplicationEvent.OnApplicationPause, OnApplicationPause);
        GameEntry.Event.Subscribe(UIEvent.ClickRewardOffLine, OnRewardClick);
        GameEntry.Event.Subscribe(EventID.RefreshOffineProduce, OnRefreshSkill_Produce);
        GameEntry.Event.Subscribe(EventID.RefreshOffineTime, OnRefreshSkill_Time);
        //广告回调 
        GameEntry.Event.Subscribe(EventID.PlayAdvertFinish, OnPlayAdFinish);
        bExited = false;
    }

    protected override void OnExit()
    {
        base.OnExit();
        GameEntry.Event.Unsubscribe(ApplicationEvent.OnApplicationPause, OnApplicationPause);
        GameEntry.Event.Unsubscribe(UIEvent.ClickRewardOffLine, OnRewardClick);
        GameEntry.Event.Unsubscribe(EventID.RefreshOffineProduce, OnRefreshSkill_Produce);
        GameEntry.Event.Unsubscribe(EventID.RefreshOffineTime, OnRefreshSkill_Time);
        GameEntry.Event.Unsubscribe(EventID.PlayAdvertFinish, OnPlayAdFinish);
        bExited = true;
    }

    public void Check()
    {
        // Spans of 0 or 1 second show nothing. Zeroing the span afterwards keeps a second call
        // from reopening the window.
        if (timeSinceLastTime > 1)
        {
            GameEntry.UI.OpenWindow(UIInfo.UIWelcomBackWindow);
            GetReward = true;
            timeSinceLastTime = 0;
        }
    }

    private void OnRewardClick(object sender, GameEventArgs e)
    {
        var data = e as EventData<OffLineModel.RewardType>;
        if (data == null)
        {
            return;
        }

        // Unknown reward types do nothing.
        switch (data.Data)
        {
            case OffLineModel.RewardType.Default:
                RewardDefault();
                break;
            case OffLineModel.RewardType.Video:
                RewardVideo();
                break;
            case OffLineModel.RewardType.Diamond:
                RewardDiamond();
                break;
        }
    }

    private void OnApplicationPause(object sender, GameEventArgs eventArgs)
    {
        var data = eventArgs as EventData<bool>;
        if (data == null)
        {
            return;
        }

        var bPuase = data.Data;
        GameEntry.Logger.Info("OffLineControl.OnApplicationPause : " + bPuase);
        
        //进入背景
        if (bPuase)
        {
            // Going to the background saves offline data before notifications are scheduled;
            // returning clears all pending notifications.
            offLineModel.SaveData();
            RegistOffLineNotifaction();
        }
        else
        {
            PlatformManager.GetInstance().ClearAllNotifaction();
        }
    }

    //注册离线推送
    private void RegistOffLineNotifaction()
    {
        // Schedules notification id 0 for when offline time would reach its maximum, plus
        // repeating ids 1 and 2 at 8:00:05 and 18:00:05. The hour at which that maximum ends picks
        // the days. Before 8, both fall on that end day. From 8 to 18, the morning uses now plus
        // one day and the evening uses the end day. From 18 on, both use now plus one day. For
        // example, now at 10:00 with a two hour maximum ends at 12:00, so the evening is about 8
        // hours away and the morning about 22.
        try
        {
            uint max_Offline_Time = offLineModel.GetMax_OffLineTime();
            //离线奖励 最大时间推送
            PlatformManager.GetInstance().SetNotifaction(0, (int)max_Offline_Time * 1000, GameEntry.Table.Language.GetString(510001),string.Empty,GameEntry.Table.Language.GetString(510002));
            var timeNow = DateTime.Now;
            var newTime = timeNow.AddSeconds(max_Offline_Time);
            var newTimeNextDay = timeNow.AddDays(1);
            int morningDelay = 0;
            int eveningDelay = 0;
            if (newTime.Hour < 8)
            {
                //第二天8点
                DateTime morning = new DateTime(newTime.Year, newTime.Month, newTime.Day, 8, 0, 5);
                morningDelay = (int)(morning - timeNow).TotalMilliseconds;
                
                //第二天18点
                DateTime evening = new DateTime(newTime.Year, newTime.Month, newTime.Day, 18, 0, 5);
                eveningDelay = (int)(evening - timeNow).TotalMilliseconds;
            }
            else if(newTime.Hour >=8 && newTime.Hour < 18)
            {
                //第二天八点
                DateTime morning = new DateTime(newTimeNextDay.Year, newTimeNextDay.Month, newTimeNextDay.Day, 8, 0, 5);
                morningDelay = (int)(morning - timeNow).TotalMilliseconds;
                
                DateTime evening = new DateTime(newTime.Year, newTime.Month, newTime.Day, 18, 0, 5);
                eveningDelay = (int)(evening - timeNow).TotalMilliseconds;
            }
            else
            {
                //第二天8点
                DateTime morning = new DateTime(newTimeNextDay.Year, newTimeNextDay.Month, newTimeNextDay.Day, 8, 0, 5);
                morningDelay = (int)(morning - timeNow).TotalMilliseconds;
                
                //第二天十八点
                DateTime evening = new DateTime(newTimeNextDay.Year, newTimeNextDay.Month, newTimeNextDay.Day, 18, 0, 5);
                eveningDelay = (int)(evening - timeNow).TotalMilliseconds;
            }
            
            // Delays of zero or less point to times already past, so they are not scheduled.
            if (morningDelay > 0)
            {
                PlatformManager.GetInstance().SetRepeatingNotifaction(1, morningDelay, GameEntry.Table.Language.GetString(510001),string.Empty,GameEntry.Table.Language.GetString(510002)); 
            }
            
            if (eveningDelay > 0)
            {
                PlatformManager.GetInstance().SetRepeatingNotifaction(2, eveningDelay, GameEntry.Table.Language.GetString(510001),string.Empty,GameEntry.Table.Language.GetString(510002)); 
            }
        }
        catch (Exception e)
        {
            // Any exception is logged, and the remaining notifications are not scheduled.
            GameEntry.Logger.Error("注册本地推送错误:"+e.Message);
        }
    }

    /// <summary>
    /// Recomputes the model from the skills, then forwards the event's int to the UI.
    /// </summary>
    private void OnRefreshSkill_Time(object sender, GameEventArgs e)
    {
        var arg = e as EventData<int>;
        if (arg != null)
        {
            RefreshOffLineData();
            GameEntry.Event.Fire(this, UIEvent.RefreshOffineTime, arg.Data);
        }
    }

    /// <summary>
    /// Same flow as the time handler, for the produce skill event.
    /// </summary>
    private void OnRefreshSkill_Produce(object sender, GameEventArgs e)
    {
        var arg = e as EventData<int>;
        if (arg != null)
        {
            RefreshOffLineData();
            GameEntry.Event.Fire(this, UIEvent.RefreshOffineProduce, arg.Data);
        }
    }

    //激励视频广告回调
    private void OnPlayAdFinish(object sender, GameEventArgs eventArgs)
    {
        if (eventArgs == null)
        {
            GameEntry.Logger.Error("{0} 事件参数为空",EventID.PlayAdvertFinish);
            return;
        }

        if (eventArgs is not EventData<object, int> data)
        {
            GameEntry.Logger.Error("{0} 事件参数类型",EventID.PlayAdvertFinish);
            return;
        }

        // Only ads whose first datum is this control are rewarded here; RewardVideo starts the ad
        // with this control as the sender.
        if(!data.DataT.Equals(this))
        {
            return;
        }

        var value = offLineModel.GetRewardNum(gameModel.CoinProduceSpeed, OffLineModel.RewardType.Video);
        AddCoin(value);
        GetReward = false;
    }

    //默认奖励
    private void RewardDefault()
    {
        var value = offLineModel.GetRewardNum(gameModel.CoinProduceSpeed, OffLineModel.RewardType.Default);
        AddCoin(value);
        GetReward = false;
    }

    //激励视频奖励
    private void RewardVideo()
    {
        // Only asks for an ad; the coins and the GetReward reset wait for OnPlayAdFinish.
        GameEntry.Event.Fire(this, EventID.PlayAdvertStart,-1);
    }

    //钻石奖励
    private void RewardDiamond()
    {
        var value = offLineModel.GetRewardNum(gameModel.CoinProduceSpeed, OffLineModel.RewardType.Diamond);
        AddCoin(value);
        // The diamond price comes from the Define table and is charged after the coins are
        // credited.
        var cost = (ulong)GameEntry.Table.Define.GetInt((int)DefineKEY.OffineDiamond);
        accountModel.AddDiamondCost(cost);
        GetReward = false;
    }

    private void RefreshOffLineData()
    {
        var skillOffLine = skillModel.GetSkillData(ESkillType.OffLineProduce);
        var skillOffLineTime = skillModel.GetSkillData(ESkillType.OffLineTime);

        uint time = 0;
        uint produce = 0;
        if (skillOffLine != null)
        {
            var value =skillOffLine.GetProduce();
            produce = (uint)value;
        }

        if (skillOffLineTime != null)
        {
            // Negative skill time is clamped to 0 before the unsigned cast.
            var value = Mathf.Max(0,skillOffLineTime.GetProduce()); 
            time = (uint)value;
        }
        GameEntry.Logger.Info("OffLineProduce : " + produce);
        GameEntry.Logger.Info("OffLineTime : " + time);

        // Each value is 0 when its matching skill is missing.
        offLineModel.RefreshOffLineData(produce, time);
    }

    private void AddCoin(ulong value)
    {
        // The model is marked rewarded before the coins are added, and a toast then shows the
        // formatted amount.
        offLineModel.SetRewarded();
        accountModel.AddCoinProduce(value);
        var content = Utility.Common.FormatNumber(value);
        UIManagerExtend.Toast(GameEntry.UI,"<color=#FFB400FF>" + GameEntry.Table.Language.GetString(409005,content)+"</color>");
    }
}
