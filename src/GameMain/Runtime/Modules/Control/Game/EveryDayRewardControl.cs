/*
 * Shows the daily login reward on entering the game and grants it when the player claims it. When
 * Login() returns false, the daily window opens and GetReward becomes true. Otherwise any
 * limited-time gifts open the gift window instead.
 */
using System;
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Modules.Custom;
using UnityEngine;

namespace GameMain.Runtime.Modules.Control.Game;

public class EveryDayRewardControl:ControlBase
{
    /// <summary>
    /// True from the moment the daily window opens until RewardHandler runs.
    /// </summary>
    public bool GetReward { get; private set; }
    
    private  EveryDayRewardModel everyDayRewardModel;
    
    protected override void OnInit()
    {
        base.OnInit();
        everyDayRewardModel = GameEntry.Model.GetModel<EveryDayRewardModel>();
        GetReward = false;
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        if (!everyDayRewardModel.Login())
        {
            GameEntry.UI.OpenWindow(UIInfo.UIEveryDayWindow);
            GetReward = true;
        }
        else
        {
            var giftData = GameEntry.Model.GetModel<GiftModel>().GetLimitTimeGift();
            if (giftData.Count > 0)
            {
                GameEntry.UI.OpenWindow(UIInfo.UIGiftShowWindow);
            }
        }

        GameEntry.Event.Subscribe(UIEvent.ClickRewardEveryDayReward, RewardHandler);
    }

    protected override void OnExit()
    {
        base.OnExit();
        GameEntry.Event.Unsubscribe(UIEvent.ClickRewardEveryDayReward, RewardHandler);
    }

    private void RewardHandler(object sender,GameEventArgs e)
    {
        ItemInfo info=everyDayRewardModel.GetTodayReward();
        if (info != null)
        {
            // Two payload values select ItemControl's two-value AddItem form, whose popup flag
            // defaults to true.
            GameEntry.Event.Fire(this, EventID.AddItem, info, EItemSource.EveryDayReward);
        }

        // Cleared even when there is no reward for today.
        GetReward = false;
    }
}
