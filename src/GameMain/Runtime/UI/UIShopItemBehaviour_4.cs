/*
 * Shows one shop entry: its icon, the reward it gives, its price and a buy button. Show stores the
 * shop row and reward list, fills the reward texts, works out the price text and icon from the
 * row's currency, then calls OnRefresh to set the button state. While enabled, the entry listens
 * for the recharge-success event and re-checks through the shop model whether the item can still
 * be bought. Clicking the button only fires the buy event with the shop id.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;
using System.Globalization;

namespace GameMain.Runtime.UI
{
    public class UIShopItemBehaviour_4 : Framework.Runtime.UI.UIBehaviour, UIShopWindow.ICustomShow, IPointClick
    {
        private Table.Tab_Shop shopTable;
        private List<Modules.Custom.ItemInfo> itemList;
        private ShopModel shopMode;
        /// <summary>
        /// When false, clicks on the buy button are ignored; the button still reflects the
        /// remaining buy times.
        /// </summary>
        private bool canClick;

        protected override void OnInit()
        {
            base.OnInit();

            shopMode = GameEntry.Model.GetModel<ShopModel>();
        }

        // Show方法实现
        public void Show(Table.Tab_Shop table, List<Modules.Custom.ItemInfo> list, bool canClick = true)
        {
            shopTable = table;
            itemList = list;
            this.canClick = canClick;

            // 这个商品的ICON图片
            Utility.UGUIAPI.LoadImageInAtlas(m_IconImage, table.Image);

            // 刷新奖励图
            RefreshReward();
            //价格处理
            string ecoText = null;
            bool IsGold = false;
            //如果钱类型是真实货币spent type=1
            if (table.Currency == 1)
            {
                // Currency 1 is priced as the current culture's currency symbol plus Count with
                // two decimals; a Count of 4.5 gives the symbol followed by "4.50".
                string currencySymbol = CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
                string count = table.Count.ToString("F2");
                ecoText = currencySymbol + count;

                 // On the Google and Apple store channels, a price string the SDK holds under the
                 // shop id as text replaces the local one; if the list is null or lacks that key,
                 // the local text stays.
                 if(PlatformManager.GetInstance().GetCurrentChannl() == GardeTix.EPlatformChannel.GOOGLE)
                {
                    GardeTix.GoogleSDK gSdk = (GardeTix.GoogleSDK)PlatformManager.GetInstance().GetSDK();
                    if (gSdk.skuLists!=null)
                    {
                        if (gSdk.skuLists.ContainsKey(table.Id.ToString()))
                        {
                            var getcount = gSdk.skuLists[table.Id.ToString()];
                            ecoText = getcount;
                        }
                    }
                }else if(PlatformManager.GetInstance().GetCurrentChannl() == GardeTix.EPlatformChannel.APPLESTORE)
                {
                    GardeTix.AppleStoreSDK gSdk = (GardeTix.AppleStoreSDK)PlatformManager.GetInstance().GetSDK();
                    if (gSdk.skuLists != null)
                    {
                        if (gSdk.skuLists.ContainsKey(table.Id.ToString()))
                        {
                            var getcount = gSdk.skuLists[table.Id.ToString()];
                            ecoText = getcount;
                        }
                    }
                }
            }
            else
            {
                //如果不是真实货币 
                if (table.Currency == 2)
                {
                    // The item row looked up is the one whose id equals the currency value, 2, and
                    // its icon is shown next to the price.
                    Table.Tab_Item tabItem = GameEntry.Table.Item[table.Currency];
                    Utility.UGUIAPI.LoadImageInAtlas(m_EcoImage, tabItem.Icon, false);
                    m_BtnBtn.image.color = Color.white;
                    IsGold = true;
                }
                // Every currency other than 1, including 2, takes its price text from the common
                // language entry filled with Count; only currency 2 shows the icon.
                ecoText = GameEntry.Table.Language.GetString(ELanguage.Common, table.Count);
            }
            // 价格文字和图片
            Utility.UnityAPI.SetActive(m_EcoImage, IsGold);//如果钱是动态的是true 不是就隐藏ICON
            Utility.UGUIAPI.SetText(m_EcoText, ecoText);
            // Called with null arguments to set the button and mask once from the current buy
            // times, without waiting for an event.
            OnRefresh(null, null);
        }

        // 购买按钮事件
        void OnClickBtnBtn()
        {
            if (!canClick)
            {
                return;
            }
            GameEntry.Event.Fire(this, UIEvent.ClickBuyInShop, shopTable.Id);
        }

        // 购买商品,刷新界面
        void OnRefresh(object sender, Framework.Runtime.GameEventArgs e)
        {
            bool hasTimes = shopMode.HasBuyTimes(shopTable.Id);

            // With no buy times left, the button is disabled and the mask image covers the entry.
            m_BtnBtn.interactable = hasTimes;
            Utility.UnityAPI.SetActive(m_MaskImage, !hasTimes);
        }

        public override void OnEnable()
        {
            base.OnEnable();

            GameEntry.Event.Subscribe(EventID.RechargeSuccess, OnRefresh);
            // Re-fills the reward text on each enable; before Show has run, RefreshReward returns
            // at its null check.
            RefreshReward();
        }

        public override void OnDisable()
        {
            base.OnDisable();

            GameEntry.Event.Unsubscribe(EventID.RechargeSuccess, OnRefresh);
        }

        void RefreshReward()
        {
            if (shopTable == null || itemList == null)
            {
                return;
            }
            double num = 0;
            // Only the first reward in the list is read, so the list must hold at least one item.
            if (itemList[0].ItemId == 1)
            {
                num = itemList[0].ItemCount;
                Utility.UGUIAPI.SetLanguage(m_DescText, 10052);
                Utility.UGUIAPI.SetText(m_NumText, "X" + Utility.Common.FormatNumber(itemList[0].ItemCount));
            }
            else if (itemList[0].ItemId == 101)
            {
                Utility.UGUIAPI.SetText(m_NumText, "X" + itemList[0].ItemCount);

                // The description shows CoinProduceSpeed times the count (a speed of 50 and a
                // count of 2 give 100), with the absolute CanBuyMultiples as the second argument;
                // ids other than 1 and 101 leave both texts unchanged.
                num = GameEntry.Model.GetModel<GameModel>().CoinProduceSpeed * itemList[0].ItemCount;
                Utility.UGUIAPI.SetLanguage(m_DescText, 10044, Utility.Common.FormatNumber(num), Mathf.Abs(shopTable.CanBuyMultiples));
            }
        }

        protected Text m_NumText { get; private set; }
        protected Text m_EcoText { get; private set; }
        protected Text m_DescText { get; private set; }
        protected Text m_NameText { get; private set; }
        protected Image m_IconImage { get; private set; }
        protected Image m_EcoImage { get; private set; }
        protected Image m_MaskImage { get; private set; }
        protected Button m_BtnBtn { get; private set; }

        /// <summary>
        /// Bridge slots are read by index and must match the prefab's order.
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();
            m_NumText = baseBridge.Texts[0];
            m_EcoText = baseBridge.Texts[1];
            m_DescText = baseBridge.Texts[2];
            m_NameText = baseBridge.Texts[3];
            m_IconImage = baseBridge.Images[0];
            m_EcoImage = baseBridge.Images[1];
            m_MaskImage = baseBridge.Images[2];
            m_BtnBtn = baseBridge.Buttons[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_NumText = null;
            m_EcoText = null;
            m_DescText = null;
            m_NameText = null;
            m_IconImage = null;
            m_EcoImage = null;
            m_MaskImage = null;
            m_BtnBtn = null;
        }

        public void OnClick(GameObject button)
        {
            if (button == m_BtnBtn.gameObject)
            {
                OnClickBtnBtn();
                return;
            }
        }
    }
}
