/*
 * Drives the game through a console player that executes click, run, set and screen commands and
 * returns the screen text, then checks the account, part, skill, role and refit models after each
 * step. Each test calls Start first, which builds the player and runs ten seconds of game time
 * before any other command. Helpers grant items through the AddItem event, wait just past an
 * income tick so coin balances can be compared exactly, or raise every Scout part to its last
 * level. Events fired with Fire are followed by a short run before anything is asserted.
 */
using Framework.Runtime;
using GameMain.Runtime;
using GameMain.Runtime.Modules.Custom;
using Player;
using UnityEngine;
using Xunit;

namespace GameMain.Tests
{
    /// <summary>
    /// Income, parts, skills, robots, refits and item grants, played through the main window.
    /// </summary>
    public class IncomeTests : GameFixture
    {
        /// <summary>
        /// Set by Start. Run and the other helpers use it, so every test calls Start before
        /// anything else.
        /// </summary>
        private ConsolePlayer m_Player;

        /// <summary>
        /// These getters are evaluated on each access, so they return whatever models GameEntry
        /// holds at that moment, including after the restart in the persistence test.
        /// </summary>
        private static AccountModel Account => GameEntry.Model.GetModel<AccountModel>();

        private static GameModel Game => GameEntry.Model.GetModel<GameModel>();

        /// <summary>
        /// Part, Skill, Role and Refit read one record by id from their model at call time, so the
        /// values come from the model as it is when the assertion runs.
        /// </summary>
        private static PartsData Part(int id) => GameEntry.Model.GetModel<PartsModel>().Get(id);

        private static SkillData Skill(int id) => GameEntry.Model.GetModel<SkillModel>().Get(id);

        private static RoleData Role(int id) => GameEntry.Model.GetModel<RoleModel>().Get(id);

        private static RefitData Refit(int id) => GameEntry.Model.GetModel<RefitModel>().Get(id);

        /// <summary>
        /// Ten seconds of game time pass before the test's first command.
        /// </summary>
        private void Start()
        {
            m_Player = new ConsolePlayer();
            m_Player.Start();
            m_Player.Execute("run 10");
        }

        private string Run(params string[] commands)
        {
            // Only the last command's output is returned; the earlier commands run just for their
            // effect. With no commands the result is null.
            string last = null;
            foreach (var command in commands)
            {
                last = m_Player.Execute(command);
            }

            return last;
        }

        private void Grant(int itemId, ulong count, EItemSource source = EItemSource.Spin)
        {
            // The item info comes from the reference pool. The source defaults to Spin, which the
            // diamond checks contrast with Shop_RMB.
            var info = ReferencePool.Acquire<ItemInfo>();
            info.Init(itemId, count);
            GameEntry.Event.Fire(this, EventID.AddItem, info, source);
            // Each grant is followed by half a second of play so the fired event is handled. An
            // income tick may fall inside it, and the granted-items test allows for that.
            Run("run 0.5");
        }

        /// <summary>
        /// Runs to just past an income tick, so the next second brings no income.
        /// </summary>
        private void PastTick()
        {
            // Polls in 0.05 s steps until the online total changes. Right after that change,
            // almost a full second remains before the next tick, which is enough for the
            // half-second runs that follow.
            long online = Account.GetOnlineTotalTime();
            while (Account.GetOnlineTotalTime() == online)
            {
                Run("run 0.05");
            }
        }

        /// <summary>
        /// Every Scout part of the first system to full level at the x100 step.
        /// </summary>
        private void CompleteScout()
        {
            // Ten billion coins cover every upgrade. One GrowLevelBtn click moves the step from
            // the default ten levels to a hundred, so a single click per part reaches its cap; the
            // full-level check in the robot test relies on this.
            Grant(1, 10000000000);
            Run("click GrowLevelBtn", "run 0.5");
            // Rows Part_00 to Part_07, eight parts in all.
            for (int i = 0; i < 8; i++)
            {
                Run("click Part_0" + i + "/PartUpgradeBtn", "run 0.5");
            }

            // A longer run gives the completion time to appear before the caller checks the robot
            // and the screen.
            Run("run 1");
        }

        [Fact]
        public void IncomeComesEachSecondAndDoublesWhileDoubleSpeedRuns()
        {
            Start();
            // Starting income is 2/s, so five seconds add exactly 10 coins.
            Assert.Contains("ProduceSpeedText: \"2/s\"", Run("screen"));
            double before = Account.GetCurrentCoin();
            Run("run 5");
            Assert.Equal(before + 10, Account.GetCurrentCoin());

            Grant(104, 3);
            before = Account.GetCurrentCoin();
            // Item 104 starts double speed, and its remaining seconds are read after the grant's
            // half second. With 3 seconds left, for example, the five-second run pays 3×4 + 2×2 =
            // 16 coins, and double speed is off by the end.
            int doubled = Account.GetDoubleSpeedTime();
            Run("run 5");
            Assert.Equal(before + doubled * 4 + (5 - doubled) * 2, Account.GetCurrentCoin());
            Assert.False(Account.IsDoubleSpeed());
        }

        [Fact]
        public void IncomeIsRecomputedWhenAPartASkillOrARefitChanges()
        {
            Start();
            Grant(1, 100000);
            // At the default ten-level step, one click takes the Head to level 10: the base 2/s
            // plus the Head's 10/s gives 12/s.
            Run("click Part_00/PartUpgradeBtn", "run 0.5");
            Assert.Contains("ProduceSpeedText: \"12/s\"", Run("screen"));

            // Head Tuning, unlocked by the Head at level 5, multiplies the Head's 10/s by 1.5.
            Run("click UpgradeTab", "run 0.5", "click UIUpgradeListBehaviour/Content/Part_03/SkillUseBtn", "run 0.5");
            // 10 × 1.5 + 2 = 17.
            Assert.Contains("ProduceSpeedText: \"17/s\"", Run("screen"));

            // The refit card's buy: Racing Stripes adds 50/s.
            GameEntry.Event.Fire(this, EventID.BuyRefitPart, 101);
            Run("run 0.5");
            // 17 + 50 = 67.
            Assert.Contains("ProduceSpeedText: \"67/s\"", Run("screen"));
        }

        [Fact]
        public void ATapGivesTheTapYieldWhichRisesWithTheTapSkill()
        {
            Start();
            // Before any skill is bought, a tap yields 1, shown as +1.
            Assert.Contains(">+1<", Run("click ProduceBtn", "screen"));

            // 100 coins are enough for the tap skill on row Part_02.
            Grant(1, 100);
            Run("click UpgradeTab", "run 0.5", "click UIUpgradeListBehaviour/Content/Part_02/SkillUseBtn", "run 0.5");
            Assert.Contains("Part_02/ProduceText: \"2 coins per tap\"", Run("screen"));
            Assert.Contains(">+2<", Run("run 1", "click ProduceBtn", "screen"));
        }

        [Fact]
        public void TheStepButtonSetsHowManyLevelsAPartUpgradeBuys()
        {
            Start();
            Grant(1, 10000);
            // At the default ten-level step, the Head's level-0 price of 20 shows as 10 × 20 =
            // 200. One click moves the step to a hundred levels (2K) and another moves it to one
            // level (20).
            Assert.Contains("Part_00/PartUpgradeBtn/CostText: \"200\"", Run("screen"));
            Assert.Contains("Part_00/PartUpgradeBtn/CostText: \"2K\"", Run("click GrowLevelBtn", "run 0.5", "screen"));
            Assert.Contains("Part_00/PartUpgradeBtn/CostText: \"20\"", Run("click GrowLevelBtn", "run 0.5", "screen"));

            // The balance is compared exactly, so the test waits past a tick first. Otherwise
            // income earned during the half-second run would spoil the before − 20 check.
            PastTick();
            double before = Account.GetCurrentCoin();
            Run("click Part_00/PartUpgradeBtn", "run 0.5");
            Assert.Equal(1, Part(1101).CurrentLevel);
            Assert.Equal(before - 20, Account.GetCurrentCoin());
            // The level counts toward 20, the Head's max level.
            Assert.Contains("Part_00/ProgressText: \"1/20\"", Run("screen"));
        }

        [Fact]
        public void APartUpgradeCostsTheCurrentLevelsPriceForEachLevelUpToTheMaxLevel()
        {
            Start();
            Grant(1, 10000);
            // Exact balance checks need the tick passed before the snapshot.
            PastTick();
            double before = Account.GetCurrentCoin();
            // Levels 0-9 of cost type 11 cost 1L²+10L+20, levels 10-100 cost 2L²+10L-80.
            GameEntry.Event.Fire(this, EventID.UpdatePartLevel, 1101, 10);
            Run("run 0.1");
            // Ten levels from level 0 each cost the level-0 price of 20, so 200 is charged, not
            // the sum of the rising per-level prices.
            Assert.Equal(before - 20 * 10, Account.GetCurrentCoin());

            PastTick();
            before = Account.GetCurrentCoin();
            GameEntry.Event.Fire(this, EventID.UpdatePartLevel, 1101, 100);
            Run("run 0.1");
            // Asking for 100 levels from level 10 stops at the max level, 20. That is ten levels
            // at level 10's price, 2·100 + 10·10 − 80 = 220, for 2,200 coins.
            Assert.Equal(20, Part(1101).CurrentLevel);
            Assert.Equal(before - 220 * 10, Account.GetCurrentCoin());
        }

        [Fact]
        public void ALockedAFullOrAnUnaffordablePartUpgradeEndsInItsToast()
        {
            Start();
            // Part 1103 needs the Head at level 10, so it is locked at the start.
            GameEntry.Event.Fire(this, EventID.UpdatePartLevel, 1103, 10);
            Assert.Contains("This part is still locked", Run("run 0.1", "screen"));

            // FireNow handles the click at once, and the run only lets the toast show. With no
            // coins granted, the Head stays at level 0.
            GameEntry.Event.FireNow(this, UIEvent.ClickPartButton, 1101);
            Assert.Contains("Not enough coins", Run("run 0.1", "screen"));
            Assert.Equal(0, Part(1101).CurrentLevel);

            Grant(1, 10000);
            GameEntry.Event.Fire(this, EventID.UpdatePartLevel, 1101, 100);
            // The first request fills the Head to level 20, and the second finds it already full.
            GameEntry.Event.Fire(this, EventID.UpdatePartLevel, 1101, 100);
            Assert.Contains("This part is at max level", Run("run 0.1", "screen"));
            Assert.Equal(20, Part(1101).CurrentLevel);
        }

        [Fact]
        public void PartsNeedAllTheirConditionsAndSkillsAnyOne()
        {
            Start();
            Grant(1, 1000000);
            // The step is now a hundred levels, so one click takes the Head to its cap of 20, past
            // both the Left Arm's level 10 and the skill's level 5.
            Run("click GrowLevelBtn", "run 0.5");
            // Left Arm (1103) needs the Head at 10; Head Tuning (11) the Head at 5.
            Assert.True(Part(1103).IsLock);
            Assert.True(Skill(11).IsLock);
            Assert.Contains("New part unlocked: Left Arm", Run("click Part_00/PartUpgradeBtn", "run 0.5", "screen"));
            Assert.False(Part(1103).IsLock);
            Assert.False(Skill(11).IsLock);

            // Left Leg (1105) needs Left Arm 10 and Right Arm 5; arm skill 13 Right Arm 10 or Left Arm 20.
            Run("click Part_02/PartUpgradeBtn", "run 0.5");
            Assert.True(Part(1105).IsLock);
            Assert.False(Skill(13).IsLock);
        }

        [Fact]
        public void ASkillIsBoughtWithCoinsOrAsksForAnAdThatNeverComes()
        {
            Start();
            Grant(1, 1000);
            // 1,000 coins pay for the first level of skill 1, the Part_00 row of the upgrade list.
            Run("click UpgradeTab", "run 0.5", "click UIUpgradeListBehaviour/Content/Part_00/SkillUseBtn", "run 0.5");
            Assert.Equal(1, Skill(1).CurrentLevel);
            Assert.Contains("Part_00/ProduceText: \"Offline income +5%\"", Run("screen"));

            // Offline Time costs 0 coins: its level is paid by an ad.
            Assert.Contains("No ad available right now", Run("click UIUpgradeListBehaviour/Content/Part_01/SkillUseBtn", "run 0.1", "screen"));
            // With no ad shown, the level stays at 0.
            Assert.Equal(0, Skill(2).CurrentLevel);
        }

        [Fact]
        public void ALockedAFullOrAnUnaffordableSkillEndsInItsToast()
        {
            Start();
            // Skill 11 needs the Head at level 5, and the Head is still at 0 here.
            GameEntry.Event.Fire(this, UIEvent.ClickSkillButton, 11);
            Assert.Contains("This skill is still locked", Run("run 0.1", "screen"));
            // Skill 1 is unlocked, but no coins have been granted yet.
            GameEntry.Event.Fire(this, UIEvent.ClickSkillButton, 1);
            Assert.Contains("Not enough coins", Run("run 0.1", "screen"));

            Grant(1, 100000000);
            // Eleven clicks: ten fill skill 1 to its max level of 10, and the eleventh brings up
            // the max-level toast.
            for (int i = 0; i <= 10; i++)
            {
                GameEntry.Event.Fire(this, UIEvent.ClickSkillButton, 1);
                Run("run 0.1");
            }

            Assert.Equal(10, Skill(1).CurrentLevel);
            Assert.Contains("This skill is at max level", Run("screen"));
        }

        [Fact]
        public void TheRobotLevelRisesWithItsPartsAndItsCompletionRewardPaysDiamonds()
        {
            Start();
            Grant(1, 1000);
            // One ten-level click on the Head already moves the robot's progress.
            Assert.Contains("CarProgressText: \"4.1%\"", Run("click Part_00/PartUpgradeBtn", "run 0.5", "screen"));

            CompleteScout();
            Assert.True(Role(1).IsFullLevel());
            Assert.Contains("Scout is complete!", Run("screen"));
            // Claiming the reward pays 50 diamonds and closes the reward window, leaving the main
            // window shown.
            Run("click RoleRewardBtn", "run 0.5");
            Assert.Equal(50ul, Account.GetCurrentDiamond());
            Assert.True(GameEntry.UI.IsUIShow(UIInfo.UIMainWindow));
            Assert.False(GameEntry.UI.IsUIShow(UIInfo.UIRoleRewardWindow));

            // The advance takes Scout to quality Two: its parts show, and the progress starts again.
            string screen = Run("screen");
            Assert.Equal(EQualityLevel.Two, Role(1).QualityLevel);
            Assert.Contains("Part_00/NameText: \"Power Core\"", screen);
            Assert.Contains("CarProgressText: \"0.0%\"", screen);
        }

        [Fact]
        public void RobotsAreBoughtWithCoinsOrDiamondsAndSwitched()
        {
            Start();
            Grant(1, 50000);
            // 300 diamonds are exactly what robot 3's purchase spends, as the zero balance after
            // it shows.
            Grant(2, 300);
            // Robot 2 is bought with coins and becomes the current robot; less than 300 of the
            // 50,000 coins remain.
            Run("click CarsTab", "run 1.5", "click Part_01/RoleUnlockBtn", "run 0.5", "click UnlockBuyBtn", "run 0.5");
            Assert.Equal(2, Game.CurrentRole.Id);
            Assert.True(Account.GetCurrentCoin() < 300);

            Run("click CarsTab", "run 1.5", "click Part_02/RoleUnlockBtn", "run 0.5", "click UnlockBuyBtn", "run 0.5");
            Assert.Equal(3, Game.CurrentRole.Id);
            Assert.Equal(0ul, Account.GetCurrentDiamond());
            Assert.Contains("CarNameText: \"Nova\"", Run("screen"));

            // An owned robot is switched to with its RoleUseBtn, and both the game's current robot
            // and the account's stored id follow.
            Run("click CarsTab", "run 1.5", "click Part_00/RoleUseBtn", "run 0.5");
            Assert.Contains("CarNameText: \"Scout\"", Run("screen"));
            Assert.Equal(1, Account.GetCurrentRoleId());
        }

        [Fact]
        public void ARobotPurchaseChecksTheBalanceItChargesAndItsCurrency()
        {
            Start();
            // 299 diamonds are one short of robot 3's price, and no coins have been granted yet.
            Grant(2, 299);
            GameEntry.Event.Fire(this, EventID.BuyRoleByCoin, 2);
            Assert.Contains("Not enough coins", Run("run 0.1", "screen"));
            Grant(1, 100000);
            GameEntry.Event.Fire(this, EventID.BuyRoleByDiamond, 3);
            Assert.Contains("Not enough diamonds", Run("run 0.1", "screen"));
            // With 100,000 coins, buying robot 3 by coin fails on the currency, not the balance.
            GameEntry.Event.Fire(this, EventID.BuyRoleByCoin, 3);
            Assert.Contains("This robot can't be bought with coins", Run("run 0.1", "screen"));
            GameEntry.Event.Fire(this, EventID.BuyRoleByDiamond, 2);
            Assert.Contains("This robot can't be bought with diamonds", Run("run 0.1", "screen"));
            // No failed attempt charged anything or unlocked either robot.
            Assert.Equal(299ul, Account.GetCurrentDiamond());
            Assert.Equal(ELockType.Expect, Role(2).LockType);
            Assert.Equal(ELockType.Expect, Role(3).LockType);
        }

        [Fact]
        public void RefitsAreBoughtEquippedAndUnequippedOnTheCompleteRobot()
        {
            Start();
            CompleteScout();
            // Claimed, the reward takes Scout to quality Two, whose two parts complete it again.
            Run("click RoleRewardBtn", "run 0.5", "click Part_00/PartUpgradeBtn", "run 0.5",
                "click Part_01/PartUpgradeBtn", "run 1", "click RefitTab", "run 0.5");
            // Refit 101 is paid in coins and refit 102 in diamonds. The reward's 50 diamonds less
            // refit 102's price leave 20, so refit 102 costs 30.
            Run("click Part_00/RefitUpgradeBtn", "run 0.5", "click Part_01/RefitUpgradeBtn", "run 0.5");
            Assert.Equal(ERefitStatus.Unload, Refit(101).RefitStatus);
            Assert.Equal(ERefitStatus.Unload, Refit(102).RefitStatus);
            Assert.Equal(20ul, Account.GetCurrentDiamond());

            // Refit 103 asks for an ad and refit 104 for a network call. Neither comes, so both
            // stay at 0.
            Assert.Contains("No ad available right now", Run("click Part_02/RefitUpgradeBtn", "run 0.1", "screen"));
            Assert.Contains("No network connection", Run("click Part_03/RefitUpgradeBtn", "run 0.1", "screen"));
            Assert.Equal(0, Refit(103).Current);
            Assert.Equal(0, Refit(104).Current);

            Run("click Part_00/RefitInstallBtn", "run 0.5");
            Assert.Equal(ERefitStatus.Equip, Refit(101).RefitStatus);
            Assert.Contains("Part_00/RefitUnloadBtn", Run("screen"));
            Run("click Part_00/RefitUnloadBtn", "run 0.5");
            Assert.Equal(ERefitStatus.Unload, Refit(101).RefitStatus);
        }

        [Fact]
        public void ARefitBoughtWithTooFewCoinsOrDiamondsStaysLocked()
        {
            Start();
            // No coins or diamonds have been granted at this point.
            GameEntry.Event.Fire(this, EventID.BuyRefitPart, 101);
            Assert.Contains("Not enough coins", Run("run 0.1", "screen"));
            GameEntry.Event.Fire(this, EventID.BuyRefitPart, 102);
            Assert.Contains("Not enough diamonds", Run("run 0.1", "screen"));
            Assert.Equal(ERefitStatus.Lock, Refit(101).RefitStatus);
            Assert.Equal(ERefitStatus.Lock, Refit(102).RefitStatus);
        }

        [Fact]
        public void GrantedItemsPayCoinsDiamondsTimeTravelTapsSpinsAndDoubleSpeed()
        {
            Start();
            var spin = GameEntry.Model.GetModel<SpinModel>();
            int spins = spin.GetSpinCount();
            double before = Account.GetCurrentCoin();
            // Each Grant runs half a second, so income may arrive between the grants.
            long online = Account.GetOnlineTotalTime();
            Grant(1, 1000);
            Grant(101, 600);
            // At 2/s, each online second that passed adds 2 coins. The 600 time-travel seconds pay
            // 600 × 2 = 1,200 on top of the 1,000 granted coins.
            double income = 2 * (Account.GetOnlineTotalTime() - online);
            Assert.Equal(before + income + 1000 + 600 * 2, Account.GetCurrentCoin());
            Assert.Contains("Time travel: 600 s", Run("screen"));

            Grant(2, 10);
            // Only the Shop_RMB grant counts toward the shop total: 10 + 5 = 15 diamonds in all, 5
            // of them from the shop.
            Grant(2, 5, EItemSource.Shop_RMB);
            Assert.Equal(15ul, Account.GetCurrentDiamond());
            Assert.Equal(5ul, Account.GetAccountData().DiamondFromShopProduceTotal);

            Grant(102, 3);
            Assert.Equal(3ul, Game.ClickCoinProduce);
            Grant(103, 2);
            // Item 103 adds to the spin count rather than setting it.
            Assert.Equal(spins + 2, spin.GetSpinCount());
            Grant(104, 60);
            Assert.True(Account.IsDoubleSpeed());
        }

        [Fact]
        public void TheGuidesFreeTimeTravelPaysHalfAnHourOfIncome()
        {
            Start();
            Run("click GuideBtn", "run 1", "click GuideBtn", "run 1");
            // 1,800 s of time travel at 2/s pay 3,600 coins, so the balance must be free of a
            // tick's income.
            PastTick();
            double before = Account.GetCurrentCoin();
            Run("click TimeTravelFreeBtn", "run 0.5");
            Assert.Equal(before + 1800 * 2, Account.GetCurrentCoin());
            Assert.Contains("Time travel: 1800 s", Run("screen"));
        }

        [Fact]
        public void PartsSkillsRobotsRefitsAndItemsSurviveARestart()
        {
            Start();
            Grant(1, 100000);
            Grant(102, 2);
            Grant(104, 600);
            // One ten-level click takes the Head to level 10, and the tap skill on Part_02 is
            // bought.
            Run("click Part_00/PartUpgradeBtn", "run 0.5", "click UpgradeTab", "run 0.5");
            Run("click UIUpgradeListBehaviour/Content/Part_02/SkillUseBtn", "run 0.5");
            GameEntry.Event.Fire(this, EventID.BuyRefitPart, 101);
            Run("run 0.5");
            // Equipping goes straight through the refit model rather than the window.
            GameEntry.Model.GetModel<RefitModel>().EquipRefit(Refit(101));
            Run("click CarsTab", "run 1.5", "click Part_01/RoleUnlockBtn", "run 0.5", "click UnlockBuyBtn", "run 0.5");
            // Quit and EngineLoop.Reset end this game. Start then begins a new one, which must
            // restore everything checked below.
            Run("quit");
            EngineLoop.Reset();

            Start();
            Assert.Equal(10, Part(1101).CurrentLevel);
            Assert.Equal(1, Skill(3).CurrentLevel);
            Assert.Equal(4ul, Game.ClickCoinProduce);
            Assert.True(Account.IsDoubleSpeed());
            Assert.Equal(ERefitStatus.Equip, Refit(101).RefitStatus);
            Assert.Equal(ELockType.UnLock, Role(2).LockType);
            Assert.Contains("CarNameText: \"Titan\"", Run("screen"));
            // The base 2/s plus the Head's 10/s plus refit 101's 50/s; Head Tuning was never
            // bought.
            Assert.Equal(2 + 10 + 50ul, Game.CoinProduceSpeed);
        }
    }
}
