/*
 * Creates a new account on entry: it reads the default role id from define entry 1, checks that
 * the role table has that row, runs the account, guide, common-skill, limited-gift and role
 * creators, and on success changes to Login.
 */
using Framework.Runtime.Procedure;
using GameMain.Runtime.Modules.Control;
using GameMain.Runtime.Modules.Control.Account;
using GameMain.Runtime.Modules.Control.Guide;
using GameMain.Runtime.Modules.Control.Skill;
using GameMain.Runtime.Table;

namespace GameMain.Runtime.Procedure.Login
{
    public class ProcedureRegister : ProcedureBase
    {
        public override int Id { get { return ProcedureDefine.Register; } }
        protected override void OnEnter(object userData)
        {
            base.OnEnter(userData);

            int defaultRoleId = GameEntry.Table.Define.GetInt(1);
            Tab_Role roleTable = GameEntry.Table.Role[defaultRoleId];
            if (null == roleTable)
            {
                GameEntry.Logger.Error("账号创建时，角色Id:{0}不存在", defaultRoleId);
                // A missing role row stops registration before any creator runs, and the procedure
                // stays where it is with nothing to move it on.
                return;
            }

            GameEntry.Control.GetControl<AccountCreateControl>().Create(defaultRoleId);
            GameEntry.Control.GetControl<GuideCreateControl>().Create();
            GameEntry.Control.GetControl<SkillCreateControl>().CreateCommonSkill();
            GameEntry.Control.GetControl<LimitGiftControl>().Create();
            bool ret = GameEntry.Control.GetControl<RoleCreateControl>().Create(defaultRoleId);
            if (!ret)
            {
                GameEntry.Logger.Error("角色创建失败.....");
                // Role creation runs last, so on failure the earlier creators have already run and
                // their results stay.
                return;
            }
            GameEntry.Procedure.Change(ProcedureDefine.Login);
        }
    }
}
