/*
 * Shows a loading screen. On open it resets the progress, listens for LoadAssetFinish and starts a
 * timer that calls OnUpdate. Progress creeps toward a 0.9 cap until loading finishes, then passes
 * 1 and switches to the Hall scene once. OnClose releases the coroutine holder, unsubscribes,
 * closes the background window and removes the timer.
 */
using Framework.Runtime;
using Framework.Runtime.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace GameMain.Runtime.UI
{
	public partial class UILaunchWindow: UIWindow
    {
        private float m_Progress;
        private bool m_IsLoadFinish;
        private bool m_StopUpdate;
        /// <summary>
        /// int.MinValue means no timer, so OnClose removes a timer only if one was added.
        /// </summary>
        private int m_Timer = int.MinValue;
        private CoroutineBehaviour coroutineBehaviour;

        protected override void OnOpen(object context)
        {
            base.OnOpen(context);

            coroutineBehaviour = GameEntry.Coroutine.GetCoroutine(this);

            GameEntry.Event.Subscribe(UIEvent.LoadAssetFinish, OnLoadAssetFinish);

            m_Progress = 0;
            m_StopUpdate = false;
            m_IsLoadFinish = false;

            UGUIAPI.SetSlider(m_SliderSlider, 0);

            m_Timer = GameEntry.Timer.AddTimer(this, 20, 0, OnUpdate);
        }

        protected override void OnClose()
        {
            base.OnClose();

            GameEntry.Coroutine.Release(coroutineBehaviour);

            GameEntry.Event.Unsubscribe(UIEvent.LoadAssetFinish, OnLoadAssetFinish);

            GameEntry.UI.CloseWindow(UIInfo.UIBGWindow);

            if (m_Timer > int.MinValue)
            {
                GameEntry.Timer.Remove(m_Timer);
                m_Timer = int.MinValue;
            }
        }

        private void OnUpdate()
        {
            if (m_StopUpdate)
            {
                return;
            }

            // Each call adds an amount scaled by Time.deltaTime. With deltaTime 0.02, a finished
            // load adds 0.1 per call, so from 0.9 it passes 1 in two calls. An unfinished load
            // adds 0.002 per call below 0.6 and 0.0002 above it, and is held at 0.9.
            if (m_IsLoadFinish)
            {
                m_Progress += Time.deltaTime * 5;
            }
            else
            {
                if (m_Progress > 0.6f)
                {
                    m_Progress += Time.deltaTime / 100;
                }
                else
                {
                    m_Progress += Time.deltaTime / 10;
                }

                if (m_Progress > 0.9f)
                {
                    m_Progress = 0.9f;
                }
            }

            UGUIAPI.SetSlider(m_SliderSlider, Mathf.Clamp01(m_Progress));

            if (m_Progress > 1)
            {
                // m_StopUpdate stops later ticks, so the scene changes only once.
                m_StopUpdate = true;
                GameEntry.Scene.Change(SceneDefine.Hall);
            }
        }

        /// <summary>
        /// 等待播放完成拉取广告
        /// </summary>
        /// <returns></returns>
        private System.Collections.IEnumerator DelayADLoad()
        {
            GameEntry.Logger.Info("IsRewardReady__________11111111111 {0}", AD.IsRewardReady());

            // Checks reward readiness once a second for at most 10 waits and leaves early when it
            // is ready. It then waits for the end of the frame before changing scene.
            if (!AD.IsRewardReady())
            {
                for (int i = 0; i < 10; i++)
                {
                    yield return new WaitForSeconds(1.0f);
                    GameEntry.Logger.Info("IsRewardReady__________22222222222 {0}  {1}", i , AD.IsRewardReady());

                    if (AD.IsRewardReady())
                    {
                        break;
                    }
                }
            }

            GameEntry.Logger.Info("IsRewardReady__________3333333333333 {0}", AD.IsRewardReady());

            yield return new WaitForEndOfFrame();

            GameEntry.Scene.Change(SceneDefine.Hall);
        }

        private void OnLoadAssetFinish(object sender, GameEventArgs eventArgs)
        {
            m_IsLoadFinish = true;
        }
    }
}
