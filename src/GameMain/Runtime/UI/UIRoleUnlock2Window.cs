/*
 * Offers two ways to unlock one role: coins or diamonds. OnOpen takes a RoleData as context, shows
 * its image and names, and reads the coin and diamond costs from its unlock items. It then tints
 * each pay button normal or disabled by whether the account can afford it. A one-second timer
 * started in OnEnable restores the coin button's look once coins suffice. A pay click either fires
 * a buy event with the role id or, when the balance is short, shows a warning whose OK opens the
 * shop; the window closes itself when the unlock-success event arrives.
 */
using Framework.Runtime;
using Framework.Runtime.UI;
using GameMain.Runtime.Modules.Custom;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

namespace GameMain.Runtime.UI
{
    public class UIRoleUnlock2Window : UIWindow, IPointClick
    {
        private RoleData m_RoleData;
        private AccountModel m_AccountModel;
        /// <summary>
        /// Costs are taken from the current role's unlock items and reset to zero on each open; a
        /// cost not listed stays zero, so that button counts as affordable.
        /// </summary>
        private double NeedDiamond;
        private double NeedCoin;
        /// <summary>
        /// Handle of the per-second timer, kept so that UpdateSecond and OnDisable can remove it.
        /// </summary>
        private int updateTimer;

        protected UnityEngine.UI.Text m_DiamondText { get; private set; }

        protected UnityEngine.UI.Text m_TitleText { get; private set; }

        protected UnityEngine.UI.Text m_NameText { get; private set; }

        protected UnityEngine.UI.Text m_DescText { get; private set; }

        protected UnityEngine.UI.Text m_CoinText { get; private set; }

        protected UnityEngine.UI.Text m_NameSText { get; private set; }

        protected UnityEngine.UI.Image m_RoleImage { get; private set; }

        protected UnityEngine.UI.Image m_DiamondImage { get; private set; }

        protected UnityEngine.UI.Image m_CoinImage { get; private set; }

        protected UnityEngine.UI.Button m_BackBtn { get; private set; }

        protected UnityEngine.UI.Button m_CloseBtn { get; private set; }

        protected UnityEngine.UI.Button m_DiamondBtn { get; private set; }

        protected UnityEngine.UI.Button m_CoinBtn { get; private set; }

        protected UnityEngine.U2D.SpriteAtlas m_MainAtlas { get; private set; }

        protected UnityEngine.U2D.SpriteAtlas m_CarAtlas { get; private set; }
        /// <summary>
        /// Normal is the coin button's own color set; disabled uses that set's disabled color for
        /// every state, so a button can look disabled while still taking clicks.
        /// </summary>
        UnityEngine.UI.ColorBlock disabledBlock;
        UnityEngine.UI.ColorBlock normalBlock;

        /// <summary>
        /// Copies the coin button's colors into both blocks and overwrites four states of the
        /// disabled copy. Both pay buttons later share these blocks, so the diamond button gets the
        /// coin button's colors, and m_CoinBtn must be bound before this runs.
        /// </summary>
        protected override void OnInit()
        {
            base.OnInit();
            m_AccountModel = GameEntry.Model.GetModel<AccountModel>();
            normalBlock = m_CoinBtn.colors;
            disabledBlock = normalBlock;
            disabledBlock.normalColor = normalBlock.disabledColor;
            disabledBlock.highlightedColor = normalBlock.disabledColor;
            disabledBlock.pressedColor = normalBlock.disabledColor;
            disabledBlock.disabledColor = normalBlock.disabledColor;
        }
        /// <summary>
        /// A context that is not a RoleData logs an error and returns, leaving the widgets
        /// unchanged and m_RoleData null, which the click handlers then check.
        /// </summary>
        protected override void OnOpen(object context)
        {
            base.OnOpen(context);
            m_RoleData = context as RoleData;
            if (m_RoleData == null)
            {
                GameEntry.Logger.Error("UIRoleUnlockWindow 参数传入错误");
                return;
            }
            Sprite sprite = m_CarAtlas.GetSprite(m_RoleData.GetHeadImage());
            Utility.UGUIAPI.SetImage(m_RoleImage, sprite, true);
            Utility.UGUIAPI.SetLanguage(m_NameText, m_RoleData.GetRoleName());
            Utility.UGUIAPI.SetLanguage(m_NameSText, m_RoleData.GetRoleName2());
            List<ItemInfo> list = m_RoleData.GetUnlockItems();
            // Only item ids 1 and 2 are read, as the coin and diamond costs; other ids are
            // ignored, and a repeated id keeps its last count. For example, items (1, 500) and (2,
            // 20) give NeedCoin 500 and NeedDiamond 20.
            NeedCoin = 0;
            NeedDiamond = 0;
            foreach (ItemInfo item in list)
            {
                if (item.ItemId == 1)
                {
                    NeedCoin = item.ItemCount;
                }
                else if (item.ItemId == 2)
                {
                    NeedDiamond = item.ItemCount;
                }
            }
            string path = Utility.Common.GetBuyMoneyIcon(EMoneyType.Coin);
            sprite = m_MainAtlas.GetSprite(path);
            Utility.UGUIAPI.SetImage(m_CoinImage, sprite, true);
            Utility.UGUIAPI.SetText(m_CoinText, Utility.Common.FormatNumber(NeedCoin));

            path = Utility.Common.GetBuyMoneyIcon(EMoneyType.Diamond);
            sprite = m_MainAtlas.GetSprite(path);
            Utility.UGUIAPI.SetImage(m_DiamondImage, sprite, true);
            Utility.UGUIAPI.SetText(m_DiamondText, Utility.Common.FormatNumber(NeedDiamond));
            // A balance equal to the cost counts as enough: 500 coins against a cost of 500 gives
            // the normal look, while 499 gives the disabled look, with the icon tinted the
            // disabled color.
            if (m_AccountModel.GetCurrentCoin() >= NeedCoin)
            {
                m_CoinBtn.colors = normalBlock;
                m_CoinImage.color = Color.white;
            }
            else
            {
                m_CoinBtn.colors = disabledBlock;
                m_CoinImage.color = disabledBlock.normalColor;
            }
            if (m_AccountModel.GetCurrentDiamond() >= NeedDiamond)
            {
                m_DiamondBtn.colors = normalBlock;
                m_DiamondImage.color = Color.white;
            }
            else
            {
                m_DiamondBtn.colors = disabledBlock;
                m_DiamondImage.color = disabledBlock.normalColor;
            }
        }

        public override void OnEnable()
        {
            base.OnEnable();
            GameEntry.Event.Subscribe(UIEvent.RoleUnlockSuccess, OnRoleUnlockSuccess);
            // A timer is added on every enable and removed on every disable, so each enabled
            // period runs its own timer.
            updateTimer =  GameEntry.Timer.AddTimer(this, 1000, 0, UpdateSecond);
        }

        public override void OnDisable()
        {
            base.OnDisable();
            GameEntry.Event.Unsubscribe(UIEvent.RoleUnlockSuccess, OnRoleUnlockSuccess);
            GameEntry.Timer.Remove(updateTimer);
        }

        /// <summary>
        /// Checks only the coin balance. While coins are short it does nothing; once they are
        /// enough, it removes its own timer and gives the coin button and icon the normal look. The
        /// diamond button's look is set only in OnOpen.
        /// </summary>
        private void UpdateSecond()
        {
            if (m_AccountModel.GetCurrentCoin() < NeedCoin)
            {
                return;
            }
            else
            {
                GameEntry.Timer.Remove(updateTimer);
                m_CoinBtn.colors = normalBlock;
                m_CoinImage.color = Color.white;
            }
        }
        private void OnClickBackBtn()
        {
            GameEntry.UI.CloseWindowInstance(this);
        }

        private void OnClickCloseBtn()
        {
            GameEntry.UI.CloseWindowInstance(this);
        }

        /// <summary>
        /// Re-checks the balance at click time instead of relying on the tint. When diamonds are
        /// short, it shows an OK/cancel warning whose OK opens the shop with type ADForDiamond.
        /// Otherwise it fires the diamond buy event with the role id and leaves closing to the
        /// unlock-success event.
        /// </summary>
        private void OnClickDiamondBtn()
        {
            if (m_RoleData == null)
            {
                GameEntry.Logger.Error("数据错误 角色信息不存在");
                return;
            }
            if (m_AccountModel.GetCurrentDiamond() < NeedDiamond)
            {
                UIShopWindow.ShowParam param = UIShopWindow.GetParam();
                param.type = UIShopWindow.EShopType.ADForDiamond;
                UIManagerExtend.WarnWithOkAndCancel(GameEntry.UI, 403004, 10046, () =>
                {
                    GameEntry.UI.OpenWindow(UIInfo.UIShopWindow, param);
                });
            }
            else
            {
                GameEntry.Event.Fire(this, EventID.BuyRoleByDiamond, m_RoleData.Id);
            }
        }
        /// <summary>
        /// Same flow for coins: when short, OK opens the shop with type Resources; otherwise the
        /// coin buy event carries the role id.
        /// </summary>
        private void OnClickCoinBtn()
        {
            if (m_RoleData == null)
            {
                GameEntry.Logger.Error("数据错误 角色信息不存在");
                return;
            }
            if (m_AccountModel.GetCurrentCoin() < NeedCoin)
            {
                UIShopWindow.ShowParam param = UIShopWindow.GetParam();
                param.type = UIShopWindow.EShopType.Resources;
                UIManagerExtend.WarnWithOkAndCancel(GameEntry.UI, 10048, 10047, () =>
                {
                    GameEntry.UI.OpenWindow(UIInfo.UIShopWindow, param);
                });
            }
            else
            {
                GameEntry.Event.Fire(this, EventID.BuyRoleByCoin, m_RoleData.Id);
            }
        }
        /// <summary>
        /// Closes on any unlock-success event, since the handler does not look at which role was
        /// unlocked.
        /// </summary>
        private void OnRoleUnlockSuccess(object sender, GameEventArgs eventArgs)
        {
            GameEntry.UI.CloseWindowInstance(this);
        }
        /// <summary>
        /// Index order must match the bridge's Texts, Images, Buttons and SpriteAtlas arrays;
        /// m_CarAtlas supplies the role image and m_MainAtlas the money icons.
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();

            this.m_DiamondText = baseBridge.Texts[0];

            this.m_TitleText = baseBridge.Texts[1];

            this.m_NameText = baseBridge.Texts[2];

            this.m_DescText = baseBridge.Texts[3];

            this.m_CoinText = baseBridge.Texts[4];

            this.m_NameSText = baseBridge.Texts[5];

            this.m_RoleImage = baseBridge.Images[0];

            this.m_DiamondImage = baseBridge.Images[1];

            this.m_CoinImage = baseBridge.Images[2];

            this.m_BackBtn = baseBridge.Buttons[0];

            this.m_CloseBtn = baseBridge.Buttons[1];

            this.m_DiamondBtn = baseBridge.Buttons[2];

            this.m_CoinBtn = baseBridge.Buttons[3];

            this.m_MainAtlas = baseBridge.SpriteAtlas[0];

            this.m_CarAtlas = baseBridge.SpriteAtlas[1];
        }

        /// <summary>
        /// Releases the widget references only; the cached costs, role data and color blocks are
        /// kept.
        /// </summary>
        protected override void DestroyWidget()
        {
            base.DestroyWidget();

            this.m_DiamondText = null;

            this.m_TitleText = null;

            this.m_NameText = null;

            this.m_DescText = null;

            this.m_CoinText = null;

            this.m_NameSText = null;

            this.m_RoleImage = null;

            this.m_DiamondImage = null;

            this.m_CoinImage = null;

            this.m_BackBtn = null;

            this.m_CloseBtn = null;

            this.m_DiamondBtn = null;

            this.m_CoinBtn = null;

            this.m_MainAtlas = null;

            this.m_CarAtlas = null;
        }

        /// <summary>
        /// Routes a click to at most one handler by comparing GameObjects; it dereferences the
        /// buttons, so it must not run after DestroyWidget.
        /// </summary>
        public void OnClick(GameObject button)
        {
            if (button == this.m_BackBtn.gameObject)
            {
                OnClickBackBtn();
                return;
            }
            if (button == this.m_CloseBtn.gameObject)
            {
                OnClickCloseBtn();
                return;
            }
            if (button == this.m_DiamondBtn.gameObject)
            {
                OnClickDiamondBtn();
                return;
            }
            if (button == this.m_CoinBtn.gameObject)
            {
                OnClickCoinBtn();
                return;
            }
        }
    }
}
