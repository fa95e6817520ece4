/*
 * Loads every configuration table and counts the completion callbacks; OnExecute polls each frame
 * and, once the count reaches the table count, changes to LoadAsset.
 */
using Framework.Runtime.Procedure;

namespace GameMain.Runtime.Procedure.Launch
{
    public class ProcedureInitTable : ProcedureBase
    {
        private int MaxCount;
        private int CurCount;
        private bool IsFinish;
        public override int Id { get { return ProcedureDefine.InitTable; } }
        protected override void OnEnter(object userData)
        {
            base.OnEnter(userData);
            //初始化配置表
            CurCount = 0;
            IsFinish = false;
            MaxCount = 1;
            // Replaces the placeholder 1 with the real table count; with a count of 0 the first
            // OnExecute moves on at once.
            MaxCount = GameEntry.Table.GetTableCount();
            GameEntry.Table.LoadAllTables(LoadTableFinish);         
        }

        protected override void OnExecute(float elapseSeconds, float realElapseSeconds)
        {
            base.OnExecute(elapseSeconds, realElapseSeconds);
            // IsFinish keeps later frames from calling Change again.
            if (CurCount >= MaxCount && !IsFinish)
            {
                IsFinish = true;
                GameEntry.Procedure.Change(ProcedureDefine.LoadAsset);
            }
        }

        private void LoadTableFinish()
        {
            CurCount++;

        }
        
    }

}
