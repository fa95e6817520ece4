/*
 * Shows one shop entry that holds exactly one item: its icon and count, its price or cost text,
 * and a buy button. The button is disabled and masked when ShopModel reports no buy times left for
 * the entry. The count doubles while DoubleFromADModel has remaining uses for the entry's id; in
 * that case the original count appears as a second text and the number changes color. Show stores
 * the table row and item, draws the entry, then refreshes the button state. The RefreshDoubleAD
 * subscription lasts from OnInit to OnDestroy, while RefreshShop is handled only while enabled.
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
    public class UIShopItemBehaviour_0 : UIBehaviour, UIShopWindow.ICustomShow, IPointClick
    {
        private Tab_Shop shopTable;
        private ShopModel shopMode;
        private ItemInfo itemInfo;
        private DoubleFromADModel doubleFromADModel;
        /// <summary>
        /// When false, clicks on the buy button are swallowed and no purchase event is fired.
        /// </summary>
        private bool canClick;
        /// <summary>
        /// Set once OnRefreshDouble has drawn with data, so OnEnable knows there is something to
        /// redraw.
        /// </summary>
        private bool showed = false;

        protected Text m_NumText
        { get; private set; }
        protected Text m_EcoText
        { get; private set; }
        protected Text m_OldText
        { get; private set; }
        protected Image m_IconImage
        { get; private set; }
        protected Image m_EcoImage
        { get; private set; }
        protected Image m_MaskImage
        { get; private set; }
        protected Image m_VideoImage { get; private set; }
        protected Button m_BtnBtn
        { get; private set; }

        protected override void OnInit()
        {
            base.OnInit();
            shopMode = GameEntry.Model.GetModel<ShopModel>();
            doubleFromADModel = GameEntry.Model.GetModel<DoubleFromADModel>();
            // Subscribed for the whole lifetime rather than in OnEnable, so the handler still runs
            // while the object is disabled.
            GameEntry.Event.Subscribe(UIEvent.RefreshDoubleAD, OnRefreshDouble);
        }

        protected override void OnDestroy()
        {
            GameEntry.Event.Unsubscribe(UIEvent.RefreshDoubleAD, OnRefreshDouble);
            base.OnDestroy();
        }

        /// <summary>
        /// Needs shopTable and itemInfo from Show; until both are set the event handler does
        /// nothing.
        /// </summary>
        private void OnRefreshDouble(object sender, GameEventArgs e)
        {
            if (shopTable == null || itemInfo == null)
            {
                return;
            }
            // The multiplier is 2 only when an entry exists for this id and countRemain is above
            // 0; for example, ItemCount 100 then shows 200 with 100 as the old value.
            var factor = 1;
            var find = doubleFromADModel.Get(shopTable.Id);
            if (find != null && find.countRemain > 0)
            {
                factor = 2;
            }
            // The old-count text is visible only while the count is doubled.
            Utility.UnityAPI.SetActive(m_OldText, factor > 1);
            var total = itemInfo;
            Utility.UGUIAPI.LoadImageInAtlas(m_IconImage, shopTable.Image);
            string num = Utility.Common.FormatNumber((double)total.ItemCount * factor);
            Utility.UGUIAPI.SetLanguage(m_NumText, ELanguage.Common, num);
            string old = Utility.Common.FormatNumber((double)total.ItemCount);
            Utility.UGUIAPI.SetLanguage(m_OldText, ELanguage.Common, old);
            // One of two fixed colors is chosen for the count text, depending on whether the count
            // is doubled.
            if (ColorUtility.TryParseHtmlString(factor > 1 ? "#FFB400" : "#00D8FF", out var color))
            {
                Utility.UGUIAPI.SetColor(m_NumText, color);
            }
            showed = true;
        }

        public void Show(Tab_Shop table, List<ItemInfo> list, bool canClick = true)
        {
            shopTable = table;
            this.canClick = canClick;
            // Any other item count leaves the widgets untouched, but shopTable and canClick are
            // already stored, so clicks still use the new id.
            if (list.Count != 1)
            {
                return;
            }
            itemInfo = list[0];
            // Passing nulls is safe because the handler ignores both arguments.
            OnRefreshDouble(null, null);
            // Currency 3 takes the else branch, which shows the video image and a fixed language
            // text instead of a price.
            if (shopTable.Currency != 3)
            {
                string str = null;
                bool havIcon = false;
                if (table.Currency == 1)
                {
                    // For example, a Count of 5 formats as 5.00 with F2, which gets the current
                    // culture's currency symbol in front.
                    string split = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
                    string price = table.Count.ToString("F2");
                    str = split + price;
                    // On the Google or Apple store channel, the SKU price string stored under the
                    // table id replaces the locally formatted price whenever one is present.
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
                    if (table.Currency == 2)
                    {
                        // The Item table row is looked up by the currency value itself, and its
                        // icon is loaded into the currency image.
                        Tab_Item currencyTable = GameEntry.Table.Item[table.Currency];
                        Utility.UGUIAPI.LoadImageInAtlas(m_EcoImage, currencyTable.Icon, false);
                        havIcon = true;
                    }
                    str = GameEntry.Table.Language.GetString(ELanguage.Common, table.Count);
                }
                // The color is reset to white before visibility is set, so the image shows its
                // sprite unchanged when it is active.
                Utility.UGUIAPI.SetColor(m_EcoImage, Color.white);
                Utility.UnityAPI.SetActive(m_EcoImage, havIcon);
                Utility.UGUIAPI.SetText(m_EcoText, str);
                Utility.UnityAPI.SetActive(m_VideoImage, false);
            }
            else
            {
                Utility.UnityAPI.SetActive(m_VideoImage, true);
                Utility.UnityAPI.SetActive(m_EcoImage, false);
                Utility.UGUIAPI.SetLanguage(m_EcoText, 402005);
            }
            // The buy state is refreshed once here, because RefreshShop events only update entries
            // that are already shown.
            OnRefresh(null, null);
        }

        private void OnClickBtnBtn()
        {
            if (!canClick)
            {
                return;
            }
            // The event carries the shop table id, so whatever receives it must identify the entry
            // by that id.
            GameEntry.Event.Fire(this, UIEvent.ClickBuyInShop, shopTable.Id);
        }

        private void OnRefresh(object sender, GameEventArgs e)
        {
            // The button is disabled and the mask shown together, so a sold-out entry looks
            // covered and cannot be pressed.
            Boolean canBuy = shopMode.HasBuyTimes(shopTable.Id);
            m_BtnBtn.interactable = canBuy;
            Utility.UnityAPI.SetActive(m_MaskImage, !canBuy);
        }

        public override void OnEnable()
        {
            base.OnEnable();
            GameEntry.Event.Subscribe(UIEvent.RefreshShop, OnRefresh);
            // Redraws the doubled count on re-enable, but only when Show has already supplied
            // data.
            if (showed)
            {
                OnRefreshDouble(null, null);
            }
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
            m_OldText = baseBridge.Texts[2];
            m_IconImage = baseBridge.Images[0];
            m_EcoImage = baseBridge.Images[1];
            m_MaskImage = baseBridge.Images[2];
            m_VideoImage = baseBridge.Images[3];
            m_BtnBtn = baseBridge.Buttons[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_NumText = null;
            m_EcoText = null;
            m_OldText = null;
            m_IconImage = null;
            m_EcoImage = null;
            m_MaskImage = null;
            m_VideoImage = null;
            m_BtnBtn = null;
        }

        public void OnClick(GameObject button)
        {
            // Only the buy button is handled; clicks on any other object do nothing.
            if (button == m_BtnBtn.gameObject)
            {
                OnClickBtnBtn();
                return;
            }
        }
    }
}
