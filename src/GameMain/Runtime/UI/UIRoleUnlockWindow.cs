/*
 * Offers a single-currency unlock for one role. OnOpen takes a RoleData as context and shows its
 * image and names. It takes the currency and amount from the first unlock item and tints the one
 * pay button normal or disabled by whether the balance covers it. A one-second timer restores the
 * normal look once the balance suffices. A click either fires the matching buy event or warns and
 * offers the shop, and the window closes itself on the unlock-success event.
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
    public class UIRoleUnlockWindow : UIWindow, IPointClick
    {
        private RoleData m_RoleData;
        private AccountModel m_AccountModel;
        /// <summary>
        /// MoneyType, NeedCount and IsHaveMoney are set in OnOpen and read by the timer and the
        /// click handler. They are not reset on open, so a role with no unlock items keeps the
        /// previous role's values.
        /// </summary>
        private EMoneyType MoneyType;
        private double NeedCount;
        private bool IsHaveMoney;

        protected UnityEngine.UI.Text m_CoinText { get; private set; }

        protected UnityEngine.UI.Text m_TitleText { get; private set; }

        protected UnityEngine.UI.Text m_NameText { get; private set; }

        protected UnityEngine.UI.Text m_DescText { get; private set; }

        protected UnityEngine.UI.Text m_NameSText { get; private set; }

        protected UnityEngine.UI.Image m_RoleImage { get; private set; }

        protected UnityEngine.UI.Image m_CoinImage { get; private set; }

        protected UnityEngine.UI.Button m_BackBtn { get; private set; }

        protected UnityEngine.UI.Button m_CloseBtn { get; private set; }

        protected UnityEngine.UI.Button m_CoinBtn { get; private set; }

        protected UnityEngine.U2D.SpriteAtlas m_MainAtlas { get; private set; }

        protected UnityEngine.U2D.SpriteAtlas m_CarAtlas { get; private set; }
        /// <summary>
        /// Normal copies the pay button's colors; disabled uses its disabled color for every state,
        /// so the button looks disabled but still takes clicks.
        /// </summary>
        UnityEngine.UI.ColorBlock disabledBlock;
        UnityEngine.UI.ColorBlock normalBlock;
        /// <summary>
        /// Handle of the per-second timer, removed by UpdateSecond or OnDisable.
        /// </summary>
        private int updateTimer;
        /// <summary>
        /// Copies m_CoinBtn's colors, so that button must already be bound when this runs.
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
        /// A context that is not a RoleData logs an error and returns before any widget or cost
        /// field is touched.
        /// </summary>
        protected override void OnOpen(object context)
        {
            base.OnOpen(context);
            m_RoleData = context as RoleData;
            if(m_RoleData ==null)
            {
                GameEntry.Logger.Error("UIRoleUnlockWindow 参数传入错误");
                return;
            }
            Sprite sprite = m_CarAtlas.GetSprite(m_RoleData.GetHeadImage());
            Utility.UGUIAPI.SetImage(m_RoleImage, sprite, true);
            Utility.UGUIAPI.SetLanguage(m_NameText,m_RoleData.GetRoleName());
            Utility.UGUIAPI.SetLanguage(m_NameSText,m_RoleData.GetRoleName2());

            List<ItemInfo> list = m_RoleData.GetUnlockItems();
            // Only the first unlock item is used: its id is cast straight to EMoneyType, its count
            // becomes the cost, and the loop breaks at once. For example, items (2, 20) then (1,
            // 500) give a type cast from 2 and a cost of 20, and the second item is ignored.
            foreach (ItemInfo item in list)
            {
                MoneyType = (EMoneyType)item.ItemId;
                NeedCount = item.ItemCount;
                break;
            }
            string path = Utility.Common.GetBuyMoneyIcon(MoneyType);
            sprite = m_MainAtlas.GetSprite(path);
            Utility.UGUIAPI.SetImage(m_CoinImage,sprite, true);
            Utility.UGUIAPI.SetText(m_CoinText, Utility.Common.FormatNumber(NeedCount));
            // Only Coin and Diamond set IsHaveMoney, and any other type leaves its earlier value.
            // An equal balance counts as enough, so a balance of 20 against a cost of 20 gives the
            // normal look.
            switch(MoneyType)
            {
                case EMoneyType.Coin:
                    IsHaveMoney = (m_AccountModel.GetCurrentCoin() >= NeedCount);
                    break;
                case EMoneyType.Diamond:
                    IsHaveMoney = (m_AccountModel.GetCurrentDiamond() >= NeedCount);
                    break;
            }
            if(!IsHaveMoney)
            {
                m_CoinBtn.colors = disabledBlock;
                m_CoinImage.color = disabledBlock.normalColor;
            }
            else
            {
                m_CoinBtn.colors = normalBlock;
                m_CoinImage.color = Color.white;
            }
        }

        /// <summary>
        /// The subscription and the timer are both undone in OnDisable, so neither the event
        /// handler nor the timer runs while the window is disabled.
        /// </summary>
        public override void OnEnable()
        {
            base.OnEnable();
            GameEntry.Event.Subscribe(UIEvent.RoleUnlockSuccess, OnRoleUnlockSuccess);
            //每秒计时检测当前钱够不够
            updateTimer = GameEntry.Timer.AddTimer(this, 1000, 0, UpdateSecond);

        }

        public override void OnDisable()
        {
            base.OnDisable();
            GameEntry.Event.Unsubscribe(UIEvent.RoleUnlockSuccess,OnRoleUnlockSuccess);
            GameEntry.Timer.Remove(updateTimer);
        }

        /// <summary>
        /// Does nothing once IsHaveMoney is true. Otherwise it compares the balance of MoneyType
        /// with NeedCount, and when the balance reaches the cost it removes its own timer and
        /// restores the normal look. IsHaveMoney itself stays false, so the click handler still
        /// re-checks the balance.
        /// </summary>
        private void UpdateSecond()
        {
            if(IsHaveMoney)
            {
                return;
            }
            else
            {
                switch (MoneyType)
                {
                    case EMoneyType.Coin:
                        if (m_AccountModel.GetCurrentCoin() < NeedCount)
                        {
                            return;
                        }
                        else
                        {
                            GameEntry.Timer.Remove(updateTimer);
                            m_CoinBtn.colors = normalBlock;
                            m_CoinImage.color = Color.white;
                        }
                        break;
                    case EMoneyType.Diamond:
                        if (m_AccountModel.GetCurrentDiamond() < NeedCount)
                        {
                            return;
                        }
                        else
                        {
                            GameEntry.Timer.Remove(updateTimer);
                            m_CoinBtn.colors = normalBlock;
                            m_CoinImage.color = Color.white;
                        }
                        break;
                }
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
        /// Re-checks the balance at click time. When short, it shows an OK/cancel warning whose OK
        /// opens the shop with type Resources for coins or ADForDiamond for diamonds. When enough,
        /// it fires BuyRoleByCoin or BuyRoleByDiamond with the role id. Any other MoneyType does
        /// nothing.
        /// </summary>
        private void OnClickCoinBtn()
        {
            if(m_RoleData ==null)
            {
                GameEntry.Logger.Error("数据错误 角色信息不存在");
                return;
            }
            switch(MoneyType)
            {
                case EMoneyType.Coin:
                    if (m_AccountModel.GetCurrentCoin() < NeedCount)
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
                    break;
                case EMoneyType.Diamond:
                    if (m_AccountModel.GetCurrentDiamond() < NeedCount)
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
                    break;
            }

        }
        /// <summary>
        /// Closes on any unlock-success event, whichever role it concerns.
        /// </summary>
        private void OnRoleUnlockSuccess(object sender, GameEventArgs eventArgs)
        {
            GameEntry.UI.CloseWindowInstance(this);
        }
        /// <summary>
        /// Index order must match the bridge's arrays; this window binds one pay button at
        /// Buttons[2] and one money icon at Images[1].
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();

            this.m_CoinText = baseBridge.Texts[0];

            this.m_TitleText = baseBridge.Texts[1];

            this.m_NameText = baseBridge.Texts[2];

            this.m_DescText = baseBridge.Texts[3];

            this.m_NameSText = baseBridge.Texts[4];

            this.m_RoleImage = baseBridge.Images[0];

            this.m_CoinImage = baseBridge.Images[1];

            this.m_BackBtn = baseBridge.Buttons[0];

            this.m_CloseBtn = baseBridge.Buttons[1];

            this.m_CoinBtn = baseBridge.Buttons[2];

            this.m_MainAtlas = baseBridge.SpriteAtlas[0];

            this.m_CarAtlas = baseBridge.SpriteAtlas[1];
        }

        /// <summary>
        /// Releases the widget references; the cached cost fields and color blocks are kept.
        /// </summary>
        protected override void DestroyWidget()
        {
            base.DestroyWidget();

            this.m_CoinText = null;

            this.m_TitleText = null;

            this.m_NameText = null;

            this.m_DescText = null;

            this.m_NameSText = null;

            this.m_RoleImage = null;

            this.m_CoinImage = null;

            this.m_BackBtn = null;

            this.m_CloseBtn = null;

            this.m_CoinBtn = null;

            this.m_MainAtlas = null;

            this.m_CarAtlas = null;
        }

        /// <summary>
        /// Routes a click to at most one handler; an object matching none of the three buttons is
        /// ignored.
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
            if (button == this.m_CoinBtn.gameObject)
            {
                OnClickCoinBtn();
                return;
            }
        }
    }
}
