/*
 * Plays whole sessions through the console player. Play starts a game and runs ten seconds, Do
 * executes commands in order, and Restart quits, resets the engine loop and starts again, so
 * progress and settings can be checked in the next game. Output captures what the game writes to
 * the console during an action, which is how sharing, link opening and sounds are checked. Some
 * tests fire UI events or open windows directly, then run briefly before reading the screen.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BeautifyEffect;
using Framework.Runtime;
using Framework.Runtime.Localization;
using GameMain.Runtime;
using GameMain.Runtime.UI;
using GardeTix;
using Player;
using UnityEngine;
using Xunit;

namespace GameMain.Tests
{
    /// <summary>
    /// Prestige, reset, guide, settings, language, zoom, toasts, sounds, robot, device profile and
    /// platform glue, played as a player would.
    /// </summary>
    public class MetaTests : GameFixture
    {
        private static AccountModel Account => GameEntry.Model.GetModel<AccountModel>();

        private static ConsolePlayer Play()
        {
            var player = new ConsolePlayer();
            player.Start();
            player.Execute("run 10");
            return player;
        }

        private static ConsolePlayer Restart(ConsolePlayer player)
        {
            // Quit comes before the reset so that the next Play starts from what this game left
            // behind.
            player.Execute("quit");
            EngineLoop.Reset();
            return Play();
        }

        private static void Do(ConsolePlayer player, params string[] lines)
        {
            foreach (var line in lines)
            {
                player.Execute(line);
            }
        }

        /// <summary>
        /// Console output is redirected into a StringWriter only while the action runs. The finally
        /// block restores the previous writer even if the action throws, so later output does not
        /// land in this buffer.
        /// </summary>
        private static string Output(Action action)
        {
            var old = Console.Out;
            var text = new StringWriter();
            Console.SetOut(text);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(old);
            }
            return text.ToString();
        }

        /// <summary>
        /// Expected texts are built from the language table by id instead of fixed strings.
        /// </summary>
        private static string Lang(int id) => GameEntry.Table.Language.GetString(id);

        // The two guide steps, tap and time travel; then the time travel is taken for free.
        private static void FinishGuide(ConsolePlayer player)
        {
            Do(player, "click GuideBtn", "run 1", "click GuideBtn", "run 1", "click TimeTravelFreeBtn", "run 2",
                "click TimeTravelGetOkBtn", "run 2");
        }

        [Fact]
        public void PrestigeRestartsTheGameWithThisRunsMultiplier()
        {
            var player = Play();
            FinishGuide(player);
            // Ten million coins pay for all six clicks.
            Account.AddCoinProduce(1e7);
            // Ten levels a click, each unlocking the next part: seven parts of the first robot
            // give 0.01 + 0.01 + 0.05. Their toasts are still up when the game is cleared.
            for (int part = 0; part < 6; part++)
            {
                Do(player, "click Part_0" + part + "/PartUpgradeBtn", "run 0.3");
            }
            player.Execute("click PrestigeBtn");
            Assert.Contains("\"This run: x1.07\"", player.Execute("screen"));
            // Ten seconds let the cleared game start again before the screen is read.
            Do(player, "click PrestigeOkBtn", "click PrestigeConfirmBtn", "run 10");

            string screen = player.Execute("screen");
            Assert.Contains("PrestigeRText: \"1.07X\"", screen);
            // Coins start again from a small balance, while the guide stays finished.
            Assert.True(Account.GetCurrentCoin() < 1000);
            Assert.True(GameEntry.Model.GetModel<GuideModel>().IsFinish());
            // The new game runs its daily chain again, and the hall's windows are not doubled.
            Assert.Contains("[UIEveryDayWindow]", screen);
            // The float window appears exactly once in the new game.
            Assert.Single(Regex.Matches(screen, @"\[UIBoxFloatWindow\]"));

            player = Restart(player);
            Assert.Contains("PrestigeRText: \"1.07X\"", player.Execute("screen"));
            // The multiplier and the prestige count both survive a restart.
            Assert.Equal(1, GameEntry.Model.GetModel<PrestigeModel>().GetPrestigeCountEver());
        }

        [Fact]
        public void ResetStartsANewGameThatKeepsPurchases()
        {
            var player = Play();
            FinishGuide(player);
            Account.AddDiamondProduce(100);
            // Shop item 10013 is bought and confirmed in the dialog; the reset is then asked for
            // and confirmed in the same way.
            GameEntry.Event.Fire(this, UIEvent.ClickBuyInShop, 10013);
            Do(player, "run 0.1", "click DialogRightBtn", "run 1", "click SetBtn", "click ResetBtn", "run 1",
                "click DialogRightBtn", "run 10");

            // The five spins bought come back with the purchase, on top of the day's three.
            Assert.Equal(8, GameEntry.Model.GetModel<SpinModel>().GetSpinCount());
            // Diamonds go back to 0, and the guide starts again at its first text.
            Assert.Equal(0UL, Account.GetCurrentDiamond());
            Assert.False(GameEntry.Model.GetModel<GuideModel>().IsFinish());
            Assert.Contains("GuideText: \"" + Lang(680001) + "\"", player.Execute("screen"));
        }

        [Fact]
        public void TheGuideResumesAtTheFirstUnfinishedStepOfItsGroupAfterARestart()
        {
            var player = Play();
            var guide = GameEntry.Model.GetModel<GuideModel>();
            // The first step targets the produce button. Its key pairs the window name with the
            // button name.
            Assert.Equal("UIMainWindow_ProduceBtn", guide.GetGuideData().GetGuideKey());
            // The target is lifted above the mask, with the hand of the step's position.
            Assert.Contains("GuideRoot/ProduceBtn", player.Execute("screen"));
            Assert.Contains("GuideBottom/TextBg/GuideText", player.Execute("screen"));
            Do(player, "click GuideBtn", "run 1");
            Assert.Equal("UIMainWindow_EngineBtn", guide.GetGuideData().GetGuideKey());

            // After the restart the guide resumes at the engine step, because the produce step was
            // already finished.
            player = Restart(player);
            guide = GameEntry.Model.GetModel<GuideModel>();
            Assert.Equal("UIMainWindow_EngineBtn", guide.GetGuideData().GetGuideKey());
            Assert.Contains("GuideRoot/EngineBtn", player.Execute("screen"));
            // The mask object is kept so its state can still be read after the guide ends.
            var mask = player.Root.transform.Find("UIRoot/GUIDELayer/UIGuideWindow(Clone)/GuideMask").gameObject;
            Assert.True(mask.activeSelf);
            Do(player, "click GuideBtn", "run 1");
            // The last step opens the time travel window, marks the guide finished in the account
            // and hides the mask.
            Assert.True(GameEntry.UI.IsUIShow(UIInfo.UITimeTravelWindow));
            Assert.True(Account.GetAccountData().IsFinishGuide);
            Assert.False(mask.activeSelf);

            player = Restart(player);
            Assert.True(GameEntry.Model.GetModel<GuideModel>().IsFinish());
            Assert.DoesNotContain("GuideText", player.Execute("screen"));
        }

        [Fact]
        public void SettingsSetTheSoundGroupsOpenTheLinksAndAreSaved()
        {
            var player = Play();
            Do(player, "click SetBtn", "click MusicToggle", "click SfxToggle", "click VibraToggle",
                "set RotateSpeedSlider 0.8");
            // With MusicToggle off, a music source holding a clip is at volume 0.
            var music = GameObject.Find("Music - Group").GetComponentsInChildren<AudioSource>();
            Assert.Contains(music, source => source.clip != null && source.volume == 0f);

            // Each button's platform call is written to the console, and Output captures it here.
            string output = Output(() => Do(player, "click ShareBtn", "click ScoreBtn", "click PrivacyBtn",
                "click SupportBtn", "click HelpBtn", "click SetOkBtn"));
            Assert.Contains("putExtra(null, \"" + Lang(401024) + "\")", output);
            Assert.Contains("currentActivity.startActivity(android.content.Intent.createChooser)", output);
            Assert.Contains("[OpenURL] " + Lang(401018), output);
            Assert.Contains("[OpenURL] " + Lang(401019), output);
            Assert.Contains("[OpenURL] mailto:" + Lang(401020), output);
            Assert.Contains("[OpenURL] " + Lang(401022), output);
            // With sound effects off, button clicks play at volume 0.
            Assert.Contains("[Sound] buttonclick volume 0", output);

            player = Restart(player);
            player.Execute("click SetBtn");
            string screen = player.Execute("screen");
            Assert.Contains("MusicToggle: off", screen);
            Assert.Contains("SfxToggle: off", screen);
            Assert.Contains("VibraToggle: off", screen);
            Assert.Contains("RotateSpeedSlider: 0.8", screen);
        }

        [Fact]
        public void EachLanguageOfTheWindowReadsItsOwnColumnAndIsSaved()
        {
            var player = Play();
            // No device to ask here: the first run takes the editor's answer, English.
            Assert.Equal((int)LanguageType.English, GameEntry.Setting.GetInt(EGameConfig.Language, -1));
            Do(player, "click SetBtn", "click LanguageBtn");
            // Expected N2O text for Lan00[1] through Lan00[8], in order. The last is Spanish,
            // which the restart then keeps.
            var boost = new[] { "双倍", "雙倍", "2x Boost", "2倍ブースト", "2배 부스트", "2x-Boost", "Ускорение x2", "Turbo x2" };
            for (int i = 0; i < boost.Length; i++)
            {
                Do(player, "click Lan00[" + (i + 1) + "]", "run 0.1");
                Assert.Contains("N2OText: \"" + boost[i] + "\"", player.Execute("screen"));
            }

            player = Restart(player);
            Assert.Equal(LanguageType.Spanish, GameEntry.Localization.Language);
            Assert.Contains("N2OText: \"Turbo x2\"", player.Execute("screen"));

            // The settings window shows Traditional Chinese on the Chinese toggle and keeps it.
            Do(player, "click SetBtn", "click LanguageBtn", "click Lan00[2]", "run 0.1", "click LanguageCloseBtn",
                "click SetCloseBtn", "click SetBtn", "run 0.1");
            Assert.Equal(LanguageType.ChineseTraditional, GameEntry.Localization.Language);
        }

        [Fact]
        public void ZoomModeSharesAndGoesBackToTheMainWindow()
        {
            var player = Play();
            Do(player, "click ZoomBtn", "run 1");
            string screen = player.Execute("screen");
            Assert.Contains("[UIZoomWindow]", screen);
            Assert.DoesNotContain("[UIMainWindow]", screen);
            Assert.False(Constant.IsVerticalScreen);
            Assert.Contains("putExtra(null, \"" + Lang(401023) + "\")", Output(() => player.Execute("click ZoomShareBtn")));

            Do(player, "click ZoomOutBtn", "run 1");
            screen = player.Execute("screen");
            Assert.Contains("[UIMainWindow]", screen);
            Assert.DoesNotContain("[UIZoomWindow]", screen);
            Assert.True(Constant.IsVerticalScreen);
        }

        [Fact]
        public void LogicErrorsToastTheirLanguageText()
        {
            var player = Play();
            foreach (LogicError error in Enum.GetValues(typeof(LogicError)))
            {
                GameEntry.Event.Fire(this, UIEvent.LogicError, error);
                player.Execute("run 0.1");
                // An error with no text of its own shows its id.
                int id = 20000 + (int)error;
                // Error 3, for example, reads id 20003. If the table returns the id itself as the
                // text, the toast shows a fixed prefix followed by the id.
                string text = Lang(id) == id.ToString() ? "逻辑错误 Id " + id : Lang(id);
                Assert.Contains("ContentText: \"" + text + "\"", player.Execute("screen"));
            }
        }

        [Fact]
        public void SoundsPlayThroughTheirGroupsFromTheSoundTable()
        {
            var player = Play();
            // The game music replaced the loading music in the Music group.
            Assert.Equal("loading (loop)", AudioSource.PlayLog.First());
            Assert.Contains("gamebg (loop)", AudioSource.PlayLog);
            var music = GameObject.Find("Music - Group").GetComponentsInChildren<AudioSource>();
            // Only one music source is playing, and it holds gamebg.
            Assert.Equal("gamebg", Assert.Single(music, source => source.isPlaying).clip.name);

            player.Execute("click SetBtn");
            // Clicking a button plays buttonclick in the UISound group.
            Assert.Equal("buttonclick", AudioSource.PlayLog.Last());
            var ui = GameObject.Find("UISound - Group").GetComponentsInChildren<AudioSource>();
            Assert.Single(ui, source => source.isPlaying);
        }

        [Fact]
        public void TheRobotModelPlaysItsActions()
        {
            var player = Play();
            int roleId = Account.GetCurrentRoleId();
            // The model is found by its table path plus "(Clone)".
            var robot = player.Root.transform.Find(GameEntry.Table.Role[roleId].ModelPath + "(Clone)");
            var animator = robot.GetComponent<Animator>();
            Assert.Equal(1, animator.GetInteger("Action"));

            // A tapped body part asks for its action; other robots' actions are not this one's.
            GameEntry.Event.FireNow(this, EventID.PlayHumanAnim, roleId, 3);
            // The second event names another role id, so this animator stays at 3.
            GameEntry.Event.FireNow(this, EventID.PlayHumanAnim, roleId + 1, 4);
            Assert.Equal(3, animator.GetInteger("Action"));

            GameEntry.UI.OpenWindow(UIInfo.UIRoleRewardWindow);
            player.Execute("run 0.1");
            // Opening the reward window sets action 100; closing it sets 101.
            Assert.Equal(100, animator.GetInteger("Action"));
            GameEntry.UI.CloseWindow(UIInfo.UIRoleRewardWindow);
            player.Execute("run 0.1");
            Assert.Equal(101, animator.GetInteger("Action"));
        }

        [Fact]
        public void SwitchingTheRobotLoadsItsModel()
        {
            var player = Play();
            // Create builds robot 2's model. Setting the account's current role and firing
            // RefreshRole then replace robot 1's model with it.
            GameEntry.Control.GetControl<GameMain.Runtime.Modules.Control.RoleCreateControl>().Create(2);
            Account.RefreshCurrentRole(GameEntry.Model.GetModel<RoleModel>().Get(2));
            GameEntry.Event.Fire(this, UIEvent.RefreshRole);
            player.Execute("run 0.1");

            Assert.NotNull(player.Root.transform.Find(GameEntry.Table.Role[2].ModelPath + "(Clone)"));
            Assert.Null(player.Root.transform.Find(GameEntry.Table.Role[1].ModelPath + "(Clone)"));
        }

        [Fact]
        public void TheDeviceProfileAndTheQualityTestWindowSetTheScreen()
        {
            var player = Play();
            Assert.Equal("Editor", GameEntry.Config.MobileType.DeviceModel);
            // The editor profile sets 60 frames per second.
            Assert.Equal(60, Application.targetFrameRate);

            // The game scene's camera, with its bloom effect.
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            var bloom = camera.AddComponent<Beautify>();
            GameEntry.UI.OpenWindow(UIInfo.UIQualityTestWindow);
            // Quality option 2 gives a screen width of 720, and bloom option 1 enables the
            // Beautify component; option 0 disables it again.
            Do(player, "run 0.1", "set QualityDropdown 2", "set BloomDropdown 1", "run 0.1");
            Assert.Equal(720, Screen.width);
            Assert.True(bloom.enabled);
            Do(player, "set BloomDropdown 0", "run 0.1");
            Assert.False(bloom.enabled);
        }

        [Fact]
        public void TheEditorSignsInThroughPuppetsWithALocalAccount()
        {
            Play();
            Assert.IsType<PuppetsSDK>(PlatformManager.GetInstance().GetSDK());
            // The saved account name is the device's unique identifier.
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, GameEntry.Setting.GetString(EGameConfig.UserAccount, "-1"));
        }
    }
}
