/*
 * Shows one shop entry that holds exactly one item. It draws the item's icon from the row's Image,
 * the formatted count, and a price or cost text with an optional currency icon. It sets a
 * description only for two specific table ids. After drawing, the buy button is enabled or masked
 * according to ShopModel's remaining buy times. Clicks fire ClickBuyInShop with the table id
 * unless the entry was shown with canClick false.
 */
using System;
using System.Collections.Generic;
using Framework.Runtime;
using Framework.Runtime.UI;
using GameMain.Runtime;
using GameMain.Runtime.Modules.Custom;
using GameMain.Runtime.Table;
using GameMain.Runtime.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GameMain.Runtime.UI
{
    public class UIShopItemBehaviour_2 : UIBehaviour, UIShopWindow.ICustomShow, IPointClick
    {
        private Tab_Shop shopTable;
        private ShopModel shopMode;
        /// <summary>
        /// When false, clicks on the buy button are swallowed and no purchase event is fired.
        /// </summary>
        private bool canClick;

        protected Text m_NumText
        { get; private set; }
        protected Text m_EcoText
        { get; private set; }
        protected Text m_DesText
        { get; private set; }
        protected Image m_IconImage
        { get; private set; }
        protected Image m_EcoImage
        { get; private set; }
        protected Image m_MaskImage
        { get; private set; }
        protected Button m_BtnBtn
        { get; private set; }

        protected override void OnInit()
        {
            base.OnInit();
            shopMode = GameEntry.Model.GetModel<ShopModel>();
        }

        public void Show(Tab_Shop table, List<ItemInfo> list, bool canClick = true)
        {
            shopTable = table;
            this.canClick = canClick;
            // The layout holds exactly one item, so any other count returns before drawing,
            // leaving earlier content and the buy state as they were.
            if (list.Count != 1)
            {
                return;
            }
            var total = list[0];
            Utility.UGUIAPI.LoadImageInAtlas(m_IconImage, table.Image);
            // The count is converted to double for FormatNumber and then shown through the Common
            // language table.
            string num = Utility.Common.FormatNumber((double)total.ItemCount);
            Utility.UGUIAPI.SetLanguage(m_NumText, ELanguage.Common, num);
            string str = null;
            bool havIcon = false;
            // Currency 1 builds a price from the culture's currency symbol and Count to two
            // decimals; for example, 5 gives 5.00.
            if (table.Currency == 1)
            {
                string split = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
                string price = table.Count.ToString("F2");
                str = split + price;
                // On the Google or Apple store channel, the SKU price string stored under the
                // table id replaces the formatted price whenever one is present.
                if (GameMain.Runtime.PlatformManager.GetInstance().GetCurrentChannl() == GardeTix.EPlatformChannel.GOOGLE)
                {
                    var google = (GardeTix.GoogleSDK)GameMain.Runtime.PlatformManager.GetInstance().GetSDK();
                    if (google.skuLists != null)
                    {
                        if (google.skuLists.ContainsKey(table.Id.ToString()))
                        {
                            string skubeanPrice = google.skuLists[table.Id.ToString()];
                            str = skubeanPrice;
                        }
                    }
                }
                else if (GameMain.Runtime.PlatformManager.GetInstance().GetCurrentChannl() == GardeTix.EPlatformChannel.APPLESTORE)
                {
                    var applestore = (GardeTix.AppleStoreSDK)GameMain.Runtime.PlatformManager.GetInstance().GetSDK();
                    if (applestore.skuLists != null)
                    {
                        if (applestore.skuLists.ContainsKey(table.Id.ToString()))
                        {
                            string skubeanPrice = applestore.skuLists[table.Id.ToString()];
                            str = skubeanPrice;
                        }
                    }
                }
            }
            else
            {
                // Only currency 2 loads an icon, taken from the Item table row keyed by the
                // currency value itself.
                if (table.Currency == 2)
                {
                    Tab_Item currencyTable = GameEntry.Table.Item[table.Currency];
                    Utility.UGUIAPI.LoadImageInAtlas(m_EcoImage, currencyTable.Icon, false);
                    havIcon = true;
                }
                str = GameEntry.Table.Language.GetString(ELanguage.Common, table.Count);
            }
            // The currency image is visible only when the branch above loaded an icon.
            Utility.UnityAPI.SetActive(m_EcoImage, havIcon);
            Utility.UGUIAPI.SetText(m_EcoText, str);
            // Only these two ids get a description; for any other id, the description text is left
            // unchanged.
            if (table.Id == 10013)
            {
                Utility.UGUIAPI.SetLanguage(m_DesText, 402006);
            }
            else if (table.Id == 10018)
            {
                Utility.UGUIAPI.SetLanguage(m_DesText, 402007);
            }

            // Sets the initial button state, which later RefreshShop events update while the entry
            // is enabled.
            OnRefresh(null, null);
        }

        private void OnClickBtnBtn()
        {
            if (!canClick)
            {
                return;
            }
            GameEntry.Event.Fire(this, UIEvent.ClickBuyInShop, shopTable.Id);
        }

        private void OnRefresh(object sender, GameEventArgs e)
        {
            // The button is disabled and the mask shown together, so a sold-out entry cannot be
            // pressed.
            Boolean canBuy = shopMode.HasBuyTimes(shopTable.Id);
            m_BtnBtn.interactable = canBuy;
            Utility.UnityAPI.SetActive(m_MaskImage, !canBuy);
        }

        public override void OnEnable()
        {
            base.OnEnable();
            // Paired with the unsubscribe in OnDisable, so only enabled entries react to shop
            // refreshes.
            GameEntry.Event.Subscribe(UIEvent.RefreshShop, OnRefresh);
        }

        public override void OnDisable()
        {
            base.OnDisable();
            GameEntry.Event.Unsubscribe(UIEvent.RefreshShop, OnRefresh);
        }

        protected override void InitWidget()
        {
            base.InitWidget();
            m_NumText = baseBridge.Texts[0];
            m_EcoText = baseBridge.Texts[1];
            m_DesText = baseBridge.Texts[2];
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
            m_DesText = null;
            m_IconImage = null;
            m_EcoImage = null;
            m_MaskImage = null;
            m_BtnBtn = null;
        }

        public void OnClick(GameObject button)
        {
            // Only the buy button's GameObject is handled; other clicks are ignored.
            if (button == m_BtnBtn.gameObject)
            {
                OnClickBtnBtn();
                return;
            }
        }
    }
}
