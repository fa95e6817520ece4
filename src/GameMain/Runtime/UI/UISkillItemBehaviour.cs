/*
 * Shows one skill upgrade card with its name, description, cost, produce line, icon and up to five
 * level bars, and switches between an affordable and an unaffordable upgrade button. ShowUI stores
 * the skill, subscribes six refresh events, starts an async atlas load for the icon and draws the
 * level and produce state. HideUI undoes each of these and clears the data, which every handler
 * and the atlas callback check before touching widgets. RefreshSkillLevel stores upgradeCost and
 * only then calls OnRefreshCoin, which compares it with the current coin to pick a button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;
using Framework.Runtime;
using Framework.Runtime.UI;

namespace GameMain.Runtime.UI
{
    public class UISkillItemBehaviour : UIBehaviour, IPointClick
    {
        /// <summary>
        /// Null whenever the card is hidden or was shown with no data; handlers return early on
        /// null.
        /// </summary>
        private SkillData m_SkillData;
        private AccountModel m_AccountModel;
        private Slider[] m_ArrSlider;
        /// <summary>
        /// Cost of the next level as last computed by RefreshSkillLevel; 0 when the upgrade costs
        /// nothing or the card is hidden.
        /// </summary>
        private double upgradeCost;
        /// <summary>
        /// Path of the atlas requested in ShowUI. It is also passed as the load's user data so the
        /// callback can release exactly that asset.
        /// </summary>
        private string m_AssetPath;
        protected Text m_CostText { get; private set; }
        protected Text m_CostDText { get; private set; }
        protected Text m_NameText { get; private set; }
        protected Text m_ProduceText { get; private set; }
        protected Text m_DescText { get; private set; }
        protected Image m_ItemImage { get; private set; }
        protected Image m_VideoImage { get; private set; }
        protected Image m_MoneyImage { get; private set; }
        protected Image m_VideoDImage { get; private set; }
        protected Image m_MoneyDImage { get; private set; }
        protected Button m_UseBtn { get; private set; }
        protected Button m_NoUseBtn { get; private set; }
        protected Slider m_Bar1Slider { get; private set; }
        protected Slider m_Bar2Slider { get; private set; }
        protected Slider m_Bar3Slider { get; private set; }
        protected Slider m_Bar4Slider { get; private set; }
        protected Slider m_Bar5Slider { get; private set; }
        protected GameObject m_FullLevelObj { get; private set; }

        protected override void OnInit()
        {
            base.OnInit();
            m_AccountModel = GameEntry.Model.GetModel<AccountModel>();
            // Collects the five bars so RefreshSkillLevel can index them: bar i stands for level
            // i+1.
            m_ArrSlider = new Slider[] 
                { 
                    m_Bar1Slider,
                    m_Bar2Slider,
                    m_Bar3Slider,
                    m_Bar4Slider,
                    m_Bar5Slider
                };
        }

        public void ShowUI(SkillData skillData)
        {
            m_SkillData = skillData;
            // A null skill logs an error and hides the card before any subscription is made. That
            // is why HideUI only unsubscribes when data is set.
            if (null == m_SkillData)
            {
                GameEntry.Logger.Error("技能数据为空!");
                Utility.UnityAPI.SetActive(baseWindow, false);
                return;
            }

            Utility.UnityAPI.SetActive(baseWindow, true);
            GameEntry.Event.Subscribe(UIEvent.RefreshCoinProduce, OnRefreshCoin);
            GameEntry.Event.Subscribe(UIEvent.RefreshSkillLevel, OnRefreshSkillLevel);
            GameEntry.Event.Subscribe(UIEvent.RefreshPartProduce, OnRefreshPartProduce);
            GameEntry.Event.Subscribe(UIEvent.RefreshCoinClickProduce, OnRefreshCoinClickProduce);
            GameEntry.Event.Subscribe(UIEvent.RefreshOffineProduce, OnRefreshOffineProduce);
            GameEntry.Event.Subscribe(UIEvent.RefreshOffineTime, OnRefreshOffineTime);
            // The atlas is chosen by the account's current role, not by the skill. If the table
            // has no such role, the path keeps its earlier value.
            var role = GameEntry.Table.Role[m_AccountModel.GetCurrentRoleId()];
            if (null != role)
            {
                m_AssetPath = Utility.TextAPI.Format("Atlas/{0}.spriteatlas", role.AtlasPath);
            }
            // The load completes later through LoadAtlasFinish, and by then the card may already
            // be hidden again.
            GameEntry.Resource.LoadAsset(m_AssetPath, typeof(SpriteAtlas), m_AssetPath, LoadAtlasFinish);

            // All bars start hidden. Only RefreshSkillLevel reveals them, and only for part-level
            // skills with at least two levels.
            foreach (var item in m_ArrSlider)
            {
                Utility.UnityAPI.SetActive(item, false);
            }
            // RefreshSkillLevel may call HideUI and clear the data; RefreshPartProduce then
            // returns at once.
            RefreshSkillLevel();
            RefreshPartProduce();
        }

        public void HideUI()
        {

            Utility.UnityAPI.SetActive(baseWindow, false);

            // Subscriptions exist only when ShowUI received non-null data, matching its early
            // return.
            if (null != m_SkillData)
            {
                GameEntry.Event.Unsubscribe(UIEvent.RefreshCoinProduce, OnRefreshCoin);
                GameEntry.Event.Unsubscribe(UIEvent.RefreshSkillLevel, OnRefreshSkillLevel);
                GameEntry.Event.Unsubscribe(UIEvent.RefreshPartProduce, OnRefreshPartProduce);
                GameEntry.Event.Unsubscribe(UIEvent.RefreshCoinClickProduce, OnRefreshCoinClickProduce);
                GameEntry.Event.Unsubscribe(UIEvent.RefreshOffineProduce, OnRefreshOffineProduce);
                GameEntry.Event.Unsubscribe(UIEvent.RefreshOffineTime, OnRefreshOffineTime);
            }
            // After this, late events and atlas callbacks find no data and do nothing.
            m_SkillData = null;
            if (!string.IsNullOrEmpty(m_AssetPath))
            {
                GameEntry.Resource.UnloadAsset(m_AssetPath);
            }
            m_AssetPath = null;
            upgradeCost = 0f;
    }

    public void RegisterGuide()
        {
            // Hands the affordable upgrade button to the guide model so a guide step can target
            // this card.
            GameEntry.Model.GetModel<GuideModel>().RegisterGuide(this, m_UseBtn.gameObject);
        }

        /// <summary>
        /// 使用技能点击技能
        /// </summary>
        private void OnClickUseBtn()
        {
            if (null == m_SkillData)
            {
                return;
            }

            // Opens the click-skill window anchored at the button, then broadcasts this skill's id
            // to listeners.
            GameEntry.UI.OpenWindow(UIInfo.UIClickSkillWindow, m_UseBtn.transform, null);

            GameEntry.Event.Fire(this, UIEvent.ClickSkillButton, m_SkillData.Id);
        }

        /// <summary>
        /// 使用技能点击技能
        /// </summary>
        private void OnClickNoUseBtn()
        {
            if (null == m_SkillData)
            {
                return;
            }

            // No upgrade happens here. The click only raises the not-enough-coin event and a
            // CoinNotEnough logic error.
            GameEntry.Event.Fire(this, UIEvent.CoinNotEnoughEvent);
            GameEntry.Event.Fire(this, UIEvent.LogicError, LogicError.CoinNotEnough);
        }

        /// <summary>
        /// 刷新技能等级
        /// </summary>
        private void RefreshSkillLevel()
        {
            // A maxed skill whose role id is 0 stays on screen with the full-level marker. A maxed
            // skill with any other role id hides the card.
            if (null == m_SkillData || (0 != m_SkillData.GetRoleId() && m_SkillData.IsFullLevel()))
            {
                //弹窗为空或当前技能已满级，关闭该界面
                HideUI();
                return;
            }

            Utility.UGUIAPI.SetLanguage(m_NameText, m_SkillData.GetName2());
            Utility.UGUIAPI.SetLanguage(m_DescText, m_SkillData.GetName());

            float cost = m_SkillData.GetUpgradeCost();
            // A cost of zero or less shows the video icons with blank cost text and stores 0, so
            // OnRefreshCoin finds any non-negative coin enough. A positive cost such as 1500 is
            // stored and shown formatted beside both money icons.
            if (cost <= 0)
            {
                upgradeCost = 0;
                Utility.UnityAPI.SetActive(m_VideoImage, true);
                Utility.UnityAPI.SetActive(m_MoneyImage, false);
                Utility.UGUIAPI.SetText(m_CostText, string.Empty);
                Utility.UnityAPI.SetActive(m_VideoDImage, true);
                Utility.UnityAPI.SetActive(m_MoneyDImage, false);
                Utility.UGUIAPI.SetText(m_CostDText, string.Empty);
            }
            else
            {
                upgradeCost = cost;
                Utility.UnityAPI.SetActive(m_VideoImage, false);
                Utility.UnityAPI.SetActive(m_MoneyImage, true);
                Utility.UGUIAPI.SetText(m_CostText, Utility.Common.FormatNumber(upgradeCost));
                Utility.UnityAPI.SetActive(m_VideoDImage, false);
                Utility.UnityAPI.SetActive(m_MoneyDImage, true);
                Utility.UGUIAPI.SetText(m_CostDText, Utility.Common.FormatNumber(upgradeCost));
            }

            // At full level both buttons are hidden and the marker is shown. Otherwise
            // OnRefreshCoin picks a button using the upgradeCost just set above.
            if (m_SkillData.IsFullLevel())
            {
                //已经满级
                Utility.UnityAPI.SetActive(m_UseBtn, false);
                Utility.UnityAPI.SetActive(m_NoUseBtn, false);
                Utility.UnityAPI.SetActive(m_FullLevelObj, true);
            }
            else
            {
                OnRefreshCoin(null, null);
                Utility.UnityAPI.SetActive(m_FullLevelObj, false);
            }

            if (m_SkillData.GetSkillType() == ESkillType.PartSkillLevel)
            {
                int maxLevel = m_SkillData.GetMaxLevel();
                // With fewer than two levels the bars are left untouched, so after ShowUI they
                // stay hidden.
                if (maxLevel < 2)
                {
                    return;
                }

                int currLevel = m_SkillData.CurrentLevel;
                // Example: maxLevel 4 and CurrentLevel 2 give bars 0 and 1 full, bars 2 and 3
                // shown empty and bar 4 hidden. Only five bars exist, so levels above five are not
                // drawn.
                for (int i = 0, max = m_ArrSlider.Length; i < max; i++)
                {
                    if (i < currLevel)
                    {
                        Utility.UnityAPI.SetActive(m_ArrSlider[i], true);
                        Utility.UGUIAPI.SetSlider(m_ArrSlider[i], 1f);
                    }
                    else if(i < maxLevel)
                    {
                        Utility.UnityAPI.SetActive(m_ArrSlider[i], true);
                        Utility.UGUIAPI.SetSlider(m_ArrSlider[i], 0f);
                    }
                    else
                    {
                        Utility.UnityAPI.SetActive(m_ArrSlider[i], false);
                    }
                }
            }
        }

        private void RefreshPartProduce()
        {
            if (null == m_SkillData)
            {
                return;
            }

            // Each skill type writes its own localized line, with its own text key and formatted
            // value. Types not listed leave the text unchanged.
            switch (m_SkillData.GetSkillType())
            {
                case ESkillType.OffLineProduce:
                    //离线收益
                    double offlineProduce = m_SkillData.GetProduce() / 100f;
                    Utility.UGUIAPI.SetLanguage(m_ProduceText, 10015, Utility.Common.FormatNumber(offlineProduce));
                    break;
                case ESkillType.OffLineTime:
                    //离线时间
                    long time = m_SkillData.GetProduce();
                    // The produce value is cast to uint for FormatTime.
                    Utility.UGUIAPI.SetLanguage(m_ProduceText, 10017, Utility.Common.FormatTime((uint)time));
                    break;
                case ESkillType.ClickCoinProduce:
                    //点击金币数
                    double clickProduce = GameEntry.Model.GetModel<GameModel>().ClickCoinProduce;
                    Utility.UGUIAPI.SetLanguage(m_ProduceText, 10019, Utility.Common.FormatNumber(clickProduce));
                    break;
                case ESkillType.PartSkillLevel:
                    //组件收益
                    PartsData partsData = GameEntry.Model.GetModel<PartsModel>().Get(m_SkillData.PartId);
                    if (null != partsData)
                    {
                        double produce = partsData.GetProduce();
                        Utility.UGUIAPI.SetLanguage(m_ProduceText, 10021, Utility.Common.FormatNumber(produce));
                    }
                    break;
            }
        }

        /// <summary>
        /// Atlas loads finish later, so the card may already be hidden; in that case HideUI has
        /// already released the atlas.
        /// </summary>
        private void LoadAtlasFinish(object asset, object userData)
        {
            SpriteAtlas sp = asset as SpriteAtlas;
            string path = userData as string;
            if (null == m_SkillData)
            {
                return;
            }
            if (null == sp)
            {
                // A failed load releases the requested path straight away.
                GameEntry.Resource.UnloadAsset(path);
                return;
            }

            var sprite = sp.GetSprite(m_SkillData.GetSkillIcon());
            // A sprite name missing from the atlas logs the path and makes the icon fully
            // transparent instead of leaving an older image visible.
            if (null == sprite)
            {
                GameEntry.Logger.Error("资源加载失败-{0}", path);
                Utility.UGUIAPI.SetAlpha(m_ItemImage, 0);
                return;
            }
            else
            {
                Utility.UGUIAPI.SetImage(m_ItemImage, sprite);
                // Alpha goes back to 1 because an earlier missing sprite may have set it to 0.
                Utility.UGUIAPI.SetAlpha(m_ItemImage, 1);
            }
        }

        private void OnRefreshSkillLevel(object sender, GameEventArgs eventArgs)
        {
            if (null == eventArgs)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", UIEvent.RefreshSkillLevel);
                return;
            }

            // Level events carry two ints; only DataT is matched against this skill's id.
            var e = eventArgs as EventData<int, int>;
            if (null == e)
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", UIEvent.RefreshSkillLevel);
                return;
            }

            if (null == m_SkillData || m_SkillData.Id != e.DataT)
            {
                return;
            }

            RefreshSkillLevel();
        }

        private void OnRefreshPartProduce(object sender, GameEventArgs eventArgs)
        {
            if (null == eventArgs)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", UIEvent.RefreshPartProduce);
                return;
            }

            var e = eventArgs as EventData<int, int>;
            if (null == e)
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", UIEvent.RefreshPartProduce);
                return;
            }

            // Produce events are matched by part id through DataK, so every card tied to that part
            // refreshes.
            if (null == m_SkillData || m_SkillData.PartId != e.DataK)
            {
                return;
            }

            RefreshPartProduce();
        }

        private void OnRefreshCoinClickProduce(object sender, GameEventArgs eventArgs)
        {
            if (null == eventArgs)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", UIEvent.RefreshCoinClickProduce);
                return;
            }

            // The coin-click, offline-produce and offline-time events each carry one int matched
            // against the skill id. All three only redraw the produce line.
            var e = eventArgs as EventData<int>;
            if (null == e)
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", UIEvent.RefreshCoinClickProduce);
                return;
            }

            if (null == m_SkillData || m_SkillData.Id != e.Data)
            {
                return;
            }

            RefreshPartProduce();
        }

        private void OnRefreshOffineProduce(object sender, GameEventArgs eventArgs)
        {
            if (null == eventArgs)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", UIEvent.RefreshOffineProduce);
                return;
            }

            var e = eventArgs as EventData<int>;
            if (null == e)
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", UIEvent.RefreshOffineProduce);
                return;
            }

            if (null == m_SkillData || m_SkillData.Id != e.Data)
            {
                return;
            }

            RefreshPartProduce();
        }

        private void OnRefreshOffineTime(object sender, GameEventArgs eventArgs)
        {
            if (null == eventArgs)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", UIEvent.RefreshOffineTime);
                return;
            }

            var e = eventArgs as EventData<int>;
            if (null == e)
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", UIEvent.RefreshOffineTime);
                return;
            }

            if (null == m_SkillData || m_SkillData.Id != e.Data)
            {
                return;
            }

            RefreshPartProduce();
        }

        private void OnRefreshCoin(object sender, GameEventArgs eventArgs)
        {
            // For a missing, locked or maxed skill, the buttons keep whatever state they already
            // have.
            if (null == m_SkillData || m_SkillData.IsLock || m_SkillData.IsFullLevel())
            {
                return;
            }

            double currCoin = m_AccountModel.GetCurrentCoin();
            // Equal counts as affordable: with upgradeCost 1500, exactly 1500 coin shows the use
            // button.
            if (currCoin >= upgradeCost)
            {
                Utility.UnityAPI.SetActive(m_UseBtn, true);
                Utility.UnityAPI.SetActive(m_NoUseBtn, false);
            }
            else
            {
                Utility.UnityAPI.SetActive(m_UseBtn, false);
                Utility.UnityAPI.SetActive(m_NoUseBtn, true);
            }
        }

        #region Widget Region

        protected override void InitWidget()
        {
            base.InitWidget();

            // Slot indices follow the bridge's order. Text 1 and images 3 and 4 form a second cost
            // display that RefreshSkillLevel updates together with the first.
            m_CostText = baseBridge.Texts[0];
            m_CostDText = baseBridge.Texts[1];
            m_NameText = baseBridge.Texts[2];
            m_ProduceText = baseBridge.Texts[3];
            m_DescText = baseBridge.Texts[4];
            m_ItemImage = baseBridge.Images[0];
            m_VideoImage = baseBridge.Images[1];
            m_MoneyImage = baseBridge.Images[2];
            m_VideoDImage = baseBridge.Images[3];
            m_MoneyDImage = baseBridge.Images[4];
            m_UseBtn = baseBridge.Buttons[0];
            m_NoUseBtn = baseBridge.Buttons[1];
            m_Bar1Slider = baseBridge.Sliders[0];
            m_Bar2Slider = baseBridge.Sliders[1];
            m_Bar3Slider = baseBridge.Sliders[2];
            m_Bar4Slider = baseBridge.Sliders[3];
            m_Bar5Slider = baseBridge.Sliders[4];
            m_FullLevelObj = baseBridge.ChildObjects[0];
        }

        protected override void DestroyWidget()
        {
            base.DestroyWidget();

            m_CostText = null;
            m_CostDText = null;
            m_NameText = null;
            m_ProduceText = null;
            m_DescText = null;
            m_ItemImage = null;
            m_VideoImage = null;
            m_MoneyImage = null;
            m_VideoDImage = null;
            m_MoneyDImage = null;
            m_UseBtn = null;
            m_NoUseBtn = null;
            m_Bar1Slider = null;
            m_Bar2Slider = null;
            m_Bar3Slider = null;
            m_Bar4Slider = null;
            m_Bar5Slider = null;
            m_FullLevelObj = null;
        }
        #endregion

        public void OnClick(GameObject button)
        {
            // Routes a click by comparing the clicked object with each button's GameObject; any
            // other object is ignored.
            if (button == m_UseBtn.gameObject)
            {
                OnClickUseBtn();
            }
            else if (button == m_NoUseBtn.gameObject)
            {
                OnClickNoUseBtn();
            }
        }
    }
}
