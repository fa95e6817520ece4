using GameMain.Runtime;
using GameMain.Runtime.Procedure.Hall;
using Player;
using UnityEngine;
using Xunit;

namespace GameMain.Tests
{
    public class StartTests : GameFixture
    {
        [Fact]
        public void TheLaunchPrefabReachesTheMainWindow()
        {
            var player = new ConsolePlayer();
            player.Start();
            player.Execute("run 10");

            Assert.IsType<ProcedureMain>(GameEntry.Procedure.CurrentProcedure);
            Assert.True(GameEntry.UI.IsUIShow(UIInfo.UIMainWindow));
            Assert.Contains("[UIMainWindow]", player.Execute("screen"));
        }

        [Fact]
        public void ASecondStartLoadsTheSavedGame()
        {
            var player = new ConsolePlayer();
            player.Start();
            player.Execute("run 10");
            var registered = GameEntry.Model.GetModel<AccountModel>().GetAccountData().RegisterData;
            double coins = GameEntry.Model.GetModel<AccountModel>().GetCurrentCoin();
            player.Execute("quit");
            EngineLoop.Reset();

            player = new ConsolePlayer();
            player.Start();
            player.Execute("run 5");

            var account = GameEntry.Model.GetModel<AccountModel>().GetAccountData();
            Assert.Equal(registered, account.RegisterData);
            Assert.True(GameEntry.Model.GetModel<AccountModel>().GetCurrentCoin() >= coins);
        }
    }
}
