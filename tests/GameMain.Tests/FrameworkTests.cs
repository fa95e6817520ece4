/*
 * These tests drive the framework modules through GameEntry: event queueing against immediate
 * delivery, procedure ticking, timers that fall due in the same frame, settings that persist
 * across a shutdown, and reference pool reuse. Each test starts from the fresh engine and save
 * folder that GameFixture sets up.
 */
using System.Collections.Generic;
using Framework.Runtime;
using Framework.Runtime.Procedure;
using GameMain.Runtime;
using UnityEngine;
using Xunit;

namespace GameMain.Tests
{
    public class FrameworkTests : GameFixture
    {
        private enum TestEvent
        {
            Ping = 123456,
        }

        private class CountingProcedure : ProcedureBase
        {
            public int Executed;

            public override int Id => 1;

            protected override void OnExecute(float elapseSeconds, float realElapseSeconds)
            {
                Executed++;
            }
        }

        [Fact]
        public void FireWaitsForTheEventUpdateAndFireNowDoesNot()
        {
            var received = new List<int>();
            GameEntry.Event.Subscribe(TestEvent.Ping, (sender, e) => received.Add(((EventData<int>)e).Data));

            // Fire only queues value 1, while FireNow delivers value 2 at once, so just 2 has
            // arrived before the update. The queued 1 follows when GameEntry.Update runs.
            GameEntry.Event.Fire(this, TestEvent.Ping, 1);
            GameEntry.Event.FireNow(this, TestEvent.Ping, 2);
            Assert.Equal(new[] { 2 }, received);

            GameEntry.Update(0.1f, 0.1f);
            Assert.Equal(new[] { 2, 1 }, received);
        }

        [Fact]
        public void TheFsmModuleTicksTheProcedureFsm()
        {
            var procedure = new CountingProcedure();
            GameEntry.Procedure.Initialize(procedure);
            GameEntry.Procedure.Start(1);

            GameEntry.Update(0.1f, 0.1f);
            GameEntry.Update(0.1f, 0.1f);

            Assert.Equal(2, procedure.Executed);
            // Two updates of 0.1 give 0.2, and the check is to three decimal places so float
            // rounding does not fail it.
            Assert.Equal(0.2f, GameEntry.Procedure.CurrentProcedureTime, 3);
        }

        [Fact]
        public void RepeatingTimersDueInOneFrameAllRunOnTime()
        {
            int first = 0, second = 0;
            GameEntry.Timer.AddTimer(this, 1000, 0, () => first++);
            GameEntry.Timer.AddTimer(this, 1000, 0, () => second++);

            // The entry component is added before EngineLoop.Run, so the run updates it. Both
            // timers must have run ten times, neither one crowding out the other.
            var driver = new GameObject("Entry").AddComponent<GameMain.Runtime.Base.GameEntryComponent>();
            EngineLoop.Run(10);

            Assert.Equal(10, first);
            Assert.Equal(10, second);
        }

        [Fact]
        public void SettingsSurviveARestart()
        {
            GameEntry.Setting.SetInt(EGameConfig.Language, 3);
            GameEntry.Setting.SetModuleData(EModuleType.Account, 1, "{\"Id\":1}");
            // The shutdown forces the values written above to be read back from storage rather
            // than from memory.
            GameEntry.Shutdown();
            // Pointing the save folder away and back reads PlayerPrefs from its file again.
            string dataPath = Application.persistentDataPath;
            Application.persistentDataPath = dataPath + "-elsewhere";
            // An empty save folder has no language stored, so the default of -1 comes back.
            Assert.Equal(-1, GameEntry.Setting.GetInt(EGameConfig.Language, -1));
            Application.persistentDataPath = dataPath;
            if (System.IO.Directory.Exists(dataPath + "-elsewhere"))
            {
                System.IO.Directory.Delete(dataPath + "-elsewhere", true);
            }

            Assert.Equal(3, GameEntry.Setting.GetInt(EGameConfig.Language, -1));
            Assert.Equal("{\"Id\":1}", GameEntry.Setting.GetModuleData(EModuleType.Account, 1));
        }

        [Fact]
        public void ReleasedReferencesAreClearedAndReused()
        {
            var data = ReferencePool.Acquire<EventData<string>>();
            data.Init(7, "payload");
            ReferencePool.Release(data);

            var again = ReferencePool.Acquire<EventData<string>>();
            // Release puts the instance back in the pool. The next Acquire of that type hands back
            // the same object, and it must arrive with Id 0 and null Data.
            Assert.Same(data, again);
            Assert.Equal(0, again.Id);
            Assert.Null(again.Data);
        }
    }
}
