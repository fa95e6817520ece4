/*
 * Handles daily task reward claims and the midnight reset of daily tasks. OnZeroRefresh resets the
 * task model and asks the UI to redraw the list. OnRewardClick grants the task's table reward
 * through the AddItem event and saves the task as rewarded, then refreshes the counters and the
 * list and plays a sound.
 */
using System;
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Modules.Custom;
using GameMain.Runtime.UI;
using UnityEngine;

namespace GameMain.Runtime.Modules.Control.Game;

public class DayTaskControl: ControlBase
{

    private DayTaskModel dayTaskModel;
    
    protected override void OnInit()
    {
        base.OnInit();
        dayTaskModel = GameEntry.Model.GetModel<DayTaskModel>();
    }

    protected override void OnEnter()
    {
        base.OnEnter();
        GameEntry.Event.Subscribe(UIEvent.ClickGetDayTaskReward, OnRewardClick);
        GameEntry.Event.Subscribe(EventID.RefreshOnZero, OnZeroRefresh);
    }

    protected override void OnExit()
    {
        base.OnExit();
        GameEntry.Event.Unsubscribe(UIEvent.ClickGetDayTaskReward, OnRewardClick);
        GameEntry.Event.Unsubscribe(EventID.RefreshOnZero, OnZeroRefresh);
    }

    private void OnZeroRefresh(object sender, GameEventArgs e)
    {
        dayTaskModel.ResetOnZero();
        GameEntry.Event.Fire(this,UIEvent.RefreshDayTask);
    }

    private void OnRewardClick(object sender, GameEventArgs eventArgs)
    {
        if (eventArgs == null)
        {
            GameEntry.Logger.Error("{0} 事件参数为空",UIEvent.ClickGetDayTaskReward);
            return;
        }

        var data = eventArgs as EventData<DayTaskData>;
        if (data == null)
        {
            GameEntry.Logger.Error("事件参数不正确");
            return;
        }
        var dayTaskData = data.Data;
        // A task id with no table reward leaves the task unchanged and fires nothing.
        var reward = GameEntry.Table.Task.GetReward(dayTaskData.Id);
        if (reward == null)
        {
            return;
        }
        // The trailing true selects ItemControl's three-value AddItem form, so its own popups are
        // shown.
        GameEntry.Event.Fire(this,EventID.AddItem,reward,EItemSource.DayTask,true);
        dayTaskData.status = DayTaskData.Status.Rewarded;
        // Saved after the grant, so the stored task carries the Rewarded status.
        dayTaskModel.SaveData(dayTaskData);
        GameEntry.Event.Fire(this,UIEvent.RefreshDayTaskCompleteCount);
        // Item 101 is skipped here because ItemControl already opens a time travel window for it
        // when the show flag is true.
        if (reward.ItemId != 101)
        {
            var param=UIGetItemWindow.GetParam();
            param.info = reward;
            param.Ok_action=()=>{};
            GameEntry.UI.OpenWindow(UIInfo.UIGetItemWindow, param);
        }

        GameEntry.Event.Fire(this, UIEvent.RefreshDayTask,sender);
        SoundManagerExtend.PlaySound(GameEntry.Sound,SoundDefine.Get);
    }

    
}
