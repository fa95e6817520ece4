/*
 * Drives one part card: it shows a part's name, icon, level progress, production and upgrade cost,
 * and switches between a locked view listing unlock requirements and an unlocked view with either
 * an upgrade button or a coin-short button. ShowUI stores the PartsData, subscribes five events,
 * starts an asynchronous load of the role's sprite atlas and paints the initial state. HideUI
 * reverses this by unsubscribing, unloading the atlas and clearing the stored data. The event
 * handlers filter on part or role id and repaint only the affected pieces. Clicks arrive through
 * OnClick, which routes them to the upgrade or coin-short handler.
 */
using System;
using UnityEngine;

using System.Collections.Generic;
using Framework.Runtime;
using Framework.Runtime.UI;
using GameMain.Runtime.Modules.Custom;
using GameMain.Runtime.Table;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.U2D;

namespace GameMain.Runtime.UI
{
    public class UIPartItemBehaviour : UIBehaviour, IPointClick
    {
        #region 数据

        private PartsData m_PartData;
        private GameModel m_GameModel;
        private AccountModel m_AccountModel;
        /// <summary>
        /// Slots for the four unlock requirement texts, indexed the same way as the unlock item
        /// list in OnUnlockText.
        /// </summary>
        private Text[] m_ArrayText;
        /// <summary>
        /// Path of the role's sprite atlas; it is the key used both to match a finished load and to
        /// unload the asset in HideUI.
        /// </summary>
        private string m_AssetPath;
        //升级费用
        private double upgradeCost;
        private Vector3 sourcePos;
        #endregion

        #region 属性

        /// <summary>
        /// 消耗金币
        /// </summary>
        protected Text m_CostText
        {
            get;
            private set;
        }
        /// <summary>
        /// 名称
        /// </summary>
        protected Text m_NameText
        {
            get;
            private set;
        }
        /// <summary>
        /// 秒产速度
        /// </summary>
        protected Text m_ProduceText
        {
            get;
            private set;
        }
        /// <summary>
        /// 进度
        /// </summary>
        protected Text m_ProgressText
        {
            get;
            private set;
        }
        /// <summary>
        /// 解锁1
        /// </summary>
        protected Text m_UnlockDes1Text
        {
            get;
            private set;
        }
        /// <summary>
        /// 解锁2
        /// </summary>
        protected Text m_UnlockDes2Text
        {
            get;
            private set;
        }
        /// <summary>
        /// 解锁3
        /// </summary>
        protected Text m_UnlockDes3Text
        {
            get;
            private set;
        }
        /// <summary>
        /// 解锁4
        /// </summary>
        protected Text m_UnlockDes4Text
        {
            get;
            private set;
        }
        /// <summary>
        /// 未解锁提示
        /// </summary>
        protected Text m_UnlockText
        {
            get;
            private set;
        }
        /// <summary>
        /// 解锁英文名称
        /// </summary>
        protected Text m_NameSText
        {
            get;
            private set;
        }
        /// <summary>
        /// 升级按钮价格
        /// </summary>
        protected Text m_CostDText
        {
            get;
            private set;
        }
        /// <summary>
        /// 部件物品
        /// </summary>
        protected Image m_ItemImage
        {
            get;
            private set;
        }
        /// <summary>
        /// 金币图片
        /// </summary>
        protected Image m_CoinImage
        {
            get;
            private set;
        }
        /// <summary>
        /// 升级金币
        /// </summary>
        protected Image m_MoneyImage
        {
            get;
            private set;
        }
        /// <summary>
        /// 升级金币
        /// </summary>
        protected Image m_MoneyDImage
        {
            get;
            private set;
        }
        /// <summary>
        /// 升级按钮
        /// </summary>
        protected Button m_UpgradeBtn
        {
            get;
            private set;
        }
        /// <summary>
        /// 不可用按钮
        /// </summary>
        protected Button m_NoUsedBtn
        {
            get;
            private set;
        }
        /// <summary>
        /// 进度条
        /// </summary>
        protected Slider m_BarSlider
        {
            get;
            private set;
        }
        /// <summary>
        /// 满级物体
        /// </summary>
        protected GameObject m_FullLevelObj
        {
            get;
            private set;
        }

        #endregion

        #region 方法

        /// <summary>
        /// Caches the models and gathers the unlock texts into an array. This reads the widget
        /// properties, so it depends on InitWidget having assigned them first.
        /// </summary>
        protected override void OnInit()
        {
            base.OnInit();
            m_GameModel = GameEntry.Model.GetModel<GameModel>();
            m_AccountModel = GameEntry.Model.GetModel<AccountModel>();
            m_ArrayText = new Text[4];
            m_ArrayText[0] = m_UnlockDes1Text;
            m_ArrayText[1] = m_UnlockDes2Text;
            m_ArrayText[2] = m_UnlockDes3Text;
            m_ArrayText[3] = m_UnlockDes4Text;
            sourcePos = m_NameText.transform.localPosition;
        }

        /// <summary>
        /// A null part only logs and returns, leaving m_PartData null so that a later HideUI skips
        /// unsubscribing.
        /// </summary>
        public void ShowUI(PartsData partsData)
        {
            m_PartData = partsData;
            if (partsData == null)
            {
                GameEntry.Logger.Error("部件数据无效");
                return;
            }
            Utility.UnityAPI.SetActive(baseWindow, true);
            // Each ShowUI call with data adds these five handlers; HideUI removes them while
            // m_PartData is still set.
            GameEntry.Event.Subscribe(UIEvent.RefreshCoinProduce, OnRefreshCoin);
            GameEntry.Event.Subscribe(UIEvent.RefreshPartLevel, OnRefreshPartLevel);
            GameEntry.Event.Subscribe(UIEvent.RefreshRoleGrowLevel, OnRefreshCostText);
            GameEntry.Event.Subscribe(UIEvent.RefreshPartUnlock, OnRefreshPartUnLock);
            GameEntry.Event.Subscribe(UIEvent.RefreshPartUnlockProgress, OnPartUnlockProgress);
            Tab_Role role = GameEntry.Table.Role[m_PartData.RoleId];
            if (role != null)
            {
                // E.g. an AtlasPath of Hero gives "Atlas/Hero.spriteatlas".
                m_AssetPath = Utility.TextAPI.Format("Atlas/{0}.spriteatlas", role.AtlasPath) ;
            }
            // The path is also passed as user data, so LoadAtlasFinish can tell whether the result
            // still belongs to this card.
            GameEntry.Resource.LoadAsset(m_AssetPath, typeof(SpriteAtlas), m_AssetPath, LoadAtlasFinish);
            Utility.UGUIAPI.SetLanguage(m_NameText, m_PartData.GetPartName());
            Utility.UGUIAPI.SetLanguage(m_NameSText, m_PartData.GetPartName2());
            // Order matters: RefreshPartLevel computes upgradeCost through OnRefreshCostText, and
            // the later IsLock and OnRefreshCoin calls then compare coins against that cost.
            RefreshPartLevel();
            IsLock();
            OnRefreshCoin(null, null);
        }

        /// <summary>
        /// Hides the card and unsubscribes before m_PartData is cleared, because the unsubscribe
        /// step is skipped when it is null; the atlas is unloaded by the same path that was used to
        /// load it.
        /// </summary>
        public void HideUI()
        {
            Utility.UnityAPI.SetActive(baseWindow, false);
            if (m_PartData != null)
            {
                GameEntry.Event.Unsubscribe(UIEvent.RefreshCoinProduce, OnRefreshCoin);
                GameEntry.Event.Unsubscribe(UIEvent.RefreshPartLevel, OnRefreshPartLevel);
                GameEntry.Event.Unsubscribe(UIEvent.RefreshRoleGrowLevel, OnRefreshCostText);
                GameEntry.Event.Unsubscribe(UIEvent.RefreshPartUnlock, OnRefreshPartUnLock);
                GameEntry.Event.Unsubscribe(UIEvent.RefreshPartUnlockProgress, OnPartUnlockProgress);
            }
            if (!string.IsNullOrEmpty(m_AssetPath))
            {
                GameEntry.Resource.UnloadAsset(m_AssetPath);
            }
            // Clearing the path makes any load still in flight fail the path check in
            // LoadAtlasFinish, so that load unloads itself.
            m_PartData = null;
            m_AssetPath = null;
        }

        /// <summary>
        /// Registers the upgrade button's object with the guide model, with this card as its owner.
        /// </summary>
        public void RegisterGuide()
        {
            GameEntry.Model.GetModel<GuideModel>().RegisterGuide(this, m_UpgradeBtn.gameObject);
        }

        public void ShowPartTip()
        {
            //祖先升级Tips
            GameEntry.UI.OpenWindow(UIInfo.UIPartUnlockTipWindow, m_UpgradeBtn.transform);
        }

        /// <summary>
        /// 点击升级按钮
        /// </summary>
        private void OnClickUpgradeBtn()
        {
            // Locked parts ignore the click. Otherwise any open unlock tip is closed, the click
            // effect opens at the button, and the part id is sent out with FireNow.
            if (m_PartData.IsLock)
            {
                return;
            }
            if (GameEntry.UI.IsUIShow(UIInfo.UIPartUnlockTipWindow))
            {
                GameEntry.UI.CloseWindow(UIInfo.UIPartUnlockTipWindow);
            }
            GameEntry.UI.OpenWindow(UIInfo.UIClickFXWindow, m_UpgradeBtn.transform);
            GameEntry.Event.FireNow(this, UIEvent.ClickPartButton, m_PartData.Id);
        }

        /// <summary>
        /// Raised from the coin-short button; fires a coin-not-enough event and a LogicError event
        /// carrying CoinNotEnough.
        /// </summary>
        private void OnClickNoUsedBtn()
        {
            GameEntry.Event.Fire(this, UIEvent.CoinNotEnoughEvent);
            GameEntry.Event.Fire(this, UIEvent.LogicError, LogicError.CoinNotEnough);
        }

        /// <summary>
        /// Hides all four requirement texts, then writes each unlock item's part name and required
        /// count into the text with the same index, green when the item id is in FinishList and red
        /// otherwise. Items with no culture row are skipped and their slot stays hidden; e.g. two
        /// items with only the second finished show slot 0 red, slot 1 green, and leave slots 2 and
        /// 3 hidden.
        /// </summary>
        private void OnUnlockText()
        {
            for (int i = 0; i < m_ArrayText.Length; i++)
            {
                Utility.UnityAPI.SetActive(m_ArrayText[i], false);
            }
            List<ItemInfo> arrayItemInfo = m_PartData.GetUnlockItem();
            for (int i = 0, count = arrayItemInfo.Count; i < count; i++)
            {
                Tab_Culture tab_Culture = GameEntry.Table.Culture[arrayItemInfo[i].ItemId];
                if (tab_Culture == null)
                {
                    continue;
                }

                int partName = tab_Culture.PartName;
                if (m_PartData.FinishList.Contains(arrayItemInfo[i].ItemId))
                {
                    m_ArrayText[i].color = Color.green;
                }
                else
                {
                    m_ArrayText[i].color = Color.red;
                }
                Utility.UGUIAPI.SetRichLanguage(m_ArrayText[i], 7, partName, arrayItemInfo[i].ItemCount);
                Utility.UnityAPI.SetActive(m_ArrayText[i], true);
            }
        }


        /// <summary>
        /// Locked: shows the requirement texts and the unlock hint, hides the progress widgets and
        /// all three button states, and OnUnlockText then re-hides any slot without an item.
        /// Unlocked: the reverse, after which OnRefreshCoin picks the upgrade or coin-short button.
        /// </summary>
        private void IsLock()
        {
            if (m_PartData.IsLock)
            {
                SetLockActive(true);
                SetUnLockActive(false);
                Utility.UnityAPI.SetActive(m_UpgradeBtn, false);
                Utility.UnityAPI.SetActive(m_FullLevelObj, false);
                Utility.UnityAPI.SetActive(m_NoUsedBtn, false);
                OnUnlockText();
            }
            else
            {
                SetLockActive(false);
                SetUnLockActive(true);
                OnRefreshCoin(null, null);
            }
        }

        /// <summary>
        /// Skipped while locked. Updates the slider and the current/max level text, chooses between
        /// the full-level marker and a button, then recomputes cost and production.
        /// </summary>
        private void RefreshPartLevel()
        {
            if (m_PartData.IsLock)
            {
                return;
            }
            int currentLevel = m_PartData.CurrentLevel;
            int maxLevel = m_PartData.GetMaxLevel();
            Utility.UGUIAPI.SetSlider(m_BarSlider, m_PartData.GetProgress());
            Utility.UGUIAPI.SetLanguage(m_ProgressText, 13, currentLevel, maxLevel);

            SetFullLevelActive(m_PartData.IsFullLevel());
            OnRefreshCostText(null, null);
        }

        /// <summary>
        /// Unloads and ignores the atlas when loading failed, when the path no longer matches (the
        /// card was hidden or reshown with another role), or when the card has no data. A missing
        /// sprite hides the icon with zero alpha instead of leaving the previous sprite visible.
        /// </summary>
        private void LoadAtlasFinish(object asset, object userData)
        {
            SpriteAtlas spriteAtlas = asset as SpriteAtlas;
            string assetName = userData as string;
            if (spriteAtlas == null || assetName != m_AssetPath || m_PartData == null)
            {
                GameEntry.Resource.UnloadAsset(assetName);
                return;
            }
            Sprite sprite = spriteAtlas.GetSprite(m_PartData.GetPartIcon());
            if (sprite == null)
            {
                GameEntry.Logger.Error("{0} 精灵图片不存在 ", m_PartData.GetPartIcon());
                Utility.UGUIAPI.SetAlpha(m_ItemImage, 0f);
                return;
            }
            Utility.UGUIAPI.SetAlpha(m_ItemImage, 1f);
            Utility.UGUIAPI.SetImage(m_ItemImage, sprite);
        }

        /// <summary>
        /// 刷新部件等级
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void OnRefreshPartLevel(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", UIEvent.RefreshPartLevel);
                return;
            }
            EventData<int, int> ed = eventArgs as EventData<int, int>;
            if (ed == null)
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", UIEvent.RefreshPartLevel);
                return;
            }
            // DataT is the part id and DataK is the level gain, which is shown as floating text;
            // e.g. DataK 5 floats "+5".
            if (m_PartData == null || m_PartData.Id != ed.DataT)
            {
                return;
            }
            string text = "+" + ed.DataK;
            UIManagerExtend.FleetText(GameEntry.UI, m_UpgradeBtn.transform, text);
            RefreshPartLevel();
        }

        /// <summary>
        /// 刷新部件解锁
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void OnRefreshPartUnLock(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", UIEvent.RefreshPartUnlock);
                return;
            }
            EventData<int, int> ed = eventArgs as EventData<int, int>;
            if (ed == null)
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", UIEvent.RefreshPartUnlock);
                return;
            }
            // Here DataT is the role id and DataK is the part id; both must match this card.
            if (m_PartData == null || m_PartData.RoleId != ed.DataT || m_PartData.Id != ed.DataK)
            {
                return;
            }
            // IsLock switches the layout first, then RefreshPartLevel fills progress and cost now
            // that the part may be unlocked.
            IsLock();
            RefreshPartLevel();
        }

        private void OnPartUnlockProgress(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", UIEvent.RefreshPartUnlockProgress);
                return;
            }
            EventData<int, int> ed = eventArgs as EventData<int, int>;
            if (ed == null)
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", UIEvent.RefreshPartUnlockProgress);
                return;
            }
            if (m_PartData == null || m_PartData.RoleId != ed.DataT || m_PartData.Id != ed.DataK)
            {
                return;
            }
            // Only the requirement texts are redrawn; the lock layout is unchanged.
            OnUnlockText();
        }

        /// <summary>
        /// 刷新部件所需费用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void OnRefreshCostText(object sender, GameEventArgs eventArgs)
        {
            // Locked parts show nothing here. At full level both cost texts are blanked, but
            // production still updates.
            if (m_PartData == null || m_PartData.IsLock)
            {
                return;
            }

            double produce = m_PartData.GetProduce();
            if (m_PartData.IsFullLevel())
            {
                Utility.UGUIAPI.SetText(m_CostText, string.Empty);
                Utility.UGUIAPI.SetText(m_CostDText, string.Empty);
            }
            else
            {
                // Cost scales with the game's grow level cast to int, and the ulong cast drops any
                // fraction, e.g. 12.5 × 3 = 37.5 is stored as 37.
                upgradeCost = (ulong)(m_PartData.GetUpgradeCost() * (int)m_GameModel.GrowLevel);
                Utility.UGUIAPI.SetText(m_CostText, Utility.Common.FormatNumber(upgradeCost));
                Utility.UGUIAPI.SetText(m_CostDText, Utility.Common.FormatNumber(upgradeCost));
            }
            Utility.UGUIAPI.SetLanguage(m_ProduceText, 3, Utility.Common.FormatNumber(produce));
        }
        /// <summary>
        /// 刷新金币
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void OnRefreshCoin(object sender, GameEventArgs eventArgs)
        {
            // Locked or maxed parts keep whatever button state IsLock or SetFullLevelActive set.
            // Otherwise coins are compared with the last computed upgradeCost: equal or more shows
            // the upgrade button and less shows the coin-short button, e.g. 100 coins against a
            // cost of 100 can upgrade.
            if (m_PartData == null || m_PartData.IsLock || m_PartData.IsFullLevel())
            {
                return;
            }
            double currentCoin = m_AccountModel.GetCurrentCoin();

            if (currentCoin >= upgradeCost)
            {
                Utility.UnityAPI.SetActive(m_UpgradeBtn, true);
                Utility.UnityAPI.SetActive(m_FullLevelObj, false);
                Utility.UnityAPI.SetActive(m_NoUsedBtn, false);
            }
            else
            {
                Utility.UnityAPI.SetActive(m_UpgradeBtn, false);
                Utility.UnityAPI.SetActive(m_FullLevelObj, false);
                Utility.UnityAPI.SetActive(m_NoUsedBtn, true);
            }
        }

        /// <summary>
        /// Toggles the coin icon, progress bar, production text and level text together for the
        /// unlocked view.
        /// </summary>
        private void SetUnLockActive(bool active)
        {
            Utility.UnityAPI.SetActive(m_CoinImage, active);
            Utility.UnityAPI.SetActive(m_BarSlider, active);
            Utility.UnityAPI.SetActive(m_ProduceText, active);
            Utility.UnityAPI.SetActive(m_ProgressText, active);
        }

        /// <summary>
        /// Toggles the requirement texts and the unlock hint together; callers that show them then
        /// refill the requirement texts through OnUnlockText.
        /// </summary>
        private void SetLockActive(bool active)
        {
            for (int i = 0; i < m_ArrayText.Length; i++)
            {
                Utility.UnityAPI.SetActive(m_ArrayText[i], active);
            }
            Utility.UnityAPI.SetActive(m_UnlockText, active);
        }


        /// <summary>
        /// At full level both buttons hide and the full-level marker shows; otherwise the coin
        /// check picks a button and the marker hides.
        /// </summary>
        private void SetFullLevelActive(bool active)
        {
            if (active)
            {
                Utility.UnityAPI.SetActive(m_UpgradeBtn, false);
                Utility.UnityAPI.SetActive(m_NoUsedBtn, false);
                Utility.UnityAPI.SetActive(m_FullLevelObj, true);
            }
            else
            {
                OnRefreshCoin(null, null);
                Utility.UnityAPI.SetActive(m_FullLevelObj, false);
            }
        }

        #region override
        /// <summary>
        /// 初始化
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();
            // Bridge indices are positional, so they must match the prefab's widget order.
            m_CostText = baseBridge.Texts[0];
            m_NameText = baseBridge.Texts[1];
            m_ProduceText = baseBridge.Texts[2];
            m_ProgressText = baseBridge.Texts[3];
            m_UnlockDes1Text = baseBridge.Texts[4];
            m_UnlockDes2Text = baseBridge.Texts[5];
            m_UnlockDes3Text = baseBridge.Texts[6];
            m_UnlockDes4Text = baseBridge.Texts[7];
            m_UnlockText = baseBridge.Texts[8];
            m_NameSText = baseBridge.Texts[9];
            m_CostDText = baseBridge.Texts[10];
            m_ItemImage = baseBridge.Images[0];
            m_CoinImage = baseBridge.Images[1];
            m_MoneyImage = baseBridge.Images[2];
            m_MoneyDImage = baseBridge.Images[3];
            m_UpgradeBtn = baseBridge.Buttons[0];
            m_NoUsedBtn = baseBridge.Buttons[1];
            m_BarSlider = baseBridge.Sliders[0];
            m_FullLevelObj = baseBridge.ChildObjects[0];
        }

        /// <summary>
        /// 销毁
        /// </summary>
        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_CostText = null;
            m_NameText = null;
            m_ProduceText = null;
            m_ProgressText = null;
            m_UnlockDes1Text = null;
            m_UnlockDes2Text = null;
            m_UnlockDes3Text = null;
            m_UnlockDes4Text = null;
            m_UnlockText = null;
            m_NameSText = null;
            m_CostDText = null;
            m_ItemImage = null;
            m_CoinImage = null;
            m_MoneyImage = null;
            m_MoneyDImage = null;
            m_UpgradeBtn = null;
            m_NoUsedBtn = null;
            m_BarSlider = null;
            m_FullLevelObj = null;
        }

        /// <summary>
        /// Routes a click by comparing the clicked object with each button's object; any other
        /// object is ignored.
        /// </summary>
        public void OnClick(GameObject button)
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
        }

        #endregion

        #endregion
    }
}
