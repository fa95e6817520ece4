/*
 * Applies skill upgrades sent as UpgradeSkill events. The account model is cached in OnInit, and
 * the handler is subscribed only between OnEnter and OnExit. For each event, the handler looks up
 * the skill in SkillModel, adds the requested levels and charges any positive coin cost.
 */
using Framework.Runtime;
using Framework.Runtime.Modules;

namespace GameMain.Runtime.Modules.Control.Skill
{
    /// <summary>
    /// 技能属性控制器
    /// </summary>
    public class SkillAttrControl : ControlBase
    {
        private AccountModel m_AccountModel;

        public SkillAttrControl()
        {
        }

        protected override void OnInit()
        {
            base.OnInit();

            // This is cached in OnInit, so it is already set when OnEnter subscribes the handler.
            m_AccountModel = GameEntry.Model.GetModel<AccountModel>();
        }

        /// <summary>
        /// 控制器进入
        /// </summary>
        protected override void OnEnter()
        {
            base.OnEnter();

            GameEntry.Event.Subscribe(EventID.UpgradeSkill, OnSkillUpgradeMessage);
        }

        protected override void OnExit()
        {
            base.OnExit();

            GameEntry.Event.Unsubscribe(EventID.UpgradeSkill, OnSkillUpgradeMessage);
        }

        private void OnSkillUpgradeMessage(object sender, GameEventArgs eventArgs)
        {
            if (eventArgs == null)
            {
                GameEntry.Logger.Error("{0} 事件参数为空", EventID.UpgradeSkill);
                return;
            }

            // The event carries the skill id, the number of levels to add and a coin cost as a
            // float.
            var eventData = eventArgs as EventData<int, int, float>;
            if (eventData == null)
            {
                GameEntry.Logger.Error("{0} 事件参数类型错误", EventID.UpgradeSkill);
                return;
            }

            var skillModel = GameEntry.Model.GetModel<SkillModel>();
            var skillData = skillModel.Get(eventData.DataT);
            if (skillData == null)
            {
                GameEntry.Logger.Error("技能Id:{0} 无效", eventData.DataT);
                return;
            }

            skillData.AddLevel(eventData.DataK);

            // The cost is charged only when positive, and only after the level was added. For
            // example, (5, 1, 200) raises skill 5 by one level and charges 200 coin, while a cost
            // of 0 upgrades for free.
            if (eventData.DataM > 0)
            {
                m_AccountModel.AddCoinCost(eventData.DataM);
            }
        }
    }
}
