/*
 * Runs a prize wheel. A Spin event picks a payment (ad, diamonds or a free count), and a paid spin
 * draws a random turntable row, stores its id as the pending reward and tells the UI to animate.
 * GetSpinReward later claims the pending reward, and OnEnter also claims one left over from a
 * previous session without showing UI. A timer started in OnEnter fires RefreshOnZero, which
 * resets counts and re-arms itself every 24 hours. Claiming the star reward sets a flag that
 * triggers a one-time SDK comment prompt when the item window closes.
 */
using DG.Tweening;
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Modules.Control.SDK;
using GameMain.Runtime.UI;
using System;
using Table = GameMain.Runtime.Table;
namespace GameMain.Runtime.Modules.Control.Game
{
    public class SpinControl : ControlBase
    {
        SpinModel spinModel;
        AccountModel accountModel;
        GameModel gameModel;
        /// <summary>
        /// -1 means no timer is scheduled, and OnExit removes a timer only when this is 0 or more.
        /// </summary>
        private int timerId = -1;
        /// <summary>
        /// Set by OnReward and consumed by OnCheckStar.
        /// </summary>
        private bool bShouldStar = false;
        protected override void OnInit()
        {
            base.OnInit();
            spinModel = GameEntry.Model.GetModel<SpinModel>();
            accountModel = GameEntry.Model.GetModel<AccountModel>();
            gameModel = GameEntry.Model.GetModel<GameModel>();
        }
        protected override void OnEnter()
        {
            base.OnEnter();
            GameEntry.Event.Subscribe(EventID.Spin, OnSpin);
            GameEntry.Event.Subscribe(EventID.GetSpinReward, OnReward);
            GameEntry.Event.Subscribe(EventID.PlayAdvertFinish, OnPlayAdFinish);
            GameEntry.Event.Subscribe(UIEvent.CloseUIGetItemWindow, OnCheckStar);
            GameEntry.Event.Subscribe(EventID.RefreshOnZero, OnRefreshOnZero);
            // The delay is in milliseconds. With 0 no timer is added, so the daily refresh chain
            // does not start from here.
            uint time = spinModel.GetRefreshDelay();
            GameEntry.Logger.Info("XXX===> Refresh in {0} ms", time);
            if (time > 0)
            {
                // The RefreshOnZero this fires also reaches ShopControl, so one timer resets both
                // the spin counts and the double-reward counters.
                timerId = GameEntry.Timer.AddTimer(this, time, () =>
                {
                    GameEntry.Logger.Info("XXX===> Refresh");
                    GameEntry.Event.Fire(this, EventID.RefreshOnZero);
                });
            }
            // A null sender selects the silent branch in OnReward, granting a pending reward with
            // no window or sound.
            OnReward(null, null);
        }
        protected override void OnExit()
        {
            base.OnExit();
            GameEntry.Event.Unsubscribe(EventID.Spin, OnSpin);
            GameEntry.Event.Unsubscribe(EventID.GetSpinReward, OnReward);
            GameEntry.Event.Unsubscribe(EventID.PlayAdvertFinish, OnPlayAdFinish);
            GameEntry.Event.Unsubscribe(UIEvent.CloseUIGetItemWindow, OnCheckStar);
            GameEntry.Event.Unsubscribe(EventID.RefreshOnZero, OnRefreshOnZero);
            if (timerId >= 0)
            {
                GameEntry.Timer.Remove(timerId);
            }
            timerId = 0;
        }
        /// <summary>
        /// An id of 0 or less means nothing is pending. The id is cleared before granting, so a
        /// repeated claim adds nothing. A star prize after enough total spins arms the comment
        /// prompt unless it was already shown.
        /// </summary>
        private void OnReward(object sender, GameEventArgs e)
        {
            var id = spinModel.GetRewardId();
            if (id <= 0)
            {
                return;
            }
            spinModel.SetReward(0);
            if(spinModel.GetTotalSpinCount() >= DefaultConfig.StarCount && id == DefaultConfig.StarID)
            {
                var hasShowStar = SettingManagerExtend.GetBool(GameEntry.Setting, EGameConfig.HasShowedStar, false);
                bShouldStar = !hasShowStar;
            }
            var info = GameEntry.Table.Turntable.GetReward(id);
            // A null sender means the startup call: the item is only added. A real claim also
            // shows the reward window (except for id 101) and plays the sound.
            if (sender == null)
            {
                GameEntry.Event.Fire(this, EventID.AddItem, info, EItemSource.Spin);
            }
            else
            {
                GameEntry.Event.Fire(this, EventID.AddItem, info, EItemSource.Spin);
                if (info.ItemId != 101)
                {
                    var param = UIGetItemWindow.GetParam();
                    param.info = info;
                    GameEntry.UI.OpenWindow(UIInfo.UIGetItemWindow, param, null);
                }
                SoundManagerExtend.PlaySound(GameEntry.Sound, SoundDefine.Get);
            }
        }
        /// <summary>
        /// The int payload is compared with the Typ values, and any other value or payload type is
        /// ignored.
        /// </summary>
        private void OnSpin(object sender, GameEventArgs e)
        {
            if (e is EventData<int> data)
            {
                var spinType = data.Data;
                if (spinType == (int)Typ.LeftVideo)
                {
                    SpinByAD();
                }
                else if (spinType == (int)Typ.RightDiamond)
                {
                    SpinByDiamond();
                }
                else if (spinType == (int)Typ.FreeOpen)
                {
                    SpinByCount();
                }
            }
        }

        /// <summary>
        /// Only ads that name this control as requester count, and each one yields a spin with no
        /// further cost.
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
            Spin();
        }

        /// <summary>
        /// Runs on every item window close but acts once per armed flag. It stores HasShowedStar,
        /// so later star prizes don't arm it again.
        /// </summary>
        private void OnCheckStar(object sender, GameEventArgs eventArgs)
        {
            if (bShouldStar)
            {
                bShouldStar = false;
                SettingManagerExtend.SetBool(GameEntry.Setting, EGameConfig.HasShowedStar, true);
                PlatformManager.GetInstance().GetSDK().SDKComment();
            }
        }

        /// <summary>
        /// Refreshes the counts and schedules the next run 24*60*60*1000 = 86,400,000 ms later,
        /// storing the new timer in timerId.
        /// </summary>
        private void OnRefreshOnZero(object sender, GameEventArgs eventArgs)
        {
            GameEntry.Logger.Info("xxxxxxxxxxxxxxxxxxxxxxxxxx");
            spinModel.RefreshCount();
            timerId = GameEntry.Timer.AddTimer(this, 24 * 60 * 60 * 1000, () =>
            {
                GameEntry.Event.Fire(this, EventID.RefreshOnZero);
            });
        }
        /// <summary>
        /// A free spin needs a count above 0 and spends one before drawing. At 0 nothing happens
        /// and no message is shown.
        /// </summary>
        private void SpinByCount()
        {
            int totalTimes = spinModel.GetSpinCount();
            if (totalTimes > 0)
            {
                spinModel.SpendCount();
                Spin();
            }
        }
        private void SpinByAD()
        {
            GameEntry.Event.Fire(this, EventID.PlayAdvertStart, -2);
        }

        /// <summary>
        /// The price comes from the Define table. A short balance shows a warning and no spin,
        /// otherwise the diamonds are deducted before the draw.
        /// </summary>
        private void SpinByDiamond()
        {
            int costDiamond = GameEntry.Table.Define.GetInt((int)DefineKEY.SpinDiamond);
            if (accountModel.GetCurrentDiamond() < ((ulong)costDiamond))
            {
                UIManagerExtend.WarnDiamondNotEnough(GameEntry.UI);
                return;
            }
            accountModel.AddDiamondCost((ulong)costDiamond);
            Spin();
        }

        /// <summary>
        /// The reward is stored before the UI event, so a spin not yet claimed through
        /// GetSpinReward is granted by the OnReward call in OnEnter.
        /// </summary>
        private void Spin()
        {
            Table.Tab_Turntable turntable = GameEntry.Table.Turntable.Random();
            int id = turntable.Id;
            spinModel.SetReward(id);
            GameEntry.Logger.Info(id);
            GameEntry.Event.Fire(this, UIEvent.PlaySpin, id);
        }

    }
}
