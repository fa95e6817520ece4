/*
 * Checks what a first start creates. After ten seconds, the gift model holds a closed limited-time
 * gift for rows 10030 and 10031, and the account model holds exactly one account, playing the
 * robot from define row 1 at the ten-level step.
 */
using System.Linq;
using GameMain.Runtime;
using Player;
using Xunit;

namespace GameMain.Tests
{
    public class RegistrationTests : GameFixture
    {
        [Fact]
        public void RegistrationCreatesAClosedLimitedGiftForEachShopRowWithATrigger()
        {
            var player = new ConsolePlayer();
            player.Start();
            player.Execute("run 10");

            var gifts = GameEntry.Model.GetModel<GiftModel>().GetAll();

            // The ids are sorted, so the check does not depend on the model's order.
            Assert.Equal(new[] { 10030, 10031 }, gifts.Select(gift => gift.Id).OrderBy(id => id));
            Assert.All(gifts, gift => Assert.Equal(EGiftType.LimitTime, gift.GiftType));
            Assert.All(gifts, gift => Assert.Equal(EGiftStatus.Close, gift.GiftStatus));
        }

        [Fact]
        public void RegistrationCreatesOneAccountPlayingTheDefaultRobot()
        {
            var player = new ConsolePlayer();
            player.Start();
            player.Execute("run 10");

            var accounts = GameEntry.Model.GetModel<AccountModel>().GetAll();
            Assert.Single(accounts);
            Assert.Equal(GameEntry.Table.Define.GetInt(1), accounts[0].CurrentRoleId);
            Assert.Equal(EGrowLevel.Ten, accounts[0].GrowLevel);
        }
    }
}
