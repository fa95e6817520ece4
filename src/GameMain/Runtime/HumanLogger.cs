/*
 * Each method walks the RoleModel or SkillModel records once and joins one formatted entry per
 * match with commas. A model with no matching records gives an empty string.
 */
using System.Collections.Generic;

namespace GameMain.Runtime
{
    /// <summary>
    /// Builds the player-progress texts sent with the daily analytics report: robots finished,
    /// robots in progress (id:level/max) and every skill's level (id:level), comma-separated.
    /// </summary>
    public static class HumanLogger
    {
        public static string QueryFinishRole()
        {
            var ids = new List<string>();
            foreach (var role in GameEntry.Model.GetModel<RoleModel>().GetAll())
            {
                // Only unlocked roles count. Full-level ones go to this list and the rest to
                // QueryUnFinishRole, so no unlocked role appears in both.
                if (role.LockType == ELockType.UnLock && role.IsFullLevel())
                {
                    ids.Add(role.Id.ToString());
                }
            }

            return string.Join(",", ids);
        }

        public static string QueryUnFinishRole()
        {
            var roles = new List<string>();
            foreach (var role in GameEntry.Model.GetModel<RoleModel>().GetAll())
            {
                if (role.LockType == ELockType.UnLock && !role.IsFullLevel())
                {
                    // For example, role 3 at level 7 of 20 is written as 3:7/20.
                    roles.Add(string.Format("{0}:{1}/{2}", role.Id, role.CurrentLevel, role.MaxLevel));
                }
            }

            return string.Join(",", roles);
        }

        public static string QueryAllSkill()
        {
            var skills = new List<string>();
            foreach (var skill in GameEntry.Model.GetModel<SkillModel>().GetAll())
            {
                // Every skill is listed regardless of level; skill 5 at level 2 is written as 5:2.
                skills.Add(string.Format("{0}:{1}", skill.Id, skill.CurrentLevel));
            }

            return string.Join(",", skills);
        }
    }
}
