/*
 * Drives the game through a ConsolePlayer with text commands ("click path", "run seconds",
 * "screen", "pause", "quit"), then checks the account, the models and the saved module records.
 * Each test first starts a fresh player past the beginner guide with StartPastGuide. It then mixes
 * UI clicks with direct event fires (Grant, AdGiven, RechargeSuccess) for answers that the console
 * cannot produce. Where a rule waits on the clock, EditSave rewrites a saved time field through
 * the model update path, and Restart quits and reloads the save so the models read it. Run,
 * Restart and the helpers all go through the shared m_Player, so StartPastGuide must come first in
 * every test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.Runtime;
using GameMain.Runtime;
using GameMain.Runtime.Modules.Control.Game;
using GameMain.Runtime.Modules.Control.SDK;
using GameMain.Runtime.Modules.Custom;
using GameMain.Runtime.UI;
using Newtonsoft.Json.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace GameMain.Tests
{
    /// <summary>
    /// Shop, ads, spin, daily tasks and rewards, offline reward, double income and limited gifts,
    /// driven as a player would, with saved times moved where a job waits for the clock.
    /// </summary>
    public class ShopAndDailyTests : GameFixture
    {
        /// <summary>
        /// Click paths into the shop window's sections, in the form the console's click command
        /// takes them.
        /// </summary>
        private const string TimeTravel1h = "TimeTravelSection/UIShopHorizontalBehaviour/UIShopItemBehaviour_2[0]/BuyBtn";
        private const string Spins5 = "SpinSection/UIShopHorizontalBehaviour/UIShopItemBehaviour_2/BuyBtn";
        private const string AdDiamonds = "ADForDiamondSection/UIShopItemBehaviour_0/BuyBtn";
        private const string Diamonds100 = "ADForDiamondSection/UIShopHorizontalBehaviour[0]/UIShopItemBehaviour_2[0]/BuyBtn";
        /// <summary>
        /// Toast text expected whenever an ad is requested, since no ad is ever served in these
        /// runs.
        /// </summary>
        private const string NoAd = "No ad available right now";

        /// <summary>
        /// Set by StartPastGuide and replaced on each Restart; every command sent by Run goes to
        /// it.
        /// </summary>
        private ConsolePlayer m_Player;

        /// <summary>
        /// The model is looked up on each use, so after Restart this reads the reloaded model and
        /// not the one from before the quit.
        /// </summary>
        private static AccountModel Account => GameEntry.Model.GetModel<AccountModel>();

        [Fact]
        public void TheShopSellsForDiamondsAfterAConfirmAndSendsAShortPlayerToTheShop()
        {
            StartPastGuide();
            // The fresh player has no diamonds and this item costs 20, so the purchase stops at
            // the not-enough-diamonds dialog.
            string screen = Run("click StoreBtn", "run 1", "click " + TimeTravel1h, "run 0.2", "screen");
            Assert.Contains("ContentText: \"Not enough diamonds. Get more in the shop?\"", screen);
            // The dialog's right button accepts the offer and opens the shop window.
            Run("click DialogRightBtn", "run 1");
            Assert.True(GameEntry.UI.IsUIShow(UIInfo.UIShopWindow));

            // Item 2 is diamonds, as the balance check below shows: 100 granted minus 20 spent
            // leaves 80.
            Grant(2, 100);
            double coins = Account.GetCurrentCoin();
            screen = Run("click " + TimeTravel1h, "run 0.2", "screen");
            Assert.Contains("Spend 20 diamonds for 3.6K s of time travel?", screen);
            Run("click DialogRightBtn", "run 1");

            Assert.Equal(80UL, Account.GetCurrentDiamond());
            // 3.6K seconds is 3600, so coins must grow by at least an hour of production; the >=
            // allows for coins produced while frames run.
            Assert.True(Account.GetCurrentCoin() >= coins + 3600 * (double)GameEntry.Model.GetModel<GameModel>().CoinProduceSpeed);
            // The purchase is kept as a Shop record whose tableId is 10005.
            Assert.Contains(Saved(EModuleType.Shop), data => (int)data["tableId"] == 10005);
        }

        [Fact]
        public void AdItemsRealMoneyAndRestoreInTheShopGrantNothing()
        {
            StartPastGuide();
            Run("click StoreBtn", "run 1");

            // With no ad served, the button only shows the toast, and no loading overlay is left
            // counted.
            Assert.Contains(NoAd, Run("click " + AdDiamonds, "run 0.2", "screen"));
            Assert.True(GameEntry.UI.LoadingCount <= 0);
            // The 100-diamond item is a real-money item; without a purchase answer it ends in the
            // network notice dialog.
            string screen = Run("run 1", "click " + Diamonds100, "run 0.2", "screen");
            Assert.Contains("TitleText: \"Notice\"", screen);
            Assert.Contains("ContentText: \"No network connection. Please check your network.\"", screen);
            // Restore only shows its message; afterwards there are still no diamonds and no Shop
            // records.
            Assert.Contains("Purchases restored", Run("click DialogOkBtn", "run 1", "click ShopRestoreBtn", "run 0.2", "screen"));

            Assert.Equal(0UL, Account.GetCurrentDiamond());
            Assert.Empty(Saved(EModuleType.Shop));
        }

        [Fact]
        public void OnlyATestsOwnPaidAnswerGrantsARealMoneyItemOnceForLife()
        {
            StartPastGuide();
            var shop = GameEntry.Model.GetModel<ShopModel>();
            // Builds a purchase answer by hand for shop row 10003 and fires RechargeSuccess with
            // ShopControl as the sender, the way a completed payment arrives.
            var paid = new SDKControl.RechargeParam { shopTable = GameEntry.Table.Shop[10003], orderID = 1 };
            GameEntry.Event.Fire<object, SDKControl.RechargeParam>(this, EventID.RechargeSuccess, GameEntry.Control.GetControl<ShopControl>(), paid);
            Run("run 1");

            // Row 10003 pays 200 diamonds and allows a single lifetime buy, and that buy stays
            // used after the save is reloaded.
            Assert.Equal(200UL, Account.GetCurrentDiamond());
            Assert.False(shop.HasBuyTimes(10003));
            Restart();
            Assert.False(GameEntry.Model.GetModel<ShopModel>().HasBuyTimes(10003));
        }

        [Fact]
        public void ADailyPurchaseLimitCountsOnlyTodaysPurchases()
        {
            StartPastGuide();
            Grant(2, 100);
            Run("click StoreBtn", "run 1");
            // Three purchases of the spin pack take 100 diamonds down to 10, which is 30 each;
            // each purchase goes through its confirm dialog and then the item dialog.
            for (int i = 0; i < 3; i++)
            {
                Run("click " + Spins5, "run 1", "click DialogRightBtn", "run 1", "click GetItemOkBtn", "run 1");
            }

            Assert.Equal(10UL, Account.GetCurrentDiamond());
            // A fourth click finds no button, because today's limit is used up.
            Assert.StartsWith("nothing to click", Run("click " + Spins5));
            // Moving every saved buyTime back a day and then reloading makes those purchases
            // yesterday's, so row 10013 can be bought again.
            foreach (var data in Saved(EModuleType.Shop))
            {
                EditSave(EModuleType.Shop, (ulong)data["Id"], "buyTime", DateTime.Now.AddDays(-1));
            }

            Restart();
            Assert.True(GameEntry.Model.GetModel<ShopModel>().HasBuyTimes(10013));
        }

        [Fact]
        public void TheRewardedAdServicePausesTheMusicAndEndsInTheNoAdToast()
        {
            StartPastGuide();
            // Looping sources that have a clip are taken to be the music.
            var music = UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.clip != null && s.loop).ToList();
            Assert.NotEmpty(music);

            // The music is paused while the ad service is asked for its ad, and plays again after.
            bool? pausedDuringAd = null;
            // Console output goes through AdWatch, so the music state is sampled at the moment the
            // ad service writes its "[Ad]" line.
            var output = Console.Out;
            Console.SetOut(new AdWatch(output, () => pausedDuringAd = music.All(source => !source.isPlaying)));
            try
            {
                Assert.Contains(NoAd, Run("click N2OBtn", "run 1", "click DoubleVideoBtn", "run 0.2", "screen"));
            }
            finally
            {
                // Restored in finally, so a failed assertion does not leave later output going
                // through AdWatch.
                Console.SetOut(output);
            }
            // Passes only if the callback ran and every music source was stopped at that moment; a
            // null value fails as well.
            Assert.True(pausedDuringAd);
            Assert.True(GameEntry.UI.LoadingCount <= 0);
            Assert.All(music, source => Assert.True(source.isPlaying));
            // The failed ad grants no double-speed time.
            Assert.Equal(0, Account.GetDoubleSpeedTime());

            // On a device the ad takes a while: the music stays paused through it and plays again.
            GameEntry.Sound.PauseSound("Music");
            Run("run 1");
            GameEntry.Sound.ResumeSound("Music");
            Assert.All(music, source => Assert.True(source.isPlaying));

            // The timed interstitial is off without the device's flag; firing it opens nothing.
            string before = Windows(Run("run 3", "screen"));
            GameEntry.Event.Fire(this, EventID.PlayInterstitialAd);
            Assert.Equal(before, Windows(Run("run 0.05", "screen")));
        }

        [Fact]
        public void TheAdShopItemIsDoubledThreeTimesADay()
        {
            StartPastGuide();
            var allowance = GameEntry.Model.GetModel<DoubleFromADModel>();
            // Four ad answers for row 10001: the first three are doubled (3 x 10 = 30) and the
            // fourth pays the plain 5, giving 35 diamonds and no doubles left.
            for (int i = 0; i < 4; i++)
            {
                AdGiven(GameEntry.Control.GetControl<ShopControl>(), 10001);
            }

            Assert.Equal(3 * 10 + 5UL, Account.GetCurrentDiamond());
            Assert.Equal(0, allowance.GetDoubleCount());
            // A reset time one day old makes the reload refill the allowance to 3.
            EditSave(EModuleType.DoubleFromAD, 10001, "lastResetTime", DateTime.Now.AddDays(-1));
            Restart();
            Assert.Equal(3, GameEntry.Model.GetModel<DoubleFromADModel>().GetDoubleCount());
        }

        [Fact]
        public void TheWheelSpinsFreeForDiamondsAndByAdAndPaysItsPrize()
        {
            StartPastGuide();
            var spin = GameEntry.Model.GetModel<SpinModel>();
            // The video spin and the diamond spin both fail here (no ad, no diamonds); the left
            // button declines the shop offer, and the free spin is taken next.
            Assert.Contains(NoAd, Run("click SpinBtn", "run 1", "click SpinVideoBtn", "run 0.2", "screen"));
            Assert.Contains("Not enough diamonds. Get more in the shop?", Run("run 1", "click SpinDiamondBtn", "run 0.2", "screen"));
            Run("click DialogLeftBtn", "run 1", "click SpinFreeBtn");
            // The prize id is set at the click; it returns to 0 once the ten seconds of wheel
            // animation have run and the prize has been paid.
            Assert.InRange(spin.GetRewardId(), 1, 16);
            Run("run 10");

            Assert.Equal(0, spin.GetRewardId());
            Assert.Equal(1, spin.GetTotalSpinCount());
            Assert.Single(Saved(EModuleType.Item), item => (int)item["Source"] == (int)EItemSource.Spin);
            // The diamond spin uses up these 10 diamonds, so afterwards the balance equals just
            // the diamonds won from spin prizes, and the total spin count stays 1.
            Grant(2, 10);
            Run("click SpinDiamondBtn", "run 10");

            var prizes = Saved(EModuleType.Item).Where(item => (int)item["Source"] == (int)EItemSource.Spin).ToList();
            Assert.Equal(2, prizes.Count);
            Assert.Equal(1, spin.GetTotalSpinCount());
            Assert.Equal(prizes.Where(item => (int)item["ItemID"] == 2).Sum(item => (decimal)item["ItemCount"]), Account.GetCurrentDiamond());
        }

        [Fact]
        public void TheRatingPromptShowsOnceAfterTheThirdSpinLandsOnPrizeFive()
        {
            StartPastGuide();
            var spin = GameEntry.Model.GetModel<SpinModel>();
            for (int i = 0; i < 3; i++)
            {
                // Spending three spins puts the total where the next landing on prize five asks
                // for a rating.
                spin.SpendCount();
            }

            Assert.Contains("Please rate us 5 stars!", LandOnPrizeFive());
            // The shown flag is stored in settings, so the second landing finds it set and gives
            // no prompt.
            Assert.True(GameEntry.Setting.GetBool(EGameConfig.HasShowedStar, false));
            Run("click DialogLeftBtn", "run 1");
            Assert.DoesNotContain("Please rate us 5 stars!", LandOnPrizeFive());
        }

        [Fact]
        public void TheMidnightTimerRefillsSpinsDailyTasksAndTheDoubleAllowance()
        {
            StartPastGuide();
            GameEntry.Model.GetModel<SpinModel>().SpendCount();
            // A refresh time one minute ahead, once reloaded, makes the midnight timer fire during
            // the 70-second run below.
            EditSave(EModuleType.Spin, 0, "RefreshTime", DateTime.Now.AddSeconds(60));
            Restart();
            // These edits are not followed by a restart, so any reset seen below comes from the
            // timer firing.
            EditSave(EModuleType.DoubleFromAD, 10001, "countRemain", 0);
            EditSave(EModuleType.DoubleFromAD, 10001, "lastResetTime", DateTime.Now.AddDays(-1));
            EditSave(EModuleType.DayTask, 1, "progress", 2);
            EditSave(EModuleType.DayTask, 1, "lastResetTime", DateTime.Now.AddDays(-1));
            // One spin spent from three leaves two until the timer refills them.
            Assert.Equal(2, GameEntry.Model.GetModel<SpinModel>().GetSpinCount());

            string screen = Run("run 70", "screen");
            Assert.Equal(3, GameEntry.Model.GetModel<SpinModel>().GetSpinCount());
            Assert.Equal(0, GameEntry.Model.GetModel<DayTaskModel>().Get(1).progress);
            Assert.Equal(3, GameEntry.Model.GetModel<DoubleFromADModel>().GetDoubleCount());
            Assert.Contains("SpinCountText: \"3\"", screen);
        }

        [Fact]
        public void DailyTasksAdvanceOnTheirEventsAndPayWhenClaimed()
        {
            StartPastGuide();
            var tasks = GameEntry.Model.GetModel<DayTaskModel>();
            for (int i = 0; i < 3; i++)
            {
                // Three ad answers, a skill reaching full level and one part upgrade complete
                // every task except 4, which advances to 1.
                AdGiven(this, -3);
            }

            GameEntry.Event.Fire(this, EventID.SkillFullLevel, 3, 20);
            Run("click Part_00/PartUpgradeBtn", "run 1");
            Assert.All(tasks.GetAll().Where(task => task.Id != 4), task => Assert.Equal(DayTaskData.Status.Complete, task.status));
            Assert.Equal(1, tasks.Get(4).progress);

            string screen = Run("click DayTaskBtn", "run 1", "screen");
            // The first task row reads 3/3, and its get button is clicked; after the reload
            // exactly one task is Rewarded.
            Assert.Contains("ProgressText: \"3/3\"", screen);
            Run("click UIDayTaskItemBehaviour[0]/DayTaskGetBtn", "run 1");
            Restart();
            Assert.Single(GameEntry.Model.GetModel<DayTaskModel>().GetAll(), task => task.status == DayTaskData.Status.Rewarded);
        }

        [Fact]
        public void TheDailyRewardIsClaimedOnceADayAndKeptInTheSave()
        {
            StartPastGuide();
            // The daily window is up at start, and its claim pays at least 600 seconds of coin
            // production.
            Assert.Contains("CanReward/Label: \"Today\"", Run("screen"));
            double coins = Account.GetCurrentCoin();
            Run("click EveryDayOkBtn", "run 1");
            Assert.True(Account.GetCurrentCoin() >= coins + 600 * (double)GameEntry.Model.GetModel<GameModel>().CoinProduceSpeed);

            Restart();
            var days = GameEntry.Model.GetModel<EveryDayRewardModel>().GetAll();
            Assert.True(Assert.Single(days).Rewarded);
            Assert.False(GameEntry.UI.IsUIShow(UIInfo.UIEveryDayWindow));
            // Ending the login window one second ago and reloading makes the next day's reward
            // claimable; that day pays 10 diamonds.
            EditSave(EModuleType.EveryDayReward, 0, "LoginEndTime", DateTime.Now.AddSeconds(-1));

            Restart();
            Assert.True(GameEntry.UI.IsUIShow(UIInfo.UIEveryDayWindow));
            Run("click EveryDayOkBtn", "run 1");
            Assert.Equal(10UL, Account.GetCurrentDiamond());
        }

        [Fact]
        public void PausingKeepsTheLeaveTimeAndTheNextStartOpensTheWelcomeBackWindow()
        {
            StartPastGuide();
            // pause saves the leave time as now; the check below allows five seconds.
            Run("click EveryDayOkBtn", "run 1", "pause");
            var saved = JObject.Parse(GameEntry.Setting.GetModuleData(EModuleType.OffLine, 0));
            Assert.True((DateTime.Now - saved.Value<DateTime>("LastOffLineTime")).TotalSeconds < 5);
            // Thirty minutes back; Restart(false) keeps the welcome-back window up so it can show
            // 00:30:0x.
            EditSave(EModuleType.OffLine, 0, "LastOffLineTime", DateTime.Now.AddMinutes(-30));

            Restart(false);
            Assert.Contains("LeftTimeText: \"00:30:0", Run("screen"));
            // Both boosted choices fail here (no ad, no diamonds), which leaves the plain claim.
            Assert.Contains(NoAd, Run("click WelcomeLeftBtn", "run 0.2", "screen"));
            Assert.Contains("Not enough diamonds. Get more in the shop?", Run("click WelcomeRightBtn", "run 0.2", "screen"));
            double coins = Account.GetCurrentCoin();
            ulong reward = GameEntry.Model.GetModel<OffLineModel>().GetRewardNum(GameEntry.Model.GetModel<GameModel>().CoinProduceSpeed, OffLineModel.RewardType.Default);
            Run("run 1", "click DialogLeftBtn", "run 1", "click WelcomeOkBtn", "run 1");
            // Default rate is 0.2 of speed over 1800 s; the 1802 bound allows for seconds that
            // pass after the edit.
            Assert.InRange(reward, 1800 * 0.2 * GameEntry.Model.GetModel<GameModel>().CoinProduceSpeed, 1802 * 0.2 * GameEntry.Model.GetModel<GameModel>().CoinProduceSpeed);
            Assert.True(Account.GetCurrentCoin() >= coins + reward);
            Assert.False(GameEntry.UI.IsUIShow(UIInfo.UIWelcomBackWindow));

            // A second pause and an hour back show that each leave time replaces the last one.
            Run("pause");
            EditSave(EModuleType.OffLine, 0, "LastOffLineTime", DateTime.Now.AddHours(-1));
            Restart(false);
            Assert.Contains("LeftTimeText: \"01:00:0", Run("screen"));
        }

        [Fact]
        public void OfflineIncomeIsCappedAtTheMaxTimeAndScaledByTheChosenRate()
        {
            StartPastGuide();
            Grant(2, 20);
            Run("click EveryDayOkBtn", "run 1", "pause");
            // Five hours away, but offline time is capped at 7200 s. Default pays 20% and Video
            // 40%, so a speed of 10 gives 28800 and 57600.
            EditSave(EModuleType.OffLine, 0, "LastOffLineTime", DateTime.Now.AddHours(-5));
            Restart(false);
            string screen = Run("screen");

            ulong speed = GameEntry.Model.GetModel<GameModel>().CoinProduceSpeed;
            var offline = GameEntry.Model.GetModel<OffLineModel>();
            Assert.Equal(7200 * 20 * speed / 100, offline.GetRewardNum(speed, OffLineModel.RewardType.Default));
            Assert.Equal(7200 * 40 * speed / 100, offline.GetRewardNum(speed, OffLineModel.RewardType.Video));
            Assert.Contains("RateMaxText: \"20%\"", screen);
            double coins = Account.GetCurrentCoin();
            // The right button buys the 60% rate with the 20 granted diamonds, leaving none.
            Run("click WelcomeRightBtn", "run 1");
            Assert.True(Account.GetCurrentCoin() >= coins + 7200 * 60 * speed / 100);
            Assert.Equal(0UL, Account.GetCurrentDiamond());
        }

        [Fact]
        public void DoubleIncomeIsBoughtWithDiamondsUntilItsCap()
        {
            StartPastGuide();
            Assert.Contains("Not enough diamonds", Run("click N2OBtn", "run 1", "click DoubleDiamondBtn", "run 0.2", "screen"));
            Grant(2, 200);
            // Five buys at 20 diamonds each take 200 down to 100 and fill the boost to its cap of
            // about 1500 s, less the seconds run since; the sixth is refused.
            for (int i = 0; i < 5; i++)
            {
                Run("click DoubleDiamondBtn", "run 1");
            }

            Assert.Contains("Boost time is already full", Run("click DoubleDiamondBtn", "run 0.2", "screen"));
            Assert.Equal(100UL, Account.GetCurrentDiamond());
            Assert.InRange(Account.GetDoubleSpeedTime(), 1490, 1500);
        }

        [Fact]
        public void ALimitedGiftOpensWithItsPartCountsDownExpiresAndIsBoughtOnlyByAPaidAnswer()
        {
            StartPastGuide();
            var gift = GameEntry.Model.GetModel<GiftModel>().Get(10030);
            Assert.Equal(EGiftStatus.Open, gift.GiftStatus);
            string screen = Run("click EveryDayOkBtn", "run 1", "screen");
            // Exactly one gift window header appears on the screen.
            Assert.Single(screen.Split('\n'), line => line == "[UIGiftShowWindow]");
            // An open time ten minutes back leaves 50 minutes of an hour; the pattern allows a few
            // seconds of drift.
            EditSave(EModuleType.Gift, 10030, "OpenTime", DateTime.Now.AddMinutes(-10));
            Assert.Matches("GiftTimeText: \"00:(50:00|49:5.)\"", Run("run 1", "screen"));
            // The buy button gets no payment answer, so the gift stays Open until RechargeSuccess
            // arrives for row 10030.
            Assert.Contains("No network connection", Run("click GiftBuyBtn", "run 0.2", "screen"));
            Assert.Equal(EGiftStatus.Open, gift.GiftStatus);

            var paid = new SDKControl.RechargeParam { shopTable = GameEntry.Table.Shop[10030], orderID = 1 };
            GameEntry.Event.Fire<object, SDKControl.RechargeParam>(this, EventID.RechargeSuccess, GameEntry.Control.GetControl<ShopControl>(), paid);
            Run("run 1");
            Assert.Equal(EGiftStatus.Finish, gift.GiftStatus);
            Assert.False(GameEntry.UI.IsUIShow(UIInfo.UIGiftShowWindow));

            var next = GameEntry.Model.GetModel<GiftModel>().Get(10031);
            // After Unlock, an open time three hours back is past the gift's window, so the next
            // frames mark it OutTime and its button goes.
            next.Unlock();
            EditSave(EModuleType.Gift, 10031, "OpenTime", DateTime.Now.AddHours(-3));
            Run("run 2");
            Assert.Equal(EGiftStatus.OutTime, next.GiftStatus);
            Assert.DoesNotContain("GiftBtn", Run("screen"));
        }

        [Fact]
        public void TheFloatingGiftBoxAppearsAfterItsDelayAndItsAdHasNoAd()
        {
            StartPastGuide();
            // The floating box is absent at start and shows after 20 seconds.
            Assert.StartsWith("nothing to click", Run("click FloatBoxBtn"));
            Run("run 20", "click FloatBoxBtn", "run 1");
            Assert.True(GameEntry.UI.IsUIShow(UIInfo.UIBoxWindow));
            Assert.Contains(NoAd, Run("click BoxOpenBtn", "run 0.2", "screen"));
            Run("run 1", "click BoxOkBtn", "run 1");
            Assert.True(GameEntry.UI.IsUIShow(UIInfo.UIBoxFloatWindow));
            // No Box item is saved, because opening the box needed an ad.
            Assert.DoesNotContain(Saved(EModuleType.Item), item => (int)item["Source"] == (int)EItemSource.Box);
        }

        [Fact]
        public void TheWheelAndTheGiftBoxPickTheirRowsByWeight()
        {
            StartPastGuide();
            // A fixed seed makes the 40000 draws repeatable; each row's count must fall within 20%
            // (wheel) or 10% (box) of draws x weight / total weight.
            UnityEngine.Random.InitState(7);
            const int draws = 40000;
            var spins = Enumerable.Range(0, draws).Select(_ => GameEntry.Table.Turntable.Random().Id).ToList();
            var boxes = Enumerable.Range(0, draws).Select(_ => GameEntry.Table.Package.Random().Id).ToList();
            var wheel = GameEntry.Table.Turntable.GetAll();
            var box = GameEntry.Table.Package.GetAll();

            Assert.All(wheel, row => Assert.InRange(spins.Count(id => id == row.Id), 0.8 * draws * row.Weight / wheel.Sum(r => r.Weight), 1.2 * draws * row.Weight / wheel.Sum(r => r.Weight)));
            Assert.All(box, row => Assert.InRange(boxes.Count(id => id == row.Id), 0.9 * draws * row.Weight / box.Sum(r => r.Weight), 1.1 * draws * row.Weight / box.Sum(r => r.Weight)));
        }

        // Passes the output on, and calls back when the ad service writes its line.
        private class AdWatch : System.IO.StringWriter
        {
            private readonly System.IO.TextWriter m_Output;
            private readonly Action m_OnAd;

            public AdWatch(System.IO.TextWriter output, Action onAd)
            {
                m_Output = output;
                m_OnAd = onAd;
            }

            public override void WriteLine(string value)
            {
                // A null line is passed on without calling the callback.
                if (value != null && value.StartsWith("[Ad]"))
                {
                    m_OnAd();
                }
                m_Output.WriteLine(value);
            }
        }

        // A new player, taken through the two taps of the beginner guide; the free time travel pays
        // for the first part's upgrade.
        private void StartPastGuide()
        {
            m_Player = new ConsolePlayer();
            m_Player.Start();
            Run("run 10", "click GuideBtn", "run 2", "click GuideBtn", "run 2", "click TimeTravelFreeBtn", "run 2",
                "click Part_00/PartUpgradeBtn", "run 2");
        }

        // Quits and starts again on the save; a welcome-back window from the time between is taken.
        private void Restart(bool takeOffline = true)
        {
            // EngineLoop.Reset runs between the quit and the new ConsolePlayer, which then starts
            // on the kept save.
            Run("quit");
            EngineLoop.Reset();
            m_Player = new ConsolePlayer();
            m_Player.Start();
            Run("run 10");
            // takeOffline false leaves the welcome-back window up for tests that check it.
            if (takeOffline && GameEntry.UI.IsUIShow(UIInfo.UIWelcomBackWindow))
            {
                Run("click WelcomeOkBtn", "run 2");
            }
        }

        /// <summary>
        /// Runs the commands in order and returns only the last answer, so a "screen" read must be
        /// the final command.
        /// </summary>
        private string Run(params string[] lines)
        {
            string answer = null;
            foreach (var line in lines)
            {
                answer = m_Player.Execute(line);
            }

            return answer;
        }

        private static string Windows(string screen)
        {
            // Keeps only the lines that begin with "[", which are the window headers such as
            // "[UIMainWindow]".
            return string.Join(",", screen.Split('\n').Where(line => line.StartsWith("[")));
        }

        private string LandOnPrizeFive()
        {
            var spin = GameEntry.Model.GetModel<SpinModel>();
            // Sets the prize to 5 and fires the reward event directly, without the wheel's
            // animation.
            spin.SetReward(5);
            GameEntry.Event.Fire(this, EventID.GetSpinReward);
            return Run("run 1", "click GetItemOkBtn", "run 1", "screen");
        }

        private static void Grant(int itemId, ulong count)
        {
            var item = new ItemInfo();
            item.Init(itemId, count);
            // Fires AddItem as ItemControl with source Guide, then steps one frame so the item is
            // handled before the caller reads the account.
            GameEntry.Event.Fire(GameEntry.Control.GetControl<ItemControl>(), EventID.AddItem, item, EItemSource.Guide);
            EngineLoop.Step();
        }

        // The ad service's answer when an ad was watched: only a test makes it.
        private static void AdGiven(object sender, int dataId)
        {
            // Delivered as AdvertControl with the asker and the data id as arguments, then one
            // frame is stepped so its effects are applied.
            GameEntry.Event.FireNow<object, int>(GameEntry.Control.GetControl<AdvertControl>(), EventID.PlayAdvertFinish, sender, dataId);
            EngineLoop.Step();
        }

        private static List<JObject> Saved(EModuleType module)
        {
            // The module's index is a JSON array of record ids; an empty or missing index gives an
            // empty list.
            string index = GameEntry.Setting.GetModule(module);
            var ids = string.IsNullOrEmpty(index) ? new JArray() : JArray.Parse(index);
            return ids.Select(id => JObject.Parse(GameEntry.Setting.GetModuleData(module, id))).ToList();
        }

        // Moves a field of a saved record through the game's own save path, as an edit of the save does.
        private static void EditSave(EModuleType module, object id, string field, object value)
        {
            // Reads the record, replaces one field with a Newtonsoft token, and hands the whole
            // record back through UpdateModelData.
            var record = JObject.Parse(GameEntry.Setting.GetModuleData(module, id));
            record[field] = JToken.FromObject(value);
            GameEntry.Model.UpdateModelData(module, record.ToString());
        }
    }
}
