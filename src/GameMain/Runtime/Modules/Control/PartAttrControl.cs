/*
 * Applies part level-ups and skill buffs. OnUpgradeMessage takes a part id and a requested level
 * count and clamps the count to the part's maximum. It then charges coins for the whole batch,
 * raises the role level, and picks a sound for reaching half level, full level, a finished system
 * or a finished role. OnRefreshPartSkillLevel recomputes a part's skill buffer and asks for its
 * production and the coin production speed to be refreshed. The models are cached in OnInit, and
 * the handlers run only between OnEnter and OnExit.
 */
using System;
using System.Collections.Generic;
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Table;

namespace GameMain.Runtime.Modules.Control
{
    public class PartAttrControl : ControlBase
    {
        private PartsModel   m_PartsModel;
        private AccountModel m_AccountModel;
        
        protected override void OnInit()
        {
            base.OnInit();
            m_PartsModel = GameEntry.Model.GetModel<PartsModel>();
            m_AccountModel = GameEntry.Model.GetModel<AccountModel>();
        }

        protected override void OnEnter()
        {
            base.OnEnter();
            GameEntry.Event.Subscribe(EventID.UpdatePartLevel, this.OnUpgradeMessage);
            GameEntry.Event.Subscribe(EventID.RefreshPartSkillLevel, this.OnRefreshPartSkillLevel);
        }

        protected override void OnExit()
        {
            base.OnExit();
            GameEntry.Event.Unsubscribe(EventID.UpdatePartLevel, this.OnUpgradeMessage);
            GameEntry.Event.Unsubscribe(EventID.RefreshPartSkillLevel, this.OnRefreshPartSkillLevel);
        }
        
        private void OnUpgradeMessage(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", EventID.UpdatePartLevel);
                return;
            }

            if (!(eventArgs is EventData<int, int> eventData))
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", EventID.UpdatePartLevel);
                return;
            }

            // DataT is the part id and DataK the requested count; MainUIClickControl sends the
            // grow level's integer value as that count.
            int partId    = eventData.DataT;
            int upgradeNumber = eventData.DataK;
            PartsData partsData = m_PartsModel.Get(partId);
            if (partsData == null)
            {
                GameEntry.Logger.Error("无效的部件Id {0}", partId);
                return;
            }

            // 是否解锁
            if (partsData.IsLock)
            {
                GameEntry.Event.Fire(this, UIEvent.LogicError, LogicError.PartLock);
                return;
            }
            
            if (partsData.IsFullLevel())
            {
                GameEntry.Event.Fire(this, UIEvent.LogicError,  LogicError.PartFullLevel);
                return;
            }
            
            // Clamps to the levels left, e.g. level 95 of 100 with a request of 10 upgrades by 5.
            int upgradeCount = upgradeNumber;
            // 检测是否超过最大等级
            if (partsData.CurrentLevel + upgradeCount > partsData.GetMaxLevel())
            {
                upgradeCount = partsData.GetMaxLevel() - partsData.CurrentLevel;
            }

            // 检测升级条件
            double coinCount = this.m_AccountModel.GetCurrentCoin();
            // The per-level cost is turned into ulong and multiplied by the clamped count, e.g. 20
            // per level for 5 levels costs 100. If coins fall short, the whole batch is refused
            // and no partial upgrade happens.
            ulong upgradeCost = (ulong)partsData.GetUpgradeCost() * (ulong)upgradeCount;
            if (coinCount < upgradeCost)
            {
                GameEntry.Event.Fire(this, UIEvent.CoinNotEnoughEvent);
                GameEntry.Event.Fire(this, UIEvent.LogicError, LogicError.CoinNotEnough);
                return;
            }
            
            // The level, the coin cost and the role-level event come only after every check has
            // passed.
            partsData.AddLevel(upgradeCount);
            this.m_AccountModel.AddCoinCost(upgradeCost);
            // 刷新主角属性
            GameEntry.Event.Fire(this, EventID.UpdateRoleLevel, partsData.RoleId, upgradeCount);
            
            SoundDefine soundDefine = SoundDefine.None;
            
            // 完成体系 / 角色 
            int currentLevel = partsData.CurrentLevel;
            int maxLevel = partsData.GetMaxLevel();
            // Completion is judged on the level after this upgrade.
            if (currentLevel >= maxLevel)
            {
                List<PartsData> partList = m_PartsModel.GetAll();
                bool isCompleteSys = true;
                bool isCompleteRole = true;
                // Scans parts of the same role whose quality is not above this part's. Any
                // unfinished one marks the role incomplete. An unfinished one in the same system
                // also marks the system incomplete, and the scan stops there because both answers
                // are known.
                foreach(PartsData p in partList)
                {
                    if (p.RoleId == partsData.RoleId && p.QualityLevel <= partsData.QualityLevel && !p.IsFullLevel())
                    {
                        isCompleteRole = false;
                        if (p.SystemId == partsData.SystemId)
                        {
                            isCompleteSys = false;
                            break;
                        }
                    }
                }

                // Role completion wins over system completion, which wins over this single part
                // reaching 100%.
                if (isCompleteRole)
                {
                    soundDefine = SoundDefine.RoleComplete;
                }else if(isCompleteSys)
                {
                    soundDefine = SoundDefine.SystemComplete;
                }
                else
                {
                    soundDefine = SoundDefine.Part100Percent;
                }
            }else if (currentLevel * 2 >= maxLevel
              && (currentLevel - upgradeCount) * 2 < maxLevel)
            {
                // Plays only on the upgrade that crosses half the maximum, e.g. max 100 going from
                // 45 to 55 gives 110 ≥ 100 and 90 < 100.
                soundDefine = SoundDefine.Part50Percent;
            }

            // A sound plays only when a branch above set a value greater than zero.
            if (soundDefine > 0)
            {
                GameEntry.Logger.Info("<color=green>PlaySouond : {0}</color>", soundDefine.ToString());
                GameEntry.Sound.PlaySound(soundDefine);
            }
        }

        private void OnRefreshPartSkillLevel(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", EventID.RefreshPartSkillLevel);
                return;
            }

            if (!(eventArgs is EventData<int, int> eventData))
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", EventID.RefreshPartSkillLevel);
                return;
            }

            // The part id is the second datum; the first is not read.
            int partId = eventData.DataK;
            PartsData partsData = m_PartsModel.Get(partId);
            if (partsData == null)
            {
                GameEntry.Logger.Error("部件Id: {0} 无效", partId);
                return;
            }

            // The buffer is recalculated before the two refresh events are fired.
            partsData.CalculateSkillBuffer();
            // 刷新部件生产量
            GameEntry.Event.Fire(this, UIEvent.RefreshPartProduce, partsData.RoleId, partsData.Id);
            // 刷新金币产量
            GameEntry.Event.Fire(this, EventID.UpdateCoinProduceSpeed);
        }
    }
}
