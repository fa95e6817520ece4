/*
 * Turns main-screen clicks into model changes and follow-up events. Coin clicks add click
 * production, part clicks ask for a part upgrade, and the grow button cycles the batch size. Skill
 * clicks are validated and then request an upgrade, and the guide time-travel click grants an
 * item. Both models are cached in OnInit and read by the handlers, which stay subscribed only
 * between OnEnter and OnExit. A skill whose upgrade cost is zero or less is paid for with an
 * advert; when that advert finishes, OnPlayAdvertFinish fires the free upgrade and shows a
 * coloured toast for the skill.
 */
using System;
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Modules.Custom;
using GameMain.Runtime.Table;

namespace GameMain.Runtime.Modules.Control.Main
{
    public class MainUIClickControl : ControlBase
    {
        /// <summary>
        /// Set in OnInit; the handlers read these fields, so OnInit has to run before OnEnter
        /// subscribes them.
        /// </summary>
        private GameModel        m_GameModel;
        private AccountModel     m_AcountModel;
        
        protected override void OnInit()
        {
            base.OnInit();
            this.m_GameModel    = GameEntry.Model.GetModel<GameModel>();
            this.m_AcountModel  = GameEntry.Model.GetModel<AccountModel>();
        }

        protected override void OnEnter()
        {
            base.OnEnter();
            
            // Each handler here is unsubscribed with the same delegate in OnExit; adding one
            // without the other leaves it running after exit.
            GameEntry.Event.Subscribe(UIEvent.ClickCoinButton   , this.OnClickCointButtonEvent);
            GameEntry.Event.Subscribe(UIEvent.ClickPartButton   , this.OnClickPartButtonEvent);
            GameEntry.Event.Subscribe(UIEvent.ClickGrowButton   , this.OnClickGrowButtonEvent);
            GameEntry.Event.Subscribe(UIEvent.ClickSkillButton  , this.OnClickSkillButtonEvent);
            GameEntry.Event.Subscribe(EventID.PlayAdvertFinish  , this.OnPlayAdvertFinish);
            GameEntry.Event.Subscribe(UIEvent.GuideClickTimeTravel, this.OnClickTimeTravelButtonEvent);
        }

        protected override void OnExit()
        {
            base.OnExit();
            
            GameEntry.Event.Unsubscribe(UIEvent.ClickCoinButton   , this.OnClickCointButtonEvent);
            GameEntry.Event.Unsubscribe(UIEvent.ClickPartButton   , this.OnClickPartButtonEvent);
            GameEntry.Event.Unsubscribe(UIEvent.ClickGrowButton   , this.OnClickGrowButtonEvent);
            GameEntry.Event.Unsubscribe(UIEvent.ClickSkillButton  , this.OnClickSkillButtonEvent);
            GameEntry.Event.Unsubscribe(EventID.PlayAdvertFinish  , this.OnPlayAdvertFinish);
            GameEntry.Event.Unsubscribe(UIEvent.GuideClickTimeTravel, this.OnClickTimeTravelButtonEvent);
        }
        
        /// <summary>
        /// Adds one click's coin production to the account, doubled while the account is at double
        /// speed, then asks the UI to refresh the shown production.
        /// </summary>
        private void OnClickCointButtonEvent(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", UIEvent.ClickCoinButton);
                return;
            }
            ulong coinProduce = this.m_GameModel.ClickCoinProduce;
            if (this.m_AcountModel.IsDoubleSpeed())
            {
                // Doubles by adding the value to itself, e.g. a click produce of 25 becomes 50.
                coinProduce += coinProduce;
            }
            this.m_AcountModel.AddCoinProduce(coinProduce);
            
            GameEntry.Event.Fire(this, UIEvent.RefreshCoinProduce);
        }

        private void OnClickPartButtonEvent(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", UIEvent.ClickPartButton);
                return;
            }

            // The payload must be EventData<int> carrying the part id; any other args type is
            // logged and dropped.
            if (!(eventArgs is EventData<int> eventData))
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", UIEvent.ClickPartButton);
                return;
            }
            
            int partId = eventData.Data;
            // The grow level's integer value becomes the second datum, which
            // PartAttrControl.OnUpgradeMessage reads as the number of levels to add.
            int growLevel = (int)this.m_GameModel.GrowLevel;
            GameEntry.Event.Fire(this, EventID.UpdatePartLevel, partId, growLevel);
        }

        private void OnClickGrowButtonEvent(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", UIEvent.ClickGrowButton);
                return;
            }

            // Starts at One, so a current level the switch does not list falls into the default
            // branch and resets the cycle to One.
            EGrowLevel growLevel = EGrowLevel.One;

            // Each press moves One to Ten, Ten to Hundred, and Hundred back to One.
            switch (this.m_GameModel.GrowLevel)
            {
                case EGrowLevel.One:
                    growLevel = EGrowLevel.Ten;
                    break;
                case EGrowLevel.Ten:
                    growLevel = EGrowLevel.Hundred;
                    break;
                case EGrowLevel.Hundred:
                    growLevel = EGrowLevel.One;
                    break;
                default:
                    break;
            }
            
            this.m_GameModel.RefreshRoleGrowLevel(growLevel);
        }

        /// <summary>
        /// Checks run in order: the skill must exist, be unlocked and not be at full level. Each
        /// failing check stops the chain with its own error. After that the handler either starts
        /// an advert or, if the coins cover the cost, fires UpgradeSkill for one level with the
        /// cost.
        /// </summary>
        private void OnClickSkillButtonEvent(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", UIEvent.ClickSkillButton);
                return;
            }

            if (!(eventArgs is EventData<int> eventData))
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", UIEvent.ClickSkillButton);
                return;
            }
            
            SkillModel skillModel = GameEntry.Model.GetModel<SkillModel>();
            SkillData  skillData  = skillModel.Get(eventData.Data);
            if (skillData == null)
            {
                GameEntry.Logger.Error("技能Id:{0} 无效", eventData.Data);
                return;
            }

            if (skillData.IsLock)
            {
                GameEntry.Event.Fire(this, UIEvent.LogicError, LogicError.SkillLockStatus);
                return;
            }

            if (skillData.IsFullLevel())
            {
                GameEntry.Event.Fire(this, UIEvent.LogicError, LogicError.SkillFullLevel);
                return;
            }
            
            // 升级
            float upgradeCost = skillData.GetUpgradeCost();
            // A cost of zero or less means the upgrade is paid by an advert; the upgrade itself is
            // fired later in OnPlayAdvertFinish at cost 0.
            if (upgradeCost <= 0)
            {
                // 播放视频
                GameEntry.Event.FireNow(this, EventID.PlayAdvertStart, skillData.Id);
                return;
            }
            
            // 检测升级条件
            double coinCount = this.m_AcountModel.GetCurrentCoin();
            // Coins are only compared here, not spent. For example, 80 coins against a cost of 120
            // raises both the shortage event and the logic error.
            if (coinCount < upgradeCost)
            {
                GameEntry.Event.Fire(this, UIEvent.CoinNotEnoughEvent);
                GameEntry.Event.Fire(this, UIEvent.LogicError, LogicError.CoinNotEnough);
                return;
            }
            
            GameEntry.Event.Fire(this, EventID.UpgradeSkill, skillData.Id, 1, upgradeCost);
        }
        
        /// <summary>
        /// Grants item 101 with an amount set to the integer in Define entry 31, using a pooled
        /// ItemInfo tagged as a guide source; the args are not read, so they are not checked.
        /// </summary>
        private void OnClickTimeTravelButtonEvent(object sender, GameEventArgs eventArgs)
        {
            int seconds = GameEntry.Table.Define.GetInt(31);
            
            ItemInfo info = ReferencePool.Acquire<ItemInfo>();
            info.Init(101, (ulong)seconds);
            
            GameEntry.Event.Fire(this, EventID.AddItem, info, EItemSource.Guide);
        }

        private void OnPlayAdvertFinish(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", EventID.PlayAdvertFinish);
                return;
            }

            if (!(eventArgs is EventData<object, int> eventData))
            {
                GameEntry.Logger.Error("{0} 事件参数类型", EventID.PlayAdvertFinish);
                return;
            }

            // Both this control and RefitAttrControl listen for PlayAdvertFinish; each acts only
            // on finishes whose first datum is itself.
            if (!eventData.DataT.Equals(this))
            {
                return;
            }
            
            // The upgrade is fired before the skill lookup, so a missing skill still gets the
            // upgrade event but no toast.
            GameEntry.Event.Fire(this, EventID.UpgradeSkill, eventData.DataK, 1, 0f);
            SkillModel skillModel = GameEntry.Model.GetModel<SkillModel>();
            SkillData skillData = skillModel.Get(eventData.DataK);
            if (skillData == null)
            {
                return;
            }

            // Stays empty for skill types not listed below, and also when the part is missing, so
            // the toast then holds only the colour tags.
            string content = string.Empty;

            switch (skillData.GetSkillType())
            {
                case ESkillType.OffLineProduce:
                    content = GameEntry.Table.Language.GetString(10034);
                    break;
                case ESkillType.OffLineTime:
                    content = GameEntry.Table.Language.GetString(10035);
                    break;
                case ESkillType.ClickCoinProduce:
                    if (skillData.CurrentLevel <= 13)
                    {
                        content = GameEntry.Table.Language.GetString(10036);
                    }
                    else
                    {
                        content = GameEntry.Table.Language.GetString(10037);
                    }
                    break;
                case ESkillType.PartSkillLevel:
                    PartsModel partModel = GameEntry.Model.GetModel<PartsModel>();
                    PartsData partData = partModel.Get(skillData.PartId);
                    if (partData != null)
                    {
                        var partName = GameEntry.Table.Language.GetString(partData.GetPartName());
                        content = GameEntry.Table.Language.GetString(10038, partName);
                    }
                    break;
            }

            // Wraps the text in a rich-text colour tag before the toast.
            content = $"<color=#FFB400FF>{content}</color>";
            
            GameEntry.UI.Toast(content);
        }
    }
}
