/*
 * Starts the game through ConsolePlayer and checks three things: reaching the main window, loading
 * the saved game on a second start, and retrying a failed sign-in. When one test starts twice,
 * quit and EngineLoop.Reset must come before the new player.
 */
using GameMain.Runtime;
using GameMain.Runtime.Procedure.Hall;
using GardeTix;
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
            // Ten seconds of frames is enough for the procedures to reach ProcedureMain.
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
            long online = GameEntry.Model.GetModel<AccountModel>().GetOnlineTotalTime();
            player.Execute("quit");
            // Reset before the second player so the engine loop starts clean on the same save.
            EngineLoop.Reset();

            player = new ConsolePlayer();
            player.Start();
            player.Execute("run 5");

            var account = GameEntry.Model.GetModel<AccountModel>().GetAccountData();
            Assert.Equal(registered, account.RegisterData);
            Assert.True(GameEntry.Model.GetModel<AccountModel>().GetCurrentCoin() >= coins);
            // The total online time goes on from the last session's.
            Assert.True(online > 0);
            Assert.True(GameEntry.Model.GetModel<AccountModel>().GetOnlineTotalTime() > online);
        }

        [Fact]
        public void AFailedLoginIsTriedAgainFromItsOkOnlyDialog()
        {
            var sdk = PlatformSDKManager.GetInstance();
            // Clearing mPlatform and stepping until startup sets it again lets the test swap in
            // FailingOnceSDK after the game's own setup.
            sdk.mPlatform = null;
            var player = new ConsolePlayer();
            player.Start();
            while (sdk.mPlatform == null)
            {
                EngineLoop.Step();
            }
            sdk.mPlatform = new FailingOnceSDK();
            player.Execute("run 5");

            string screen = player.Execute("screen");
            // The failure dialog has only the OK button; clicking it retries, and the second login
            // succeeds.
            Assert.Contains("DialogOkBtn/OkText", screen);
            Assert.DoesNotContain("DialogLeftBtn", screen);
            Assert.DoesNotContain("DialogRightBtn", screen);
            player.Execute("click DialogOkBtn");
            player.Execute("run 10");
            Assert.True(GameEntry.UI.IsUIShow(UIInfo.UIMainWindow));
        }

        // The platform answers the first sign-in with an error code, and signs in after that.
        private class FailingOnceSDK : PuppetsSDK
        {
            private bool m_Failed;

            /// <summary>
            /// The first call answers with an error JSON; later calls go to the base login.
            /// </summary>
            public override void SDKLogin(PlatformCallbackWithString callback, SDKLoginInfoBase loginInfo)
            {
                if (m_Failed)
                {
                    base.SDKLogin(callback, loginInfo);
                    return;
                }
                m_Failed = true;
                callback("{\"errorCode\":\"1\",\"errorMessage\":\"failed\"}");
            }
        }
    }
}
