/*
 * Opens the next limited gift when configured parts are unlocked or reach full level, but only on
 * a day later than the last limited gift purchase. OnEnter creates the two key lists and fills
 * them from Define string 34. It also caches the gift list and account data and loads the last buy
 * day. Part events build a key from their two ints and call UnlockLimitGift on a match. A purchase
 * event stamps today as the last buy day.
 */
using System.Collections.Generic;
using Framework.Runtime;
using Framework.Runtime.Modules;
using UnityEngine.Events;

namespace GameMain.Runtime.Modules.Control.Game;

public class LimitGiftOpenControl : ControlBase
{
    /// <summary>
    /// Keys are the role id text followed by the part id text; role 3 and part 12 give "312".
    /// </summary>
    private List<string> partUnlockList;
    
    private List<string> partFinishList;

    private List<GiftData> giftList;

    /// <summary>
    /// A yyyyMMdd day number, as produced by GetNowTime.
    /// </summary>
    private int LastBuyTime;
    private AccountData accountData;
    protected override void OnEnter()
    {
        base.OnEnter();
        // Created before ParseString runs, because ParseString adds to these lists.
        partUnlockList = new List<string>();
        partFinishList = new List<string>();
        GameEntry.Event.Subscribe(UIEvent.RefreshPartUnlock,OnRefershPartUnlockEvent);
        GameEntry.Event.Subscribe(EventID.PartFullLevel,OnRefreshPartFinishEvent);
        
        GameEntry.Event.Subscribe(UIEvent.RefreshBuyLimitGiftTime,OnRefreshBuyLimitGiftTime);
        ParseString(GameEntry.Table.Define.GetString(34));
       
        giftList = GameEntry.Model.GetModel<GiftModel>().GetLimitGifts();
        accountData = GameEntry.Model.GetModel<AccountModel>().GetAccountData();
        LastBuyTime = accountData.LastBuyLimitGiftTime;
    }

    protected override void OnExit()
    {
        base.OnExit();
        GameEntry.Event.Unsubscribe(UIEvent.RefreshPartUnlock,OnRefershPartUnlockEvent);
        GameEntry.Event.Unsubscribe(EventID.PartFullLevel,OnRefreshPartFinishEvent);
        GameEntry.Event.Unsubscribe(UIEvent.RefreshBuyLimitGiftTime,OnRefreshBuyLimitGiftTime);
    }

    private void OnRefershPartUnlockEvent(object sender, GameEventArgs eventArgs)
    {
        var evt=eventArgs as EventData<int, int>;
        if (evt == null)
        {
            return;
        }
        // Built the same way as ParseString's keys: the first int as the role text, the second as
        // the part text.
        var key = evt.DataT.ToString() + evt.DataK.ToString(); 
        if (!partUnlockList.Contains(key))
        {
            return;
        }
        UnlockLimitGift();
    }
    
    private void OnRefreshPartFinishEvent(object sender, GameEventArgs eventArgs)
    {
        var evt=eventArgs as EventData<int, int>;
        if (evt == null)
        {
            return;
        }
        var key = evt.DataT.ToString() + evt.DataK.ToString(); 
        if (!partFinishList.Contains(key))
        {
            return;
        }
        UnlockLimitGift();
    }

    private void OnRefreshBuyLimitGiftTime(object sender, GameEventArgs eventArgs)
    {
        LastBuyTime = GetNowTime();
        // Also written to the account data, so the stamp persists past this control.
        accountData.UpdateBuyLimitGiftTime(LastBuyTime);
    }

    private void UnlockLimitGift()
    {
        var time = GetNowTime();
        // Equal days return too, so after a purchase nothing unlocks until the next calendar day.
        if (time <= LastBuyTime)
        {
            return;
        }
        
        if (giftList == null)
        {
            return;
        }

        bool unLock = true;
        // Walks the gifts in order. The first Open gift ends the walk with nothing unlocked. The
        // first Close or OutTime gift is unlocked and ends the walk. Any gift that is not Finish
        // blocks the reset. For example, Finish, Close, Close unlocks the second gift.
        foreach (var item in giftList)
        {
            if (item.GiftStatus == EGiftStatus.Open)
            {
                unLock = false;
                break;
            }
            
            if (item.GiftStatus is EGiftStatus.Close or EGiftStatus.OutTime)
            {
                unLock = false;
                item.Unlock();
                break;
            }

            if (item.GiftStatus != EGiftStatus.Finish)
            {
                unLock = false;
            }
        }

        // Reached only when every gift is Finish: all gifts are reset and the first is unlocked
        // again. An empty list also reaches here, with nothing to reset or unlock.
        if (unLock)
        {
            foreach (var item in giftList)
            {
                item.Reset();
            }

            if (giftList.Count > 0)
            {
                giftList[0].Unlock();
            }
        }
    }
    
    public int GetNowTime()
    {
        // Gives year*10000 + month*100 + day of the local date, so later days compare greater.
        return System.DateTime.Now.ToString("yyyyMMdd").ToInt32();
    }


    /// <summary>
    /// 解析字符串
    /// </summary>
    private void ParseString(string content)
    {
        // Entries are separated by ';' and fields by '_'. The fields are a type, a role index for
        // the Role table, then two numbers that, with the role, give the part id. Entries with
        // fewer than four fields are skipped, extra fields are ignored, and a type other than 1 or
        // 2 adds nothing.
        string[] arr = content.Split(';');
        for (int i = 0; i < arr.Length; i++)
        {
            string[] temp = arr[i].Split('_');
            if (temp.Length < 4)
            {
                continue;
            }
            var tab = temp[0].ToInt32();
            var role = GameEntry.Table.Role.GetRoleId(temp[1].ToInt32());
            var part = GameEntry.Table.Culture.GetPartIdByRSP(role, temp[2].ToInt32(),temp[3].ToInt32());
            var key = role.ToString() + part.ToString();
            if (tab == 1)//解锁部件
            {
                partUnlockList.Add(key);
            }
            else if(tab == 2)//部件满级
            {
                partFinishList.Add(key);
            }
        }
        
    }
}
