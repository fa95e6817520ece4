/*
 * Drives the game's main screen. It shows coin, diamond, production speed, role progress and badge
 * counts, turns button clicks into window openings or events, and swaps among four full-screen
 * sub-panels picked by a row of toggles. InitWidget binds the widgets from baseBridge, and OnInit
 * caches the models and creates the four panel prefabs in a hidden state. OnOpen fills every
 * display once, and OnEnable subscribes refresh handlers that OnDisable removes as the same set.
 * Panel switching shares m_LastIndex and m_LastPart, while the two coin effect objects share one
 * tween and mark "no hide timer pending" with int.MinValue.
 */
using DG.Tweening;
using FancyScrollView;
using Framework.Runtime;
using Framework.Runtime.UI;
using GameMain.Runtime.Modules.Control.Main;
using GameMain.Runtime.Table;
using Newtonsoft.Json.Bson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Utility;

namespace GameMain.Runtime.UI
{
    /// <summary>
    /// Implements IPointClick and IPointSelect so that OnClick and OnSelect receive the clicked
    /// button or changed toggle as a GameObject and route it to the matching handler.
    /// </summary>
    public class UIMainWindow : UIWindow,IPointClick,IPointSelect
    {
        /// <summary>
        /// 第一次打开界面
        /// </summary>
        private static bool bTheFirstTimeOpen = true;

        /// <summary>
        /// Models are fetched once in OnInit and read by the refresh handlers on every event.
        /// </summary>
        private RoleModel m_RoleModel = null;
        private GameModel m_GameModel = null;
        private SkillModel m_SkillModel = null;
        private AccountModel m_AccountModel = null;
        private PartsModel m_PartModel = null;
        private GiftModel m_GiftModel = null;
        private GuideModel m_GuideModel = null;
        private DoubleFromADModel m_doubleFromADModel = null;
        private DayTaskModel m_dayTaskModel = null;
        
        private Toggle[] m_SystemArray = null;
        /// <summary>
        /// Id of the notice refresh timer started in OnEnable; OnDisable removes it by this id.
        /// </summary>
        private int noticeTimerId = int.MinValue;
        /// <summary>
        /// Skill ids checked by RefreshSkillRedDot, in this order, to decide whether the upgrade
        /// red dot shows.
        /// </summary>
        private int[] m_SkillIds = new int[] { 100004, 100005, 100006 };
        /// <summary>
        /// 当前显示生产类型
        /// </summary>
        private int showProduceType = 0;
        private int currentPartIdx = 0;
        private List<SystemData> systemList = null;
        /// <summary>
        /// Hide-timer ids for the coin effect (CoinTimer) and the coin-shortage effect
        /// (CoinErrorTimer). int.MinValue means no timer is pending, so a value above it must be
        /// removed before a new timer is scheduled.
        /// </summary>
        private int CoinTimer = int.MinValue;
        private int CoinErrorTimer = int.MinValue;
        
        /// <summary>
        /// Holds four panels whose indices match m_SystemArray: 0 main, 1 car, 2 refit, 3 upgrade.
        /// RefreshCarMenu and OnResetGame index into it.
        /// </summary>
        private UIMainPartBase[] m_MainPartList = null;
        /// <summary>
        /// Panel currently shown and its index. m_LastIndex is what OnRefitToggle falls back to
        /// when refit is refused, so it must be updated before the next panel is shown.
        /// </summary>
        private UIMainPartBase m_LastPart = null;
        private int m_LastIndex = 0;
        
        /// <summary>
        /// Caches models, builds the toggle and panel arrays in matching order, and registers guide
        /// targets. The toggle and prefab properties it reads must already be bound by InitWidget.
        /// </summary>
        protected override void OnInit()
        {
            base.OnInit();

            m_RoleModel = GameEntry.Model.GetModel<RoleModel>();
            m_GameModel = GameEntry.Model.GetModel<GameModel>();
            m_GiftModel = GameEntry.Model.GetModel<GiftModel>();
            m_SkillModel = GameEntry.Model.GetModel<SkillModel>();
            m_AccountModel = GameEntry.Model.GetModel<AccountModel>();
            m_PartModel = GameEntry.Model.GetModel<PartsModel>();
            m_GuideModel = GameEntry.Model.GetModel<GuideModel>();
            m_doubleFromADModel = GameEntry.Model.GetModel<DoubleFromADModel>();
            m_dayTaskModel = GameEntry.Model.GetModel<DayTaskModel>();
            // The array order defines the index contract shared by RefreshCarMenu, OnRefitToggle's
            // rollback and RefreshSystemShow, which always turns on index 0.
            m_SystemArray = new Toggle[4];
            m_SystemArray[0] = m_MainToggle;
            m_SystemArray[1] = m_CarToggle;
            m_SystemArray[2] = m_RefitToggle;
            m_SystemArray[3] = m_UpgradeToggle;
            m_MainPartList = new UIMainPartBase[4];
            
            // Each panel prefab is added under the content object, stretched to full screen and
            // deactivated. The instances are created in the same order as the toggles, so toggle i
            // shows panel i.
            var parentPartList = m_ContentObj.transform;
            GameObject ui = null;
            
            ui = Utility.UnityAPI.AddChild(parentPartList, m_UiPartListBehaviourObj);
            UGUIAPI.SetFullScreen(ui.GetComponent<RectTransform>());
            m_MainPartList[0] = UnityAPI.GetBehaviour<UIPartListBehaviour>(ui);
            UnityAPI.SetActive(ui, false);

            ui = Utility.UnityAPI.AddChild(parentPartList, m_UiCarListBehaviourObj);
            UGUIAPI.SetFullScreen(ui.GetComponent<RectTransform>());
            m_MainPartList[1] = UnityAPI.GetBehaviour<UICarListBehaviour>(ui);
            UnityAPI.SetActive(ui, false);

            ui = Utility.UnityAPI.AddChild(parentPartList, m_UiRefitListBehaviourObj);
            UGUIAPI.SetFullScreen(ui.GetComponent<RectTransform>());
            m_MainPartList[2] = UnityAPI.GetBehaviour<UIRefitListBehaviour>(ui);
            UnityAPI.SetActive(ui, false);

            ui = Utility.UnityAPI.AddChild(parentPartList, m_UiUpgradeListBehaviourObj);
            UGUIAPI.SetFullScreen(ui.GetComponent<RectTransform>());
            m_MainPartList[3] = UnityAPI.GetBehaviour<UIUpgradeListBehaviour>(ui);
            UnityAPI.SetActive(ui, false);
         

            // Registers these buttons and toggles with the guide system for this window, so guide
            // steps can point at them.
            m_GuideModel.RegisterGuide(this,m_ProduceBtn.gameObject);
            m_GuideModel.RegisterGuide(this,m_N2OBtn.gameObject);
            m_GuideModel.RegisterGuide(this,m_EngineBtn.gameObject);
            
            m_GuideModel.RegisterGuide(this,m_UpgradeToggle.gameObject);
            m_GuideModel.RegisterGuide(this,m_CarToggle.gameObject);
        }

        /// <summary>
        /// Pulls every displayed value once, because the event subscriptions in OnEnable only cover
        /// changes made later. The handlers are called with null sender and args, and none of those
        /// reached here reject null.
        /// </summary>
        protected override void OnOpen(object context)
        {
            base.OnOpen(context);

            RefreshCoin(null, null);
            RefreshDiamond(null, null);
            RefreshCoinProduceSpeed(null, null);
            RefreshRole(null, null);
            RefreshGrowLevel(null, null);
            RefreshRoleLevel(null, null);
            RefreshNoticeInfo();
            ShowPrestige(null, null);
            ShowSpinCount(null, null);
            OnRefreshDouble(null, null);
            // This runs before bTheFirstTimeOpen is cleared below, so on the very first open
            // ShowDayTaskCompleteCount still sees the flag as true.
            ShowDayTaskCompleteCount(null, null);
            OnRefreshDoubleTime(null, null);
            
            // Both coin effect objects start hidden. The click handlers rely on activeSelf being
            // false to restart the tween.
            UnityAPI.SetActive(m_CoinFXObj,false);
            UnityAPI.SetActive(m_CoinFXEObj,false);

            // The spin button shows only after the guide has finished. OnGuideFinish repeats this
            // check when the guide ends later.
            UnityAPI.SetActive(m_SpinBtn, m_GuideModel.IsFinish());
            OnRefreshLimitGift(null, null);

            // The static flag makes the greeting play only for the first open of any UIMainWindow
            // instance in the process, not on every reopen.
            if(bTheFirstTimeOpen == true)
            {
                bTheFirstTimeOpen = false;

                // The comparisons are strict. 07:30 picks GoodMorning and 20:00 picks GoodEvening,
                // while exactly 06:00, 09:00, 18:00 or 22:00, and all other hours, keep Hello.
                var curTime = DateTime.Now;
                var soundID = SoundDefine.Hello;

                if (curTime > curTime.Date.AddHours(6) && curTime < curTime.Date.AddHours(9))
                {
                    soundID = SoundDefine.GoodMorning;
                }
                else if (curTime > curTime.Date.AddHours(18) && curTime < curTime.Date.AddHours(22))
                {
                    soundID = SoundDefine.GoodEvening;
                }

                // With no Sound table row for the chosen id, the method returns without logging or
                // playing anything. Nothing follows this block, so no refresh is skipped.
                var settingTable = GameEntry.Table.Sound[(int)soundID];
                if (settingTable == null) return;

                var assetPath = settingTable.AssetPath;
                GameEntry.Logger.Info("<color=green>PlaySouond : {0}</color>", assetPath);

                SoundManagerExtend.PlaySound(
                    GameEntry.Sound,
                    soundID
                );

            }
        }

        /// <summary>
        /// Enters the main click control and subscribes every refresh handler. Each Subscribe here
        /// must have a matching Unsubscribe in OnDisable, or a hidden window would keep receiving
        /// events.
        /// </summary>
        public override void OnEnable()
        {
            base.OnEnable();
      
            GameEntry.Control.GetControl<MainUIClickControl>().Enter();

            GameEntry.Event.Subscribe(UIEvent.RefreshCoinProduce, RefreshCoin);
            GameEntry.Event.Subscribe(UIEvent.RefreshDiamondProduce, RefreshDiamond);
            GameEntry.Event.Subscribe(UIEvent.RefreshCoinProduceSpeed, RefreshCoinProduceSpeed);
            // RefreshRole handles both RefreshRole and ShowRoleUnlockAnim, so the unlock animation
            // event also resets the panel row to the main panel.
            GameEntry.Event.Subscribe(UIEvent.RefreshRole, RefreshRole);
            GameEntry.Event.Subscribe(UIEvent.ShowRoleUnlockAnim, RefreshRole);
            GameEntry.Event.Subscribe(UIEvent.ShowSystemParts, RefreshSystemParts);
            GameEntry.Event.Subscribe(UIEvent.ShowSkillSystem, RefreshSkillSystem);

            GameEntry.Event.Subscribe(UIEvent.RefreshRoleGrowLevel, RefreshGrowLevel);
            GameEntry.Event.Subscribe(UIEvent.RefreshRoleQualityLevel, RefreshRoleQualityLevel);
            GameEntry.Event.Subscribe(UIEvent.RefreshRoleLevel, RefreshRoleLevel);
            GameEntry.Event.Subscribe(UIEvent.SwitchRoleSystem, SwitchRoleSystem);
            GameEntry.Event.Subscribe(UIEvent.RefreshPartUnlock, ShowPrestige);
            GameEntry.Event.Subscribe(UIEvent.RefreshSpinCount, ShowSpinCount);
            GameEntry.Event.Subscribe(UIEvent.GuideFinish, OnGuideFinish);
            GameEntry.Event.Subscribe(UIEvent.RefreshDoubleAD, OnRefreshDouble);
            GameEntry.Event.Subscribe(UIEvent.RefreshDayTaskCompleteCount, ShowDayTaskCompleteCount);
            GameEntry.Event.Subscribe(UIEvent.RefreshLimitGift, OnRefreshLimitGift);
            GameEntry.Event.Subscribe(UIEvent.CoinNotEnoughEvent, OnRefreshCoinNotEnough);
            GameEntry.Event.Subscribe(UIEvent.RefreshLimitGiftTime, OnRefreshLimitGiftTime);
            GameEntry.Event.Subscribe(UIEvent.FlyCoinAnimation, OnPlayCoinEffectEvent);
            GameEntry.Event.Subscribe(UIEvent.FlyDiamondAnimation, OnPlayDiamondEffectEvent);
            GameEntry.Event.Subscribe(UIEvent.DoubleValidTime, OnRefreshDoubleTime);
            GameEntry.Event.Subscribe(UIEvent.ResetGame, OnResetGame);
            
            // Schedules RefreshNoticeInfo with a 15000 interval argument and keeps the id so
            // OnDisable can cancel it.
            noticeTimerId = GameEntry.Timer.AddTimer(this, 15000, 0, RefreshNoticeInfo);
        }

        /// <summary>
        /// Mirrors OnEnable. It exits the click control, drops the same event handlers and removes
        /// the notice timer.
        /// </summary>
        public override void OnDisable()
        {
            base.OnDisable();

            GameEntry.Control.GetControl<MainUIClickControl>().Exit();

            GameEntry.Event.Unsubscribe(UIEvent.RefreshCoinProduce, RefreshCoin);
            GameEntry.Event.Unsubscribe(UIEvent.RefreshDiamondProduce, RefreshDiamond);
            GameEntry.Event.Unsubscribe(UIEvent.RefreshCoinProduceSpeed, RefreshCoinProduceSpeed);
            GameEntry.Event.Unsubscribe(UIEvent.RefreshRole, RefreshRole);
            GameEntry.Event.Unsubscribe(UIEvent.ShowRoleUnlockAnim, RefreshRole);
            GameEntry.Event.Unsubscribe(UIEvent.ShowSystemParts, RefreshSystemParts);
            GameEntry.Event.Unsubscribe(UIEvent.ShowSkillSystem, RefreshSkillSystem);

            GameEntry.Event.Unsubscribe(UIEvent.RefreshRoleGrowLevel, RefreshGrowLevel);
            GameEntry.Event.Unsubscribe(UIEvent.RefreshRoleQualityLevel, RefreshRoleQualityLevel);
            GameEntry.Event.Unsubscribe(UIEvent.RefreshRoleLevel, RefreshRoleLevel);
            GameEntry.Event.Unsubscribe(UIEvent.SwitchRoleSystem, SwitchRoleSystem);
            GameEntry.Event.Unsubscribe(UIEvent.RefreshPartUnlock, ShowPrestige);
            GameEntry.Event.Unsubscribe(UIEvent.RefreshSpinCount, ShowSpinCount);
            GameEntry.Event.Unsubscribe(UIEvent.GuideFinish, OnGuideFinish);
            GameEntry.Event.Unsubscribe(UIEvent.RefreshDoubleAD, OnRefreshDouble);
            GameEntry.Event.Unsubscribe(UIEvent.RefreshDayTaskCompleteCount, ShowDayTaskCompleteCount);
            GameEntry.Event.Unsubscribe(UIEvent.RefreshLimitGift, OnRefreshLimitGift);
            GameEntry.Event.Unsubscribe(UIEvent.CoinNotEnoughEvent, OnRefreshCoinNotEnough);
            GameEntry.Event.Unsubscribe(UIEvent.RefreshLimitGiftTime, OnRefreshLimitGiftTime);
            GameEntry.Event.Unsubscribe(UIEvent.FlyCoinAnimation, OnPlayCoinEffectEvent);
            GameEntry.Event.Unsubscribe(UIEvent.FlyDiamondAnimation, OnPlayDiamondEffectEvent);
            GameEntry.Event.Unsubscribe(UIEvent.DoubleValidTime, OnRefreshDoubleTime);
            GameEntry.Event.Unsubscribe(UIEvent.ResetGame, OnResetGame);

            GameEntry.Timer.Remove(noticeTimerId);
        }


        /// <summary>
        /// Opens the shop with no parameter and then asks the platform layer to query SKU details.
        /// </summary>
        private void OnClickStoreBtn()
        {
            GameEntry.UI.OpenWindow(UIInfo.UIShopWindow);
            PlatformManager.GetInstance().SDKQuerySkuDetails();
        }

        /// <summary>
        /// Opens the shop on its Recharge tab and also runs the SKU query. OnClickCoinBtn opens the
        /// Resources tab without that query.
        /// </summary>
        private void OnClickDiamondBtn()
        {
            UIShopWindow.ShowParam param = UIShopWindow.GetParam();
            param.type = UIShopWindow.EShopType.Recharge;
            GameEntry.UI.OpenWindow(UIInfo.UIShopWindow,param);
            PlatformManager.GetInstance().SDKQuerySkuDetails();
        }

        private void OnClickCoinBtn()
        {
            UIShopWindow.ShowParam param = UIShopWindow.GetParam();
            param.type = UIShopWindow.EShopType.Resources;
            GameEntry.UI.OpenWindow(UIInfo.UIShopWindow,param);
        }

        private void OnClickSetBtn()
        {
            GameEntry.UI.OpenWindow(UIInfo.UISetWindow);
        }

        private void OnClickZoomBtn()
        {
            GameEntry.UI.OpenWindow(UIInfo.UIZoomWindow);
        }

        private void OnClickPrestigeBtn()
        {
            GameEntry.UI.OpenWindow(UIInfo.UIPrestigeWindow);
        }

        private void OnClickN2OBtn()
        {
            GameEntry.UI.OpenWindow(UIInfo.UIDoubleWindow);
        }

        /// <summary>
        /// While this window's guide step is active, the time-travel window opens directly.
        /// Otherwise the shop opens on its TimeTravel tab.
        /// </summary>
        private void OnClickEngineBtn()
        {
            if (GameEntry.Model.GetModel<GuideModel>().IsGuiding(this))
            {
                GameEntry.UI.OpenWindow(UIInfo.UITimeTravelWindow);
            }
            else
            {
                UIShopWindow.ShowParam param = UIShopWindow.GetParam();
                param.type = UIShopWindow.EShopType.TimeTravel;
                GameEntry.UI.OpenWindow(UIInfo.UIShopWindow,param);
            }
        }

        private void OnClickSpinBtn()
        {
            GameEntry.UI.OpenWindow(UIInfo.UISpinWindow);
        }
        
        /// <summary>
        /// Only fires ClickGrowButton; whoever listens to that event does the work.
        /// </summary>
        private void OnClickGrowLevelBtn()
        {
            GameEntry.Event.Fire(this, UIEvent.ClickGrowButton);
        }

        /// <summary>
        /// Builds the floating "+amount" text and effect for a tap. The amount is ClickCoinProduce,
        /// added twice when double speed is on, so 250 becomes 500. This method does not change the
        /// coin balance itself; it fires ClickCoinButton at the end.
        /// </summary>
        private void OnClickProduceBtn()
        {
            double produceCount = m_GameModel.ClickCoinProduce;
            if (m_AccountModel.IsDoubleSpeed())
            {
                produceCount += m_GameModel.ClickCoinProduce;
            }
            
            // A pending hide timer is cancelled and the effect deactivated, so the activeSelf
            // check below turns it back on and restarts the tween. With rapid taps the effect
            // stays up until 500 after the last tap.
            if (CoinTimer > int.MinValue)
            {
                GameEntry.Timer.Remove(CoinTimer);
                CoinTimer = int.MinValue;
                UnityAPI.SetActive(m_CoinFXObj, false);
            }

            if (m_CoinFXObj.activeSelf == false)
            {
                UnityAPI.SetActive(m_CoinFXObj, true);
                m_CoinTween.DORestart();
            }
            // The callback clears CoinTimer back to int.MinValue, so a tap after it fires does not
            // try to remove a finished timer.
            CoinTimer = GameEntry.Timer.AddTimer(this, 500, () =>
            {
                UnityAPI.SetActive(m_CoinFXObj, false);
                CoinTimer = int.MinValue;
            });

            // The amount is wrapped in a rich-text color tag and shown as floating text at
            // m_ProduceFleetObj, typed as coin money.
            string strAddCoin = string.Format("<color=#F7A523>+{0}</color>", Utility.Common.FormatNumber(produceCount));
            UIManagerExtend.FleetText(GameEntry.UI,m_ProduceFleetObj.transform,strAddCoin,EMoneyType.Coin);
            
            GameEntry.Event.Fire(this, UIEvent.ClickCoinButton);
        }

        private void OnClickGiftBtn()
        {
            GameEntry.UI.OpenWindow(UIInfo.UIGiftShowWindow);
        }

        /// <summary>
        /// When no task can be claimed, the badge is hidden before the window opens. This clears
        /// the empty badge that ShowDayTaskCompleteCount shows on first open.
        /// </summary>
        private void OnClickDayTaskBtn()
        {
            var taskCountCanReward = m_dayTaskModel.GetTaskCountCanReward();

            if (taskCountCanReward <= 0)
            {
                UnityAPI.SetActive(m_DayTaskCountText.transform.parent, false);
            }
            
            GameEntry.UI.OpenWindow(UIInfo.UIDayTaskWindow);
        }
        
        /// <summary>
        /// 观看视频获取双倍奖励按钮
        /// </summary>
        private void OnClickVideoBtn()
        {
            OnClickStoreBtn();
        }


        /// <summary>
        /// Toggle handlers ignore the false call a toggle gets when it is switched off, so only the
        /// newly selected toggle triggers RefreshCarMenu.
        /// </summary>
        private void OnMainToggle(bool value)
        {
            if (value == false)
            {
                return;
            }
            RefreshCarMenu(0);
        }

        private void OnCarToggle(bool value)
        {
            if (value == false)
            {
                return;
            }
            RefreshCarMenu(1);
        }

        private void OnRefitToggle(bool value)
        {
            if (value == false)
            {
                return;
            }

            // Refit needs the current role at full level. Otherwise a toast is shown and the
            // previous toggle is turned back on. m_LastIndex still holds the previous panel here
            // because RefreshCarMenu has not run.
            if (!m_GameModel.CurrentRole.IsFullLevel())
            {
                UIManagerExtend.Toast(GameEntry.UI, 10066);
                m_SystemArray[m_LastIndex].isOn = true;
                return;
            }
            RefreshCarMenu(2);
        }

        private void OnUpgradeToggle(bool value)
        {
            if (value == false)
            {
                return;
            }
            RefreshCarMenu(3);
        }
        
        /// <summary>
        /// Records the index first, hides the previously shown panel and shows the new one.
        /// m_LastPart is null only before the first switch. Picking the same index again hides and
        /// reshows the same panel.
        /// </summary>
        private void RefreshCarMenu(int index)
        {
            m_LastIndex = index;
            if (m_LastPart != null)
            {
                m_LastPart.HideUI();
            }
            
            m_LastPart = m_MainPartList[index];
            m_LastPart.ShowUI();
        }


        /// <summary>
        /// The skill red dot is recomputed on every coin change, because whether an upgrade is
        /// affordable depends on the coin amount.
        /// </summary>
        private void RefreshCoin(object sender, GameEventArgs eventArgs)
        {

            Utility.UGUIAPI.SetText(m_CoinText, m_AccountModel.GetCurrentCoinStr());
            RefreshSkillRedDot();


        }

        private void RefreshDiamond(object sender, GameEventArgs eventArgs)
        {
            Utility.UGUIAPI.SetText(m_DiamondText, m_AccountModel.GetCurrentDiamondStr());
        }

        /// <summary>
        /// Fills the speed text through language entry 3, with the model's speed string as the
        /// argument.
        /// </summary>
        private void RefreshCoinProduceSpeed(object sender, GameEventArgs eventArgs)
        {
            Utility.UGUIAPI.SetLanguage(m_ProduceSpeedText, 3, m_GameModel.GetCoinProduceSpeedStr());
        }

        private void RefreshPrestigeValueText()
        {

        }

        /// <summary>
        /// RefreshSystemShow runs before the null-role check, so the panel row goes back to the
        /// main panel even when there is no current role. Only the name texts need a role.
        /// </summary>
        private void RefreshRole(object sender, GameEventArgs eventArgs)
        {
            RefreshRoleLevel(null, null);
            RefreshGrowLevel(null, null);
            RefreshSystemShow();

            var curRole = m_GameModel.CurrentRole;
            if (curRole == null)
            {
                return;
            }

            Utility.UGUIAPI.SetLanguage(m_CarNameText, curRole.GetRoleName());
            Utility.UGUIAPI.SetLanguage(m_CarName1Text, curRole.GetRoleName2());

        }

        private void RefreshSystemParts(object sender, GameEventArgs eventArgs)
        {
        }

        /// <summary>
        /// 切换到升级界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void RefreshSkillSystem(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", UIEvent.ShowSkillSystem);
                return;
            }

            SetGrowLevel(false);
            OnUpgradeToggle(true);
        }

        /// <summary>
        /// Maps the three grow levels to sprite names in m_MainAtlas and sets the sprite on
        /// m_GrowImage, with true passed as the third SetImage argument.
        /// </summary>
        private void RefreshGrowLevel(object sender, GameEventArgs eventArgs)
        {
            var textImg = string.Empty;
            switch (m_GameModel.GrowLevel)
            {
                case EGrowLevel.One:
                    textImg = "ui-zhujiemian-beishu";
                    break;
                case EGrowLevel.Ten:
                    textImg = "ui-zhujiemian-beishu01";
                    break;
                case EGrowLevel.Hundred:
                    textImg = "ui-zhujiemian-beishu02";
                    break;
            }
            var sprite = m_MainAtlas.GetSprite(textImg);
            UGUIAPI.SetImage(m_GrowImage,sprite, true);
        }

        private void RefreshRoleQualityLevel(object sender, GameEventArgs eventArgs)
        {
            RefreshSystemShow();
        }

        /// <summary>
        /// GetProgress gives a fraction that is shown as a percent. Below 0.1 it keeps one decimal
        /// by truncating: 0.0567 gives 56.7, then int 56, then 5.6, shown as "5.6". From 0.1 up it
        /// shows a whole percent, so 0.734 gives 73.
        /// </summary>
        private void RefreshRoleLevel(object sender, GameEventArgs eventArgs)
        {
            var curRole = m_GameModel.CurrentRole;
            if (curRole == null)
            {
                return;
            }

            float progress = curRole.GetProgress();
            float imageProcess = 0;
            if (progress < 0.1f)
            {
                imageProcess = (int)(progress * 1000) / 10f;
                Utility.UGUIAPI.SetLanguage(m_CarProgressText, 2, imageProcess.ToString("0.0"));
            }
            else
            {
                imageProcess = (int)(progress * 100);
                Utility.UGUIAPI.SetLanguage(m_CarProgressText, 2, imageProcess);
            }
        }

        /// <summary>
        /// 老虎机选中指定的部件 自动切换到指定部件界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void SwitchRoleSystem(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", UIEvent.SwitchRoleSystem);
                return;
            }
            var ne = eventArgs as EventData<int,int,int>;
            if (ne == null)
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", UIEvent.SwitchRoleSystem);
                return;
            }

            if (ne.DataT != m_GameModel.CurrentRole.Id)
            {
                return;
            }

            if (systemList == null)
            {
                return;
            }

            for (int i = 0, length = systemList.Count; i < length; i++)
            {
                if (systemList[i].Id != ne.DataK)
                {
                    continue;
                }
                currentPartIdx = ne.DataM;
                Utility.UGUIAPI.SetToggle(m_SystemArray[i], true);
                break;
            }
        }

        /// <summary>
        /// 解锁超频突破相关，需要解锁5个部件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void ShowPrestige(object sender, GameEventArgs eventArgs)
        {
            List<PartsData> partsDataList = m_PartModel.GetAll();

            bool open = false;
            int hasUnlockCount = 0;
            foreach (var part in partsDataList)
            {
                if (!part.IsLock)
                {
                    hasUnlockCount++;
                    if (hasUnlockCount >= 5)
                    {
                        open = true;
                        break;
                    }
                }
            }

            UnityAPI.SetActive(m_PrestigeBtn, open);
            // The current-run value is shown plus one with two decimals, so 0.5 becomes "1.50X".
            // The total is shown as is, with no offset.
            double prestigeValue = GameEntry.Model.GetModel<PrestigeModel>().GetPrestigeValueThisTime() + 1;
            UGUIAPI.SetText(m_PrestigeText, prestigeValue.ToString("F2") + "X");

            double prestigeValueTotal = GameEntry.Model.GetModel<PrestigeModel>().GetPrestigeValueTotal();
            UGUIAPI.SetText(m_PrestigeRText, prestigeValueTotal.ToString("F2") + "X");
        }

        /// <summary>
        /// 老虎机点击次数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void ShowSpinCount(object sender, GameEventArgs eventArgs)
        {
            int count = GameEntry.Model.GetModel<SpinModel>().GetSpinCount();
            UGUIAPI.SetText(m_SpinCountText, count);
            UnityAPI.SetActive(m_SpinCountText.transform.parent, count > 0);

        }

        private void OnGuideFinish(object sender, GameEventArgs eventArgs)
        {
            UnityAPI.SetActive(m_SpinBtn, m_GuideModel.IsFinish());
        }

        /// <summary>
        /// While a limit gift is showing, the video button belongs to OnRefreshLimitGift, so this
        /// method leaves it untouched. Otherwise the button shows only when the double count is
        /// above 0.
        /// </summary>
        private void OnRefreshDouble(object sender, GameEventArgs e)
        {
            bool showLimitGift = m_GiftModel.IsShowLimitGift();
            if (showLimitGift)
            {
                return;
            }
            int doubleCount = m_doubleFromADModel.GetDoubleCount();
            UnityAPI.SetActive(m_VideoBtn, doubleCount > 0);

            UGUIAPI.SetText(m_DoubleCountText, doubleCount);
        }

        /// <summary>
        /// On the first OnOpen the static flag is still true, so with nothing claimable the badge
        /// is shown with empty text. After that, or when count &gt; 0, the badge shows only for
        /// counts above 0, with the number. For example, 3 claimable tasks shows "3".
        /// </summary>
        private void ShowDayTaskCompleteCount(object sender, GameEventArgs e)
        {
            
            var taskCountCanReward = m_dayTaskModel.GetTaskCountCanReward();
            if (taskCountCanReward <= 0 && bTheFirstTimeOpen)
            {
                UnityAPI.SetActive(m_DayTaskCountText.transform.parent, true);
                UGUIAPI.SetText(m_DayTaskCountText, string.Empty);
            }
            else
            {
                UnityAPI.SetActive(m_DayTaskCountText.transform.parent, taskCountCanReward > 0);
                UGUIAPI.SetText(m_DayTaskCountText, taskCountCanReward);
            }
        }

        /// <summary>
        /// The gift and video buttons never show together. With a limit gift active, the gift
        /// button and its timer text appear. Otherwise the video button follows the ad double
        /// count, as in OnRefreshDouble.
        /// </summary>
        private void OnRefreshLimitGift(object sender, GameEventArgs eventArgs)
        {
            bool showLimitGift = m_GiftModel.IsShowLimitGift();
            if (showLimitGift)
            {
                UnityAPI.SetActive(m_GiftBtn, true);
                UnityAPI.SetActive(m_VideoBtn, false);
                OnRefreshLimitGiftTime(null, null);
            }
            else
            {
                UnityAPI.SetActive(m_GiftBtn, false);
                int doubleCount = m_doubleFromADModel.GetDoubleCount();
                UnityAPI.SetActive(m_VideoBtn, doubleCount > 0);
            }
        }

        /// <summary>
        /// Uses the same restart pattern as OnClickProduceBtn, applied to m_CoinFXEObj with its own
        /// timer id, and both share m_CoinTween. The shortage sound is played with 60000 as the
        /// extra argument.
        /// </summary>
        private void OnRefreshCoinNotEnough(object sender, GameEventArgs eventArgs)
        {
            if (CoinErrorTimer > int.MinValue)
            {
                GameEntry.Timer.Remove(CoinErrorTimer);
                CoinErrorTimer = int.MinValue;
                UnityAPI.SetActive(m_CoinFXEObj, false);
            }

            if (m_CoinFXEObj.activeSelf == false)
            {
                UnityAPI.SetActive(m_CoinFXEObj, true);
                m_CoinTween.DORestart();
            }
            CoinErrorTimer = GameEntry.Timer.AddTimer(this, 500, () =>
            {
                UnityAPI.SetActive(m_CoinFXEObj, false);
                CoinErrorTimer = int.MinValue;
            });
            
            SoundManagerExtend.PlaySound(
                GameEntry.Sound,
                SoundDefine.EnergyNotEnough,
                60000
            );
        }

        /// <summary>
        /// Shows the time of the first limit-time gift only. An empty list leaves the previous text
        /// in place.
        /// </summary>
        private void OnRefreshLimitGiftTime(object sender, GameEventArgs eventArgs)
        {
            List<GiftData> limitTimeGift = m_GiftModel.GetLimitTimeGift();
            if (limitTimeGift.Count > 0)
            {
                UGUIAPI.SetText(m_GiftTimeText, limitTimeGift[0].GetTimeLimitStr());
            }
        }

        /// <summary>
        /// Expects EventData&lt;int, Vector3&gt;, with DataK as the start position. A ParamData
        /// from ReferencePool is filled with item 1 and a fixed count of 10000, ignoring DataT, and
        /// aimed at the coin icon, then passed to the reward window.
        /// </summary>
        private void OnPlayCoinEffectEvent(object sender, GameEventArgs eventArgs)
        {
            EventData<int, Vector3> eventData = eventArgs as EventData<int, Vector3>;
            if (eventData == null)
                return;
            var activeFlyCoin = ReferencePool.Acquire<UIRewardWindow.ParamData>();
            activeFlyCoin.ItemId = 1;
            activeFlyCoin.ItemCount = 10000;
            activeFlyCoin.fromPos = eventData.DataK;
            activeFlyCoin.toPos = m_CoinImage.transform.position;
            GameEntry.UI.OpenWindow(UIInfo.UIRewardWindow,activeFlyCoin);
        }

        /// <summary>
        /// Same as the coin version, but with item 2, the count taken from DataT, and the diamond
        /// icon as the target.
        /// </summary>
        private void OnPlayDiamondEffectEvent(object sender, GameEventArgs eventArgs)
        {
            EventData<int, Vector3> eventData = eventArgs as EventData<int,Vector3>;
            if (eventData == null)
                return;
            var activeFlyCoin = ReferencePool.Acquire<UIRewardWindow.ParamData>();
            activeFlyCoin.ItemId = 2;
            activeFlyCoin.ItemCount = eventData.DataT;
            activeFlyCoin.fromPos = eventData.DataK;
            activeFlyCoin.toPos = m_DiamondImage.transform.position;
            GameEntry.UI.OpenWindow(UIInfo.UIRewardWindow,activeFlyCoin);
        }

        /// <summary>
        /// A positive double-speed time is shown as formatted time. Zero or a negative value shows
        /// language entry 10022 instead.
        /// </summary>
        private void OnRefreshDoubleTime(object sender, GameEventArgs eventArgs)
        {
            int doubleSpeedTime = m_AccountModel.GetDoubleSpeedTime();
            if (doubleSpeedTime > 0)
            {
                UGUIAPI.SetText(m_N2OText, Utility.Common.FormatTime((uint)doubleSpeedTime));
            }
            else
            {
                UGUIAPI.SetLanguage(m_N2OText, 10022);
            }
        }

        /// <summary>
        /// Resets the position of each of the four sub-panels, including ones not currently shown.
        /// </summary>
        private void OnResetGame(object sender, GameEventArgs eventArgs)
        {
            foreach (var part in m_MainPartList)
            {
                part.ResetPosition();
            }
        }

        /// <summary>
        /// Picks a random information entry and resolves it through SetLanguage, reads back the
        /// localized text, clears the label and animates the same text back in over one second. The
        /// read must come after SetLanguage and before the clear.
        /// </summary>
        private void RefreshNoticeInfo()
        {
            var informationId = GameEntry.Table.Information.RandomInformation();
            UGUIAPI.SetLanguage(m_NoticeText, informationId);
            var contentText = m_NoticeText.text;
            UGUIAPI.SetText(m_NoticeText, string.Empty);
            DOTweenModuleUI.DOText(m_NoticeText, contentText, 1f);
        }

        /// <summary>
        /// Turns on the first toggle and calls OnMainToggle directly, so panel 0 is shown even if
        /// the toggle's own callback does not fire.
        /// </summary>
        private void RefreshSystemShow()
        {
            UGUIAPI.SetToggle(m_SystemArray[0], true);
            OnMainToggle(true);
        }

        private void SetGrowLevel(bool active)
        {
        }

        /// <summary>
        /// The dot shows when at least one listed skill exists, is unlocked, has a cost above 0,
        /// belongs to the current role, is not at full level, and GetCoinProduce is at least its
        /// cost. For example, a cost of 800 against 1000 turns the dot on, and the loop stops at
        /// the first such skill.
        /// </summary>
        private void RefreshSkillRedDot()
        {
            bool canShowDotImage = false;
            SkillData data = null;
            int currentRoleId = m_GameModel.CurrentRole.Id;
            foreach (var id in m_SkillIds)
            {
                data = m_SkillModel.Get(id);
                if (data == null)
                {
                    continue;
                }

                if (data.IsLock == true)
                {
                    continue;
                }

                if (data.GetUpgradeCost() <= 0)
                {
                    continue;
                }

                if (data.GetRoleId() != currentRoleId)
                {
                    continue;
                }

                if (data.IsFullLevel() == true)
                {
                    continue;
                }

                if (m_AccountModel.GetCoinProduce() >= data.GetUpgradeCost())
                {
                    canShowDotImage = true;
                    break;
                }
            }

            UnityAPI.SetActive(m_SkillDotImage, canShowDotImage);
        }

        /// <summary>
        /// Widget references filled by InitWidget from baseBridge and cleared by DestroyWidget.
        /// </summary>
        protected Text m_CoinText
        {
            get;
            private set;
        }

        protected Text m_PrestigeRText
        {
            get;
            private set;
        }

        protected Text m_ProduceSpeedText
        {
            get;
            private set;
        }

        protected Text m_DiamondText
        {
            get;
            private set;
        }

        protected Text m_PrestigeText
        {
            get;
            private set;
        }

        protected Text m_N2OText
        {
            get;
            private set;
        }

        protected Text m_SpinCountText
        {
            get;
            private set;
        }

        protected Text m_GrowLevelText
        {
            get;
            private set;
        }

        protected Text m_NoticeText
        {
            get;
            private set;
        }

        protected Text m_CarNameText
        {
            get;
            private set;
        }

        protected Text m_CarName1Text
        {
            get;
            private set;
        }

        protected Text m_CarProgressText
        {
            get;
            private set;
        }

        protected Text m_DayTaskCountText
        {
            get;
            private set;
        }

        protected Text m_DoubleCountText
        {
            get;
            private set;
        }

        protected Text m_GiftTimeText
        {
            get;
            private set;
        }

        protected Image m_CoinImage
        {
            get;
            private set;
        }

        protected Image m_DiamondImage
        {
            get;
            private set;
        }

        protected Image m_SkillDotImage
        {
            get;
            private set;
        }

        protected Image m_GrowImage
        {
            get;
            private set;
        }

        protected Button m_StoreBtn
        {
            get;
            private set;
        }

        protected Button m_DiamondBtn
        {
            get;
            private set;
        }

        protected Button m_SetBtn
        {
            get;
            private set;
        }

        protected Button m_ZoomBtn
        {
            get;
            private set;
        }

        protected Button m_PrestigeBtn
        {
            get;
            private set;
        }

        protected Button m_N2OBtn
        {
            get;
            private set;
        }

        protected Button m_EngineBtn
        {
            get;
            private set;
        }

        protected Button m_SpinBtn
        {
            get;
            private set;
        }

        protected Button m_GrowLevelBtn
        {
            get;
            private set;
        }

        protected Button m_ProduceBtn
        {
            get;
            private set;
        }

        protected Button m_CoinBtn
        {
            get;
            private set;
        }

        protected Button m_DayTaskBtn
        {
            get;
            private set;
        }

        protected Button m_GiftBtn
        {
            get;
            private set;
        }

        protected Button m_VideoBtn
        {
            get;
            private set;
        }

        protected Toggle m_MainToggle
        {
            get;
            private set;
        }

        protected Toggle m_CarToggle
        {
            get;
            private set;
        }

        protected Toggle m_RefitToggle
        {
            get;
            private set;
        }

        protected Toggle m_UpgradeToggle
        {
            get;
            private set;
        }

        protected GameObject m_ContentObj
        {
            get;
            private set;
        }

        protected GameObject m_ProduceFleetObj
        {
            get;
            private set;
        }

        protected GameObject m_CoinFXObj
        {
            get;
            private set;
        }
        
        protected GameObject m_CoinFXEObj
        {
            get;
            private set;
        }

        protected GameObject m_UiPartListBehaviourObj
        {
            get;
            private set;
        }

        protected GameObject m_UiCarListBehaviourObj
        {
            get;
            private set;
        }

        protected GameObject m_UiRefitListBehaviourObj
        {
            get;
            private set;
        }

        protected GameObject m_UiUpgradeListBehaviourObj
        {
            get;
            private set;
        }

        protected SpriteAtlas m_MainAtlas
        {
            get;
            private set;
        }

        protected DOTweenAnimation m_CoinTween
        {
            get;
            private set;
        }

        /// <summary>
        /// Binds widgets by position in baseBridge's arrays: 15 texts, 4 images, 14 buttons, 4
        /// toggles, 4 child objects, 4 prefabs, one atlas and one tween. Each index must match the
        /// order the bridge lists them in, or the wrong widget is driven.
        /// </summary>
        protected override void InitWidget()
        {
            base.InitWidget();
            m_CoinText = baseBridge.Texts[0];
            m_PrestigeRText = baseBridge.Texts[1];
            m_ProduceSpeedText = baseBridge.Texts[2];
            m_DiamondText = baseBridge.Texts[3];
            m_PrestigeText = baseBridge.Texts[4];
            m_N2OText = baseBridge.Texts[5];
            m_SpinCountText = baseBridge.Texts[6];
            m_GrowLevelText = baseBridge.Texts[7];
            m_NoticeText = baseBridge.Texts[8];
            m_CarNameText = baseBridge.Texts[9];
            m_CarName1Text = baseBridge.Texts[10];
            m_CarProgressText = baseBridge.Texts[11];
            m_DayTaskCountText = baseBridge.Texts[12];
            m_DoubleCountText = baseBridge.Texts[13];
            m_GiftTimeText = baseBridge.Texts[14];
            m_CoinImage = baseBridge.Images[0];
            m_DiamondImage = baseBridge.Images[1];
            m_SkillDotImage = baseBridge.Images[2];
            m_GrowImage = baseBridge.Images[3];
            m_StoreBtn = baseBridge.Buttons[0];
            m_DiamondBtn = baseBridge.Buttons[1];
            m_SetBtn = baseBridge.Buttons[2];
            m_ZoomBtn = baseBridge.Buttons[3];
            m_PrestigeBtn = baseBridge.Buttons[4];
            m_N2OBtn = baseBridge.Buttons[5];
            m_EngineBtn = baseBridge.Buttons[6];
            m_SpinBtn = baseBridge.Buttons[7];
            m_GrowLevelBtn = baseBridge.Buttons[8];
            m_ProduceBtn = baseBridge.Buttons[9];
            m_CoinBtn = baseBridge.Buttons[10];
            m_DayTaskBtn = baseBridge.Buttons[11];
            m_GiftBtn = baseBridge.Buttons[12];
            m_VideoBtn = baseBridge.Buttons[13];
            m_MainToggle = baseBridge.Toggles[0];
            m_CarToggle = baseBridge.Toggles[1];
            m_RefitToggle = baseBridge.Toggles[2];
            m_UpgradeToggle = baseBridge.Toggles[3];
            m_ContentObj = baseBridge.ChildObjects[0];
            m_ProduceFleetObj = baseBridge.ChildObjects[1];
            m_CoinFXObj = baseBridge.ChildObjects[2];
            m_CoinFXEObj = baseBridge.ChildObjects[3];
            m_UiPartListBehaviourObj = baseBridge.Prefabs[0];
            m_UiCarListBehaviourObj = baseBridge.Prefabs[1];
            m_UiRefitListBehaviourObj = baseBridge.Prefabs[2];
            m_UiUpgradeListBehaviourObj = baseBridge.Prefabs[3];
            m_MainAtlas = baseBridge.SpriteAtlas[0];
            m_CoinTween = baseBridge.DOTweenAnimations[0];
        }

        /// <summary>
        /// Drops every widget reference set in InitWidget, so nothing set there outlives the
        /// widgets.
        /// </summary>
        protected override void DestroyWidget()
        {
            base.DestroyWidget();
            m_CoinText = null;
            m_PrestigeRText = null;
            m_ProduceSpeedText = null;
            m_DiamondText = null;
            m_PrestigeText = null;
            m_N2OText = null;
            m_SpinCountText = null;
            m_GrowLevelText = null;
            m_NoticeText = null;
            m_CarNameText = null;
            m_CarName1Text = null;
            m_CarProgressText = null;
            m_DayTaskCountText = null;
            m_DoubleCountText = null;
            m_GiftTimeText = null;
            m_CoinImage = null;
            m_DiamondImage = null;
            m_SkillDotImage = null;
            m_GrowImage = null;
            m_StoreBtn = null;
            m_DiamondBtn = null;
            m_SetBtn = null;
            m_ZoomBtn = null;
            m_PrestigeBtn = null;
            m_N2OBtn = null;
            m_EngineBtn = null;
            m_SpinBtn = null;
            m_GrowLevelBtn = null;
            m_ProduceBtn = null;
            m_CoinBtn = null;
            m_DayTaskBtn = null;
            m_GiftBtn = null;
            m_VideoBtn = null;
            m_MainToggle = null;
            m_CarToggle = null;
            m_RefitToggle = null;
            m_UpgradeToggle = null;
            m_ContentObj = null;
            m_ProduceFleetObj = null;
            m_CoinFXObj = null;
            m_CoinFXEObj = null;
            m_UiPartListBehaviourObj = null;
            m_UiCarListBehaviourObj = null;
            m_UiRefitListBehaviourObj = null;
            m_UiUpgradeListBehaviourObj = null;
            m_MainAtlas = null;
            m_CoinTween = null;
        }


        #region Event Func

        /// <summary>
        /// Compares the clicked object against each button in turn and runs the first match. An
        /// object that is none of them is ignored.
        /// </summary>
        public void OnClick(GameObject button)
        {
            if(button == m_StoreBtn.gameObject)
            {
                OnClickStoreBtn();
                return;
            }
            if(button == m_DiamondBtn.gameObject)
            {
                OnClickDiamondBtn();
                return;
            }
            if(button == m_SetBtn.gameObject)
            {
                OnClickSetBtn();
                return;
            }
            if(button == m_ZoomBtn.gameObject)
            {
                OnClickZoomBtn();
                return;
            }
            if(button == m_PrestigeBtn.gameObject)
            {
                OnClickPrestigeBtn();
                return;
            }
            if(button == m_N2OBtn.gameObject)
            {
                OnClickN2OBtn();
                return;
            }
            if(button == m_EngineBtn.gameObject)
            {
                OnClickEngineBtn();
                return;
            }
            if(button == m_SpinBtn.gameObject)
            {
                OnClickSpinBtn();
                return;
            }
            if(button == m_GrowLevelBtn.gameObject)
            {
                OnClickGrowLevelBtn();
                return;
            }
            if(button == m_ProduceBtn.gameObject)
            {
                OnClickProduceBtn();
                return;
            }
            if(button == m_CoinBtn.gameObject)
            {
                OnClickCoinBtn();
                return;
            }
            if(button == m_DayTaskBtn.gameObject)
            {
                OnClickDayTaskBtn();
                return;
            }
            if(button == m_GiftBtn.gameObject)
            {
                OnClickGiftBtn();
                return;
            }
            if(button == m_VideoBtn.gameObject)
            {
                OnClickVideoBtn();
                return;
            }
        }
        
        /// <summary>
        /// Routes each toggle change with its isSelected value, so the per-toggle handlers decide
        /// whether to ignore deselection.
        /// </summary>
        public void OnSelect(GameObject toggle, bool isSelected)
        {
            if(toggle == m_MainToggle.gameObject)
            {
                OnMainToggle(isSelected);
                return;
            }
            if(toggle == m_CarToggle.gameObject)
            {
                OnCarToggle(isSelected);
                return;
            }
            if(toggle == m_RefitToggle.gameObject)
            {
                OnRefitToggle(isSelected);
                return;
            }
            if(toggle == m_UpgradeToggle.gameObject)
            {
                OnUpgradeToggle(isSelected);
                return;
            }
        }
        #endregion
    }
}
