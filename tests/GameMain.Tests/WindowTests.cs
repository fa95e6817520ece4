/*
 * Opens every public static UIPathData field of UIInfo by reflection, with a context where the
 * window needs one, and collects the names of windows that are not shown afterwards. Contexts are
 * keyed by field name, and fields without an entry open with null.
 */
using System.Collections.Generic;
using System.Reflection;
using Framework.Runtime;
using Framework.Runtime.UI;
using GameMain.Runtime;
using GameMain.Runtime.Modules.Custom;
using GameMain.Runtime.UI;
using Player;
using UnityEngine;
using Xunit;

namespace GameMain.Tests
{
    public class WindowTests : GameFixture
    {
        [Fact]
        public void EveryUIInfoEntryOpensWithTheContextItsOpenerPasses()
        {
            var player = new ConsolePlayer();
            player.Start();
            player.Execute("run 10");
            // The player's root transform is used wherever a window anchors to a transform.
            var contexts = Contexts(player.Root.transform);
            // The gift window shows a live limited gift, as its openers do only when one is live.
            GameEntry.Model.GetModel<GiftModel>().GetLimitGifts()[0].Unlock();

            var failed = new List<string>();
            foreach (var field in typeof(UIInfo).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var pathData = (UIPathData)field.GetValue(null);
                object context;
                // TryGetValue leaves context null for windows that open without one.
                contexts.TryGetValue(field.Name, out context);
                // A window already up (the main window) is not opened twice.
                if (!GameEntry.UI.IsUIShow(pathData))
                {
                    GameEntry.UI.OpenWindow(pathData, context);
                }

                // Checked after opening, so a window that fails to open or closes itself is
                // listed.
                if (!GameEntry.UI.IsUIShow(pathData))
                {
                    failed.Add(field.Name);
                }
            }

            Assert.Empty(failed);
        }

        private static Dictionary<string, object> Contexts(Transform anyTransform)
        {
            var item = new ItemInfo();
            item.Init(1, 100);
            var partList = new UIMainPartListWindow.ParamData();
            // The part list context is built from the current role's first system at index 0.
            partList.Init(GameEntry.Model.GetModel<GameModel>().CurrentRole.SystemList[0], 0);
            var shop = UIShopWindow.GetParam();
            shop.type = UIShopWindow.EShopType.Resources;
            var dialog = UIDialogOkAndCancelWindow.GetParam();
            dialog.content = "content";
            var getItem = UIGetItemWindow.GetParam();
            getItem.info = item;
            var timeTravel = UITimeTravelGetWindow.GetParam();
            timeTravel.add = 100;
            var toast = new UIToastWindow.ParamData();
            toast.Init(EToastType.Normal, "toast");
            var text = new UITextWindow.ParamData();
            text.Init(anyTransform, "+1");
            var reward = new UIRewardWindow.ParamData { ItemId = 1, ItemCount = 10 };
            // Role 2 is passed to both role-unlock windows.
            var lockedRole = GameEntry.Model.GetModel<RoleModel>().Get(2);
            // Keys must match UIInfo field names exactly, or that window opens with null.
            return new Dictionary<string, object>
            {
                { "UIMainPartListWindow", partList },
                { "UIShopWindow", shop },
                { "UIDialogOkAndCancelWindow", dialog },
                { "UIGetItemWindow", getItem },
                { "UITimeTravelGetWindow", timeTravel },
                { "UIToastWindow", toast },
                { "UITextWindow", text },
                { "UIRewardWindow", reward },
                { "UIRoleUnlockWindow", lockedRole },
                { "UIRoleUnlock2Window", lockedRole },
                { "UIBoxWindow", GameEntry.Table.Package.Random() },
                { "UIClickFXWindow", anyTransform },
                { "UIClickSkillWindow", anyTransform },
                { "UIPartUnlockTipWindow", anyTransform },
            };
        }
    }
}
