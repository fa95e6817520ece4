/*
 * Hall main procedure. On each entry it listens for guide completion and, once the guide is done,
 * hands off to the offline-reward procedure; OffLineReward then leads to EveryDayReward, which
 * returns here. On the first entry of this instance it also reports the user to the platform as
 * new, returning or first-of-day, using a launch timestamp stored in settings as DateTime ticks. A
 * ResetGame subscription made in OnInit lets a cleared game replay the reward chain.
 */
using Framework.Runtime;
using Framework.Runtime.Procedure;
using GameMain.Runtime.Modules.Control.Game;

namespace GameMain.Runtime.Procedure.Hall
{
    public class ProcedureMain : ProcedureBase
    {
        /// <summary>
        /// Cleared on the first entry, so the launch reporting runs once per procedure instance;
        /// ResetGame does not set it back.
        /// </summary>
        private bool firstLaunch = true;

        /// <summary>
        /// Ensures the offline-reward chain 10401 is started only once per game; later entries go
        /// straight through, and a cleared game (prestige or reset) runs it again.
        /// </summary>
        private bool bOffLineRewardCheched = false;

        private GuideModel m_GuideModel = null;

        public override int Id { get { return ProcedureDefine.HallMain; } }

        protected override void OnInit()
        {
            base.OnInit();
            // Subscribed in OnInit rather than OnEnter, so the reset is heard while
            // ProcedureClearGameData or any other procedure is current.
            GameEntry.Event.Subscribe(UIEvent.ResetGame, OnResetGame);
        }

        protected override void OnEnter(object userData)
        {
            base.OnEnter(userData);
            // Subscribed on each entry and removed in OnExit, so guide completion only triggers
            // the hand-off while this procedure is current.
            GameEntry.Event.Subscribe(UIEvent.GuideFinish, FinishGuide);
            m_GuideModel = GameEntry.Model.GetModel<GuideModel>();
            // When the guide is already finished, the hand-off runs straight away; FinishGuide
            // ignores its null arguments.
            if (m_GuideModel.IsFinish())
            {
                FinishGuide(null,null);
            }
            
            //上传数据
            if (firstLaunch)
            {
                firstLaunch = false;
                //判断当天是否是第一次启动,服务器不支持限制当天启动
                string dateStr = GameEntry.Setting.GetString(EGameConfig.FirstLauchTime, "-1");
                bool hasEverLauch = true;
                if (dateStr=="-1")
                {
                    //这个时间点正在被安装，可以记录新手
                    hasEverLauch = false;
                }
                CheckFirstLaunchEvery(hasEverLauch);
            }
        }

        protected override void OnExit()
        {
            base.OnExit();
            GameEntry.Event.Unsubscribe(UIEvent.GuideFinish, FinishGuide);
            m_GuideModel = null;
        }


        private void FinishGuide(object sender,Framework.Runtime.GameEventArgs eventArgs)
        {
            if (!bOffLineRewardCheched)
            {
                bOffLineRewardCheched = true;
                GameEntry.Procedure.Change(ProcedureDefine.OffLineReward);
            }
        }

        private void OnResetGame(object sender, Framework.Runtime.GameEventArgs eventArgs)
        {
            bOffLineRewardCheched = false;
        }
       
        /// <summary>
        /// Picks one of three reports: a fresh install sends new-user flag 1 and stores the current
        /// ticks; a stored empty value or a stored day already passed sends flag 2 with the
        /// finished-role, unfinished-role and skill queries, then stores the current ticks; any
        /// other launch only logs.
        /// </summary>
        private void CheckFirstLaunchEvery(bool hasEverLauch)
        {
            if (!hasEverLauch)
            {
                //新用户
                GameEntry.Logger.Info("从来没有启动过，默认为新用户");
                PlatformManager.GetInstance().LogEventNewUser(1);
                GameEntry.Setting.SetString(EGameConfig.FirstLauchTime, System.DateTime.Now.Ticks.ToString());
                GameEntry.Logger.Info("上传完数据后，保存的时间戳:" + GameEntry.Setting.GetString(EGameConfig.FirstLauchTime, string.Empty));
            }
            else
            {
                //已经启动过
                GameEntry.Logger.Info("已经启动过或者老用户更新");
                //是否有启动过,
                string dateStr = GameEntry.Setting.GetString(EGameConfig.FirstLauchTime, string.Empty);
                GameEntry.Logger.Info("dateStr:" + dateStr);
                // Only reached for a stored empty string, because a missing key returned -1
                // earlier and went to the new-user branch.
                if (string.IsNullOrEmpty(dateStr))
                {
                    //没有记录过时间戳，老用户第一次启动游戏
                    GameEntry.Logger.Info("老用户，之前没有设置过，需要上传数据");
                    PlatformManager.GetInstance().LogEventNewUser(2);
                    PlatformManager.GetInstance().LogEventQueryFinishRole(HumanLogger.QueryFinishRole());
                    PlatformManager.GetInstance().LogEventQueryUnFinishRole(HumanLogger.QueryUnFinishRole());
                    PlatformManager.GetInstance().LogEventQueryAllSkill(HumanLogger.QueryAllSkill());
                    GameEntry.Setting.SetString(EGameConfig.FirstLauchTime, System.DateTime.Now.Ticks.ToString());
                    GameEntry.Logger.Info("上传完数据后，保存的时间戳:" + GameEntry.Setting.GetString(EGameConfig.FirstLauchTime, string.Empty));
                }
                else
                {
                    GameEntry.Logger.Info("已经启动过，需要判断是否是当天第一次启动");
                    //已经启动过,判断是否是当天第一次启动
                    long oldTime = 0;
                    // Text that does not parse as a long only logs an error and leaves the stored
                    // value as it is, so the same check repeats on the next launch.
                    if (long.TryParse(dateStr, out oldTime))
                    {
                        System.DateTime oldDate = new System.DateTime(oldTime);
                        System.DateTime oldDateDay = oldDate.Date;
                        // Example: stored ticks for 14:30 on some day give oldDateDay at 00:00
                        // that day and nextTime at 00:00 the next day; any launch after that
                        // midnight reports again.
                        System.DateTime nextTime = oldDateDay.AddDays(1f);//计算出下一次修改时间,在下一天早上
                        if (nextTime < System.DateTime.Now)
                        {
                            //说明跨过了当天凌晨12点
                            GameEntry.Logger.Info("当天首次启动，上传用户数据");
                            PlatformManager.GetInstance().LogEventNewUser(2);
                            PlatformManager.GetInstance().LogEventQueryFinishRole(HumanLogger.QueryFinishRole());
                            PlatformManager.GetInstance().LogEventQueryUnFinishRole(HumanLogger.QueryUnFinishRole());
                            PlatformManager.GetInstance().LogEventQueryAllSkill(HumanLogger.QueryAllSkill());
                            // Storing the current ticks moves the next report to the midnight
                            // after today.
                            GameEntry.Setting.SetString(EGameConfig.FirstLauchTime, System.DateTime.Now.Ticks.ToString());
                            GameEntry.Logger.Info("上传完数据后，保存的时间戳:" + GameEntry.Setting.GetString(EGameConfig.FirstLauchTime, string.Empty));
                        }
                        else
                        {
                            GameEntry.Logger.Info("非当天第一次启动");
                        }
                    }
                    else
                    {
                        GameEntry.Logger.Info("解析时间戳错误");
                    }
                }
            }
        }

    }

}
