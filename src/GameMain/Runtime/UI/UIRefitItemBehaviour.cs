/*
 * Shows one refit part as a list entry: its name, output, level progress, icon and a set of
 * buttons that depends on the part's status and whether the player can pay for it. ShowUI stores
 * the RefitData, subscribes to coin, buy-count and status events, and starts an async load of the
 * role's sprite atlas. HideUI undoes each of these steps. RefreshPartLevel redraws the progress
 * bar and count, and RefreshPartStatus picks which buttons are shown. RefreshPartStatus relies on
 * IsMoneyEnough, which also turns on the currency icons and writes the cost labels. Clicks come
 * through OnClick and are passed to the part's model or to events.
 */
namespace GameMain.Runtime.UI
{
    using Framework.Runtime;
    using Framework.Runtime.UI;
    using GameMain.Runtime;
    using GameMain.Runtime.Table;
    using System.Globalization;
    using GardeTix;

    /// <summary>
    /// UIRefitItem 界面
    /// </summary>
    public class UIRefitItemBehaviour : UIBehaviour,UnityEngine.UI.IPointClick
    {
        /// <summary>
        /// Each widget below is taken by index from baseBridge in InitWidget and set back to null
        /// in DestroyWidget.
        /// </summary>
        protected UnityEngine.UI.Text m_CostText { get; private set; }
        protected UnityEngine.UI.Text m_CostDText { get; private set; }
        protected UnityEngine.UI.Text m_InstallText { get; private set; }
        protected UnityEngine.UI.Text m_UnloadText { get; private set; }
        protected UnityEngine.UI.Text m_NameText { get; private set; }
        protected UnityEngine.UI.Text m_NameSText { get; private set; }
        protected UnityEngine.UI.Text m_ProduceText { get; private set; }
        protected UnityEngine.UI.Text m_ProgressText { get; private set; }
        protected UnityEngine.UI.Image m_ItemImage { get; private set; }
        protected UnityEngine.UI.Image m_CoinImage { get; private set; }
        protected UnityEngine.UI.Image m_CoinBtnImage { get; private set; }
        protected UnityEngine.UI.Image m_DiamondImage { get; private set; }
        protected UnityEngine.UI.Image m_VideoImage { get; private set; }
        protected UnityEngine.UI.Image m_CoinDImage { get; private set; }
        protected UnityEngine.UI.Image m_DiamondDImage { get; private set; }
        protected UnityEngine.UI.Image m_VideoDImage { get; private set; }
        protected UnityEngine.UI.Button m_UpgradeBtn { get; private set; }
        protected UnityEngine.UI.Button m_NoUsedBtn { get; private set; }
        protected UnityEngine.UI.Button m_InstallBtn { get; private set; }
        protected UnityEngine.UI.Button m_UnloadBtn { get; private set; }
        protected UnityEngine.UI.Slider m_BarSlider { get; private set; }
        protected UnityEngine.GameObject m_SortObj { get; private set; }
        protected UnityEngine.GameObject m_SortDObj { get; private set; }
        /// <summary>
        /// 初始化自动绑定相关组件载体
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();

            // These indices must match the order in which the prefab's bridge lists its Texts,
            // Images, Buttons, Sliders and ChildObjects; if that order changes, the wrong widget
            // ends up in a field.
            m_CostText = baseBridge.Texts[0];
            m_CostDText = baseBridge.Texts[1];
            m_InstallText = baseBridge.Texts[2];
            m_UnloadText = baseBridge.Texts[3];
            m_NameText = baseBridge.Texts[4];
            m_NameSText = baseBridge.Texts[5];
            m_ProduceText = baseBridge.Texts[6];
            m_ProgressText = baseBridge.Texts[7];
            m_ItemImage = baseBridge.Images[0];
            m_CoinImage = baseBridge.Images[1];
            m_CoinBtnImage = baseBridge.Images[2];
            m_DiamondImage = baseBridge.Images[3];
            m_VideoImage = baseBridge.Images[4];
            m_CoinDImage = baseBridge.Images[5];
            m_DiamondDImage = baseBridge.Images[6];
            m_VideoDImage = baseBridge.Images[7];
            m_UpgradeBtn = baseBridge.Buttons[0];
            m_NoUsedBtn = baseBridge.Buttons[1];
            m_InstallBtn = baseBridge.Buttons[2];
            m_UnloadBtn = baseBridge.Buttons[3];
            m_BarSlider = baseBridge.Sliders[0];
            m_SortObj = baseBridge.ChildObjects[0];
            m_SortDObj = baseBridge.ChildObjects[1];
        }

        /// <summary>
        /// 销毁绑定相关组件
        /// </summary>
        protected override void DestroyWidget()
        {
            base.DestroyWidget();

            // Clears every reference so this behaviour holds no widgets after the window is
            // destroyed.
            m_CostText = null;
            m_CostDText = null;
            m_InstallText = null;
            m_UnloadText = null;
            m_NameText = null;
            m_NameSText = null;
            m_ProduceText = null;
            m_ProgressText = null;
            m_ItemImage = null;
            m_CoinImage = null;
            m_CoinBtnImage = null;
            m_DiamondImage = null;
            m_VideoImage = null;
            m_CoinDImage = null;
            m_DiamondDImage = null;
            m_VideoDImage = null;
            m_UpgradeBtn = null;
            m_NoUsedBtn = null;
            m_InstallBtn = null;
            m_UnloadBtn = null;
            m_BarSlider = null;
            m_SortObj = null;
            m_SortDObj = null;
        }

        /// <summary>
        /// Part currently shown; null while hidden. Event handlers and LoadAtlasFinish check it to
        /// tell whether the entry is still showing.
        /// </summary>
        private RefitData m_RefitData;
        /// <summary>
        /// 展示物品界面
        /// </summary>
        public void ShowUI(RefitData refitData)
        {
            m_RefitData = refitData;
            // On null the data field stays null and nothing is subscribed, so HideUI later skips
            // the unsubscribe calls as well.
            if (refitData == null)
            {
                GameEntry.Logger.Error("部件数据无效");
                return;
            }
            Utility.UnityAPI.SetActive(baseWindow, true);
            // These three subscriptions are undone in HideUI, and only when m_RefitData is
            // non-null, which is the same condition under which they were made here.
            GameEntry.Event.Subscribe(UIEvent.RefreshCoinProduce, OnRefreshCoin);
            GameEntry.Event.Subscribe(UIEvent.RefitBuyCount, OnBuyCountEvent);
            GameEntry.Event.Subscribe(UIEvent.RefitStatus, OnRefitStatusEvent);
            // The atlas comes from the owning role's table row. For an AtlasPath of "X" the key is
            // "Atlas/X.spriteatlas". The same string is the load key, the userData and the unload
            // key.
            Tab_Role roleTable = GameEntry.Table.Role[m_RefitData.GetRoleId()];
            if (roleTable != null)
                m_AssetPath = Utility.TextAPI.Format("Atlas/{0}.spriteatlas", roleTable.AtlasPath);
            // The path is passed as userData so that LoadAtlasFinish can tell whether this result
            // still belongs to the part on screen.
            GameEntry.Resource.LoadAsset(m_AssetPath, typeof(UnityEngine.U2D.SpriteAtlas), m_AssetPath, LoadAtlasFinish);
            Utility.UGUIAPI.SetLanguage(m_NameText, m_RefitData.GetName());
            Utility.UGUIAPI.SetLanguage(m_NameSText, m_RefitData.GetName2());
            Utility.UGUIAPI.SetLanguage(m_ProduceText, 3, Utility.Common.FormatNumber(m_RefitData.GetProduce()));
            // Every currency icon and both cost labels start hidden. IsMoneyEnough, called from
            // RefreshPartStatus below, then turns on only the ones for the part's money type.
            Utility.UnityAPI.SetActive(m_CoinDImage, false);
            Utility.UnityAPI.SetActive(m_CoinBtnImage, false);
            Utility.UnityAPI.SetActive(m_DiamondDImage, false);
            Utility.UnityAPI.SetActive(m_DiamondImage, false);
            Utility.UnityAPI.SetActive(m_VideoDImage, false);
            Utility.UnityAPI.SetActive(m_VideoImage, false);
            Utility.UnityAPI.SetActive(m_CostText, false);
            Utility.UnityAPI.SetActive(m_CostDText, false);
            // The level display does not depend on money; the status refresh is the step that sets
            // the cost labels and buttons.
            RefreshPartLevel();
            RefreshPartStatus();
        }

        /// <summary>
        /// Key of the atlas requested by ShowUI. HideUI unloads it, and LoadAtlasFinish compares it
        /// with the userData it gets back.
        /// </summary>
        private string m_AssetPath;
        /// <summary>
        /// 隐藏物品界面
        /// </summary>
        public void HideUI()
        {
            Utility.UnityAPI.SetActive(baseWindow, false);
            // Unsubscribing is guarded because ShowUI subscribes only after its null check passes.
            if (m_RefitData != null)
            {
                GameEntry.Event.Unsubscribe(UIEvent.RefreshCoinProduce, OnRefreshCoin);
                GameEntry.Event.Unsubscribe(UIEvent.RefitBuyCount, OnBuyCountEvent);
                GameEntry.Event.Unsubscribe(UIEvent.RefitStatus, OnRefitStatusEvent);
            }
            // Releases the atlas requested by ShowUI, then clears the key so that a late
            // LoadAtlasFinish for it sees a mismatch.
            if (!string.IsNullOrEmpty(m_AssetPath))
            {
                GameEntry.Resource.UnloadAsset(m_AssetPath);
            }
            m_RefitData = null;
            m_AssetPath = null;
        }

        /// <summary>
        /// Forwards a guide step to the ButtonExtend on the upgrade button, if the button is bound
        /// and has that component; otherwise does nothing.
        /// </summary>
        public void GuideCallback()
        {
            if (m_UpgradeBtn == null)
                return;
            UnityEngine.UI.ButtonExtend ex = m_UpgradeBtn.GetComponent<UnityEngine.UI.ButtonExtend>();
            if (ex != null)
                ex.GuideCallback();
        }

        /// <summary>
        /// 物品点击回调
        /// </summary>
        private void OnClickUpgradeBtn()
        {
            //购买或者升级
            GameEntry.Event.FireNow(this, EventID.BuyRefitPart, m_RefitData.Id);
        }

        /// <summary>
        /// 没钱点击回调
        /// </summary>
        private void OnClickNoUsedBtn()
        {
            // Coin raises both a not-enough event and a logic error, Diamond raises only a logic
            // error, and any other money type does nothing.
            switch ((EMoneyType)m_RefitData.GetTableData().MoneyType)
            {
                case EMoneyType.Coin:
                    GameEntry.Event.Fire(this, UIEvent.CoinNotEnoughEvent);
                    GameEntry.Event.Fire(this, UIEvent.LogicError, LogicError.CoinNotEnough);
                    break;
                case EMoneyType.Diamond:
                    GameEntry.Event.Fire(this, UIEvent.LogicError, LogicError.DiamondNotEnough);
                    break;
            }
        }
        /// <summary>
        /// 装配物品按钮点击回调
        /// </summary>
        private void OnClickInstallBtn()
        {
            GameEntry.Model.GetModel<RefitModel>().EquipRefit(m_RefitData);
        }
        /// <summary>
        /// 卸载物品按钮回调
        /// </summary>
        private void OnClickUnloadBtn()
        {
            GameEntry.Model.GetModel<RefitModel>().UnloadRefit(m_RefitData);
        }

        #region 功能方法
        /// <summary>
        /// 刷新物品等级进度
        /// </summary>
        private void RefreshPartLevel()
        {
            // Sets the slider from GetProgress and fills text id 13 with the current count and the
            // count needed. Called on show and on a RefitBuyCount event that matches this part.
            int current = m_RefitData.Current;
            int need = m_RefitData.GetNeedCount();
            Utility.UGUIAPI.SetSlider(m_BarSlider, m_RefitData.GetProgress());
            Utility.UGUIAPI.SetLanguage(m_ProgressText, 13, current, need);
        }
        /// <summary>
        /// 图集加载完成回调
        /// </summary>
        private void LoadAtlasFinish(object asset, object userData)
        {
            UnityEngine.U2D.SpriteAtlas spriteAtlas = asset as UnityEngine.U2D.SpriteAtlas;
            string tmpAssetPath = userData as string;
            // The atlas is unloaded and not used when the load failed, when a different path has
            // been requested since (the entry was reused for another role), or when the entry has
            // been hidden.
            if (spriteAtlas == null || tmpAssetPath != m_AssetPath || m_RefitData == null)
            {
                //已切换，直接卸载这个图集
                GameEntry.Resource.UnloadAsset(tmpAssetPath);
                return;
            }

            if (spriteAtlas == null)
            {
                GameEntry.Logger.Error("图集加载失败 .. " + m_AssetPath);
                return;
            }
            //获取对应物品精灵图
            UnityEngine.Sprite partSprite = spriteAtlas.GetSprite(m_RefitData.GetTableData().Icon);
            // If the icon name is missing from the atlas, the image is made fully transparent so
            // no earlier sprite stays visible.
            if (partSprite == null)
            {
                GameEntry.Logger.Error("{0} 精灵图片不存在 ", m_RefitData.GetTableData().Icon);
                Utility.UGUIAPI.SetAlpha(m_ItemImage, 0);
                return;
            }
            else
            {
                Utility.UGUIAPI.SetAlpha(m_ItemImage, 1);
                Utility.UGUIAPI.SetImage(m_ItemImage, partSprite, true);
            }
        }
        /// <summary>
        /// 刷新金币显示
        /// </summary>
        private void OnRefreshCoin(object sender, GameEventArgs eventArgs)
        {
            // Money changes matter only for a locked part that could not be paid for yet. Once
            // m_IsEnough is true, later coin events leave the buttons as they are until a status
            // refresh runs again.
            if (m_RefitData == null || m_RefitData.RefitStatus != ERefitStatus.Lock || m_IsEnough)
                return;
            RefreshPartStatus();
        }
        /// <summary>
        /// 刷新购买数量回调
        /// </summary>
        private void OnBuyCountEvent(object sender, GameEventArgs eventArgs)
        {
            EventData<int> eventData = eventArgs as EventData<int>;
            if (eventData == null)
                return;
            // Events carry a part id; only the event for this entry's part triggers a redraw.
            if (eventData.Data != m_RefitData.Id)
                return;
            RefreshPartLevel();
        }
        /// <summary>
        /// 刷新物品状态事件
        /// </summary>
        private void OnRefitStatusEvent(object sender, GameEventArgs eventArgs)
        {
            EventData<int> eventData = eventArgs as EventData<int>;
            if (eventData == null)
                return;
            if (eventData.Data != m_RefitData.Id)
                return;
            RefreshPartStatus();
        }
        /// <summary>
        /// 金币是否足够
        /// </summary>
        private bool IsMoneyEnough()
        {
            // Returns whether the part's cost can be paid, and as a side effect shows the currency
            // icons and cost text for its money type. Returns false with no data or no table row.
            if (m_RefitData == null)
                return false;

            Tab_Remould remoudTable = m_RefitData.GetTableData();
            if (remoudTable == null)
                return false;

            int moneyType = remoudTable.MoneyType;
            double needMoney = remoudTable.MoneyCount;
            double curMoney = 0;
            // For Coin and Diamond the balance comes from AccountModel. Video and RMB do not
            // compare against a balance.
            switch ((EMoneyType)moneyType)
            {
                case EMoneyType.Coin:
                    curMoney = m_AccountModel.GetCurrentCoin();
                    Utility.UnityAPI.SetActive(m_CoinBtnImage, true);
                    Utility.UnityAPI.SetActive(m_CoinDImage, true);
                    Utility.UnityAPI.SetActive(m_CostDText, true);
                    Utility.UnityAPI.SetActive(m_CostText, true);
                    break;
                case EMoneyType.Diamond:
                    curMoney = m_AccountModel.GetCurrentDiamond();
                    Utility.UnityAPI.SetActive(m_DiamondDImage, true);
                    Utility.UnityAPI.SetActive(m_DiamondImage, true);
                    Utility.UnityAPI.SetActive(m_CostDText, true);
                    Utility.UnityAPI.SetActive(m_CostText, true);
                    break;
                case EMoneyType.Video:
                    // With double.MaxValue as the balance, the comparison below counts a video
                    // cost as affordable for any ordinary cost. No cost text is made visible for
                    // this type.
                    curMoney = double.MaxValue;
                    Utility.UnityAPI.SetActive(m_VideoDImage, true);
                    Utility.UnityAPI.SetActive(m_VideoImage, true);
                    break;
                case EMoneyType.RMB:
                    Utility.UnityAPI.SetActive(m_CostDText, true);
                    Utility.UnityAPI.SetActive(m_CostText, true);
                    // RMB shows a price from the shop table and always returns true, so the
                    // upgrade button is shown. If the shop row is missing, it returns before
                    // writing any text.
                    Tab_Shop itemTable = GameEntry.Table.Shop[remoudTable.Shop];
                    if (itemTable == null)
                        return true;
                    string tmpCurrency = CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
                    string price = itemTable.Count.ToString("F2");
                    string result = tmpCurrency + price;
                    // The default price is the current culture's currency symbol plus Count with
                    // two decimals, for example "$" and 0.99 give "$0.99". On the Google or Apple
                    // channel, the store's string for the shop id replaces it when skuLists has
                    // that key.
                    if (PlatformManager.GetInstance().GetCurrentChannl() == EPlatformChannel.GOOGLE)
                    {
                        GoogleSDK sdk = (GoogleSDK)PlatformManager.GetInstance().GetSDK();
                        if (sdk.skuLists != null)
                        {
                            if (sdk.skuLists.ContainsKey(itemTable.Id.ToString()))
                            {
                                string tmp = sdk.skuLists[itemTable.Id.ToString()];
                                result = tmp;
                            }
                        }
                    }
                    else if (PlatformManager.GetInstance().GetCurrentChannl() == EPlatformChannel.APPLESTORE)
                    {
                        AppleStoreSDK sdk = (AppleStoreSDK)PlatformManager.GetInstance().GetSDK();
                        if (sdk.skuLists != null)
                        {
                            if (sdk.skuLists.ContainsKey(itemTable.Id.ToString()))
                            {
                                string tmp = sdk.skuLists[itemTable.Id.ToString()];
                                result = tmp;
                            }
                        }
                    }
                    Utility.UGUIAPI.SetText(m_CostText, result);
                    Utility.UGUIAPI.SetText(m_CostDText, result);
                    return true;
                    
            }

            Utility.UGUIAPI.SetText(m_CostText, Utility.Common.FormatNumber(needMoney));
            Utility.UGUIAPI.SetText(m_CostDText, Utility.Common.FormatNumber(needMoney));
            // The comparison is strict: a cost of 500 with a balance of exactly 500 returns false,
            // and the no-money button is shown.
            if (curMoney > needMoney)
                return true;

            return false;
        }

        /// <summary>
        /// Result of the last IsMoneyEnough call for a locked part; OnRefreshCoin reads it.
        /// </summary>
        private bool m_IsEnough = false;
        /// <summary>
        /// 刷新物品状态
        /// </summary>
        private void RefreshPartStatus()
        {
            if (m_RefitData == null)
                return;
            // Lock shows either the buy button or the no-money button, Equip shows only Unload,
            // and Unload shows only Install. The money check runs only for Lock.
            switch (m_RefitData.RefitStatus)
            {
                case ERefitStatus.Lock:
                    m_IsEnough = IsMoneyEnough();
                    if (m_IsEnough)
                    {
                        Utility.UnityAPI.SetActive(m_UpgradeBtn, true);
                        Utility.UnityAPI.SetActive(m_NoUsedBtn, false);
                    }
                    else
                    {
                        Utility.UnityAPI.SetActive(m_UpgradeBtn, false);
                        Utility.UnityAPI.SetActive(m_NoUsedBtn, true);
                    }

                    Utility.UnityAPI.SetActive(m_InstallBtn, false);
                    Utility.UnityAPI.SetActive(m_UnloadBtn, false);
                    break;
                case ERefitStatus.Equip:
                    Utility.UnityAPI.SetActive(m_UpgradeBtn, false);
                    Utility.UnityAPI.SetActive(m_NoUsedBtn, false);
                    Utility.UnityAPI.SetActive(m_InstallBtn, false);
                    Utility.UnityAPI.SetActive(m_UnloadBtn, true);
                    break;
                case ERefitStatus.Unload:
                    Utility.UnityAPI.SetActive(m_UpgradeBtn, false);
                    Utility.UnityAPI.SetActive(m_NoUsedBtn, false);
                    Utility.UnityAPI.SetActive(m_InstallBtn, true);
                    Utility.UnityAPI.SetActive(m_UnloadBtn, false);
                    break;
                // Any other status leaves every button as it was.
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Matches the clicked object against each button's GameObject, and the first match wins. A
        /// click on anything else is ignored.
        /// </summary>
        public void OnClick(UnityEngine.GameObject button)
        {
            if (button == m_UpgradeBtn.gameObject)
            {
                OnClickUpgradeBtn();
                return;
            }
            if (button == m_NoUsedBtn.gameObject)
            {
                OnClickNoUsedBtn();
                return;
            }
            if (button == m_InstallBtn.gameObject)
            {
                OnClickInstallBtn();
                return;
            }
            if (button == m_UnloadBtn.gameObject)
            {
                OnClickUnloadBtn();
                return;
            }
        }
        /// <summary>
        /// Caches the models; m_AccountModel is read by IsMoneyEnough for balances.
        /// </summary>
        protected override void OnInit()
        {
            base.OnInit();
            m_GameModel = GameEntry.Model.GetModel<GameModel>();
            m_AccountModel = GameEntry.Model.GetModel<AccountModel>();
        }

        private GameModel m_GameModel;
        private AccountModel m_AccountModel;
        /// <summary>
        /// The upgrade button is the target that guide steps point at, matching GuideCallback.
        /// </summary>
        public override UnityEngine.GameObject GetGuideButton()
        {
            return m_UpgradeBtn.gameObject;
        }
    }
}
