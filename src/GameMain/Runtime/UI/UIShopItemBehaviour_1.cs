/*
 * Shows one shop entry that bundles exactly two items. Each item gets its own icon and count, and
 * the two sprite names come from the row's Image field separated by a semicolon. The price text,
 * the optional currency icon and a fixed description are set as the other entries do. The buy
 * button is then enabled or masked according to ShopModel's remaining buy times. Show requires
 * OnInit to have cached ShopModel, and a RefreshShop event re-checks the button only while the
 * entry is enabled.
 */
using System;
using System.Collections.Generic;
using Framework.Runtime;
using Framework.Runtime.UI;
using GameMain.Runtime;
using GameMain.Runtime.Modules.Custom;
using GameMain.Runtime.Table;
using UnityEngine;
using UnityEngine.UI;

namespace GameMain.Runtime.UI
{
    public class UIShopItemBehaviour_1 : UIBehaviour, UIShopWindow.ICustomShow, IPointClick
    {
        private Tab_Shop shopTable;
        private ShopModel shopMode;
        /// <summary>
        /// Gates OnClickBtnBtn, so a non-clickable entry never fires ClickBuyInShop.
        /// </summary>
        private bool canClick;

        protected Text m_NumText
        { get; private set; }
        protected Text m_Num1Text
        { get; private set; }
        protected Text m_EcoText
        { get; private set; }
        protected Text m_DescText
        { get; private set; }
        protected Image m_IconImage
        { get; private set; }
        protected Image m_Icon1Image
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
            // The layout has exactly two item slots, so any other count leaves the widgets
            // untouched and skips the buy-state refresh.
            if (list.Count != 2)
            {
                return;
            }
            // For example, an Image value of a;b gives two sprite names, a for the first icon and
            // b for the second; a value without exactly one semicolon aborts the draw.
            var descs = table.Image.Split(new char[] { ';' });
            if (descs.Length != 2)
            {
                return;
            }
            // The items pair up with the sprite names by order: list[0] with descs[0] and list[1]
            // with descs[1].
            var total = list[0];
            Utility.UGUIAPI.LoadImageInAtlas(m_IconImage, descs[0]);
            // Counts are converted to decimal here before formatting, while the single-item
            // entries convert them to double.
            string num = Utility.Common.FormatNumber((decimal)total.ItemCount);
            Utility.UGUIAPI.SetLanguage(m_NumText, ELanguage.Common, num);
            total = list[1];
            Utility.UGUIAPI.LoadImageInAtlas(m_Icon1Image, descs[1]);
            num = Utility.Common.FormatNumber((decimal)total.ItemCount);
            Utility.UGUIAPI.SetLanguage(m_Num1Text, ELanguage.Common, num);
            string str = null;
            bool havIcon = false;
            // Currency 1 builds a price from the culture's currency symbol and Count to two
            // decimals, for example 5 becomes 5.00.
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
                // Only currency 2 shows an icon, loaded from the Item table row keyed by the
                // currency value, and it also resets the button image color to white.
                if (table.Currency == 2)
                {
                    Tab_Item currencyTable = GameEntry.Table.Item[table.Currency];
                    Utility.UGUIAPI.LoadImageInAtlas(m_EcoImage, currencyTable.Icon, false);
                    m_BtnBtn.image.color = UnityEngine.Color.white;
                    havIcon = true;
                }
                // For any currency other than 1, the Count goes through the Common language table
                // to produce the cost text.
                str = GameEntry.Table.Language.GetString(ELanguage.Common, table.Count);
            }
            // The currency image is shown only when an icon was loaded above.
            Utility.UnityAPI.SetActive(m_EcoImage, havIcon);
            Utility.UGUIAPI.SetText(m_EcoText, str);
            // The description comes from a fixed language key, so every bundle entry shows the
            // same text.
            Utility.UGUIAPI.SetLanguage(m_DescText, 10040);
            // Sets the initial button state; later changes arrive through RefreshShop while the
            // entry is enabled.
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
            // The subscription is paired with OnDisable, so hidden entries skip shop refreshes
            // until they are enabled again.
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
            m_Num1Text = baseBridge.Texts[1];
            m_EcoText = baseBridge.Texts[2];
            m_DescText = baseBridge.Texts[3];
            m_IconImage = baseBridge.Images[0];
            m_Icon1Image = baseBridge.Images[1];
            m_EcoImage = baseBridge.Images[2];
            m_MaskImage = baseBridge.Images[3];
            m_BtnBtn = baseBridge.Buttons[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_NumText = null;
            m_Num1Text = null;
            m_EcoText = null;
            m_DescText = null;
            m_IconImage = null;
            m_Icon1Image = null;
            m_EcoImage = null;
            m_MaskImage = null;
            m_BtnBtn = null;
        }

        public void OnClick(GameObject button)
        {
            // Compares against the button's GameObject; clicks on any other object are ignored.
            if (button == m_BtnBtn.gameObject)
            {
                OnClickBtnBtn();
                return;
            }
        }
    }
}
