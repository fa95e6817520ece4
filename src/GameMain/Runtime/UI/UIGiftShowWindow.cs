/*
 * Shows the first limited-time gift offered by GiftModel with its reward, countdown and price, and
 * closes when the gift expires or is bought. OnOpen fills every widget once: the reward widgets
 * are chosen by reward item id, and the price comes from the platform store's price list or from
 * local formatting. OnEnable starts a timer that refreshes the countdown through RefreshTime and
 * subscribes to RechargeSuccess; OnDisable removes both. giftData, set in OnOpen, is shared by the
 * timer, the buy button and the recharge handler.
 */
using Framework.Runtime;
using Framework.Runtime.UI;
using GardeTix;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace GameMain.Runtime.UI
{
    public class UIGiftShowWindow : UIWindow, IPointClick
    {
        GiftData giftData;
        /// <summary>
        /// int.MinValue marks that no timer id has been stored. OnDisable only removes a timer when
        /// the id is above it.
        /// </summary>
        int m_TimerId = int.MinValue;

        #region 声明周期回调
        protected override void OnOpen(object context)
        {
            base.OnOpen(context);

            var list = GameEntry.Model.GetModel<GiftModel>().GetLimitTimeGift();
            // With no limited-time gift, the window closes itself at once and fires
            // RefreshLimitGift, leaving giftData as it was.
            if (list.Count < 1)
            {
                // 关闭界面
                GameEntry.UI.CloseWindowInstance(this);
                // 通知刷新
                GameEntry.Event.Fire(this, UIEvent.RefreshLimitGift);
                return;
            }

            giftData = list[0];
            string strTime = giftData.GetTimeLimitStr();
            // The ratio text uses the language entry at gift Id plus 20000; for example, gift 5
            // reads entry 20005.
            Utility.UGUIAPI.SetLanguage(m_RatioText, giftData.Id + 20000);
            Utility.UGUIAPI.SetLanguage(m_TimeText, 10041, strTime);

            // coin time
            Utility.UnityAPI.SetActive(m_CoinImage, false);
            // All four reward images start hidden, so only the branch below turns on its matching
            // pair.
            Utility.UnityAPI.SetActive(m_TimeImage, false);
            Utility.UnityAPI.SetActive(m_CoinIconImage, false);
            Utility.UnityAPI.SetActive(m_TimeIconImage, false);

            // gift 显示
            var itemInfo = giftData.GetRewards();
            // Item id 1 shows the coin pair with the count and clears the description. Id 101
            // shows the time pair and describes the count multiplied by the current
            // CoinProduceSpeed; for example, speed 50 and count 60 gives 3000. Other ids leave all
            // four images hidden and both texts unchanged.
            switch (itemInfo.ItemId)
            {
                case 1:
                    Utility.UnityAPI.SetActive(m_CoinImage, true);
                    Utility.UnityAPI.SetActive(m_CoinIconImage, true);
                    Utility.UGUIAPI.SetText(m_CoinText, $"x{Utility.Common.FormatNumber(itemInfo.ItemCount)}");
                    Utility.UGUIAPI.SetText(m_DescText, string.Empty);
                    break;
                case 101:
                    Utility.UnityAPI.SetActive(m_TimeImage, true);
                    Utility.UnityAPI.SetActive(m_TimeIconImage, true);
                    Utility.UGUIAPI.SetText(m_CoinText, $"x{Utility.Common.FormatNumber(itemInfo.ItemCount)}");
                    double count = (double)GameEntry.Model.GetModel<GameModel>().CoinProduceSpeed * itemInfo.ItemCount;
                    Utility.UGUIAPI.SetLanguage(m_DescText, 10043, Utility.Common.FormatNumber(count));
                    break;
            }

            // Money
            string money = null;
            bool moneyIcon = false;
            // Money type 1 is priced in currency. Type 2 loads an item icon and uses a
            // language-table string, and any other type uses the string alone.
            if (giftData.GetMoneyType() == 1)
            {
                // The fallback price is the current culture's currency symbol followed by the
                // amount with two decimals. For example, a culture using $ with amount 4.99 gives
                // $4.99.
                string symbol = CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
                var str = giftData.GetMoneyCount().ToString("F2");
                money = symbol + str;
                // On the Google and Apple store channels, a price listed in the SDK's skuLists
                // under the gift Id as a string replaces the fallback. Other channels, a null list
                // or a missing key keep the fallback.
                switch (PlatformManager.GetInstance().GetCurrentChannl())
                {
                    case EPlatformChannel.GOOGLE:
                        {
                            GoogleSDK sdk = (GoogleSDK)PlatformManager.GetInstance().GetSDK();
                            if (null != sdk.skuLists)
                            {
                                if (sdk.skuLists.ContainsKey(giftData.Id.ToString()))
                                {
                                    string price = sdk.skuLists[giftData.Id.ToString()];
                                    money = price;
                                }
                            }
                        }
                        break;
                    case EPlatformChannel.APPLESTORE:
                        {
                            AppleStoreSDK sdk = (AppleStoreSDK)PlatformManager.GetInstance().GetSDK();
                            if (null != sdk.skuLists)
                            {
                                if (sdk.skuLists.ContainsKey(giftData.Id.ToString()))
                                {
                                    string price = sdk.skuLists[giftData.Id.ToString()];
                                    money = price;
                                }
                            }
                        }
                        break;
                }
                m_MoneyText.color = Color.black;
            }
            else
            {
                if (giftData.GetMoneyType() == 2)
                {
                    var moneyItem = GameEntry.Table.Item[giftData.GetMoneyType()];
                    Utility.UGUIAPI.LoadImageInAtlas(m_MoneyImage, moneyItem.Icon);
                    moneyIcon = true;
                }

                money = GameEntry.Table.Language.GetString(ELanguage.Common, giftData.GetMoneyCount());
                m_MoneyText.color = Color.black;
            }
            // The money icon is shown only when type 2 loaded a sprite.
            Utility.UnityAPI.SetActive(m_MoneyImage, moneyIcon);
            Utility.UGUIAPI.SetText(m_MoneyText, money);
        }

        public override void OnEnable()
        {
            base.OnEnable();

            // The returned id is kept so OnDisable can remove this timer.
            m_TimerId = GameEntry.Timer.AddTimer(this, 1000u, 0, RefreshTime);
            GameEntry.Event.Subscribe(EventID.RechargeSuccess, OnRecharfeSuccess);
        }

        public override void OnDisable()
        {
            base.OnDisable();

            GameEntry.Event.Unsubscribe(EventID.RechargeSuccess, OnRecharfeSuccess);
            if (m_TimerId > int.MinValue)
            {
                GameEntry.Timer.Remove(m_TimerId);
            }
        }

        #endregion

        #region 逻辑方法
        /// <summary>
        /// 刷新时间
        /// </summary>
        void RefreshTime()
        {
            // Each tick redraws the countdown and closes the window once the gift's status becomes
            // OutTime.
            string strTime = giftData.GetTimeLimitStr();
            Utility.UGUIAPI.SetLanguage(m_TimeText, 10041, strTime);

            if (giftData.GiftStatus == EGiftStatus.OutTime)
            {
                // 关闭界面
                GameEntry.UI.CloseWindowInstance(this);
            }
        }

        #endregion

        #region 点击事件逻辑方法
        void OnClickBackBtn()
        {
            GameEntry.UI.CloseWindowInstance(this);
        }
        void OnClickCloseBtn()
        {
            GameEntry.UI.CloseWindowInstance(this);
        }
        void OnClickBuyBtn()
        {
            // Buying only fires ClickBuyInShop with the gift Id. The window changes nothing until
            // RechargeSuccess arrives.
            GameEntry.Event.Fire(this, UIEvent.ClickBuyInShop, giftData.Id);
        }
        #endregion

        void OnRecharfeSuccess(object sender, GameEventArgs eventArgs)
        {
            // Payloads of any other type are ignored. Only a recharge whose shop table Id equals
            // the shown gift's Id counts.
            var arg = eventArgs as EventData<object, Modules.Control.SDK.SDKControl.RechargeParam>;
            if (arg == null)
            {
                return;
            }

            if (arg.DataK.shopTable.Id == giftData.Id)
            {
                // The gift is finished before the refresh events fire, so listeners see it as
                // bought. Closing is skipped when the window is not showing.
                giftData.Finish();
                if (GameEntry.UI.IsUIShow(UIInfo.UIGiftShowWindow))
                {
                    GameEntry.UI.CloseWindowInstance(this);
                }
                GameEntry.Event.Fire(this, UIEvent.RefreshLimitGift);
                GameEntry.Event.Fire(this, UIEvent.RefreshBuyLimitGiftTime);
            }
        }

        #region 生成代码

        protected Text m_MoneyText { get; private set; }
        protected Text m_RatioText { get; private set; }
        protected Text m_TimeText { get; private set; }
        protected Text m_CoinText { get; private set; }
        protected Text m_DescText { get; private set; }
        protected Image m_CoinImage { get; private set; }
        protected Image m_TimeImage { get; private set; }
        protected Image m_MoneyImage { get; private set; }
        protected Image m_CoinIconImage { get; private set; }
        protected Image m_TimeIconImage { get; private set; }
        protected Button m_BackBtn { get; private set; }
        protected Button m_CloseBtn { get; private set; }
        protected Button m_BuyBtn { get; private set; }
        protected GameObject m_BottomObj { get; private set; }
        protected SpriteAtlas m_MainAtlas { get; private set; }
        protected SpriteAtlas m_CommonAtlas { get; private set; }

        /// <summary>
        /// Bridge indices decide which widget each property holds and must follow the prefab's
        /// bridge order.
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();
            m_MoneyText = baseBridge.Texts[0];
            m_RatioText = baseBridge.Texts[1];
            m_TimeText = baseBridge.Texts[2];
            m_CoinText = baseBridge.Texts[3];
            m_DescText = baseBridge.Texts[4];
            m_CoinImage = baseBridge.Images[0];
            m_TimeImage = baseBridge.Images[1];
            m_MoneyImage = baseBridge.Images[2];
            m_CoinIconImage = baseBridge.Images[3];
            m_TimeIconImage = baseBridge.Images[4];
            m_BackBtn = baseBridge.Buttons[0];
            m_CloseBtn = baseBridge.Buttons[1];
            m_BuyBtn = baseBridge.Buttons[2];
            m_BottomObj = baseBridge.ChildObjects[0];
            m_MainAtlas = baseBridge.SpriteAtlas[0];
            m_CommonAtlas = baseBridge.SpriteAtlas[1];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_MoneyText = null;
            m_RatioText = null;
            m_TimeText = null;
            m_CoinText = null;
            m_DescText = null;
            m_CoinImage = null;
            m_TimeImage = null;
            m_MoneyImage = null;
            m_CoinIconImage = null;
            m_TimeIconImage = null;
            m_BackBtn = null;
            m_CloseBtn = null;
            m_BuyBtn = null;
            m_BottomObj = null;
            m_MainAtlas = null;
            m_CommonAtlas = null;
        }

        /// <summary>
        /// Routes the clicked object to the first matching button handler. Back and Close both
        /// close the window.
        /// </summary>
        public void OnClick(GameObject button)
        {
            if (button == m_BackBtn.gameObject)
            {
                OnClickBackBtn();
                return;
            }

            if (button == m_CloseBtn.gameObject)
            {
                OnClickCloseBtn();
                return;
            }

            if (button == m_BuyBtn.gameObject)
            {
                OnClickBuyBtn();
                return;
            }
        }

        #endregion
    }
}
