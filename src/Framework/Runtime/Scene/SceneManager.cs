/*
 * Keeps one FSM whose owner is this manager and whose states are the game scenes. Initialize
 * creates it through GameEntry.FSM, which then ticks it, and Start, Change and the scene queries
 * go to that machine. Start and Change throw until Initialize has run.
 */
namespace Framework.Runtime.Scene
{
    /// <summary>
    /// Runs the game scenes as an FSM; the FSM manager ticks it.
    /// </summary>
    public sealed class SceneManager : GameModule
    {
        private IFsm<SceneManager> m_SceneFsm;

        public SceneBase CurrentScene
        {
            get { return m_SceneFsm != null ? m_SceneFsm.CurrentState as SceneBase : null; }
        }

        public void Initialize(params SceneBase[] scenes)
        {
            m_SceneFsm = GameEntry.FSM.CreateFsm(this, scenes);
        }

        public void Start(int sceneId)
        {
            if (m_SceneFsm == null)
            {
                throw new GameException("You must initialize scene first.");
            }

            m_SceneFsm.Start(sceneId, null);
        }

        public void Change(int sceneId)
        {
            if (m_SceneFsm == null)
            {
                throw new GameException("You must initialize scene first.");
            }

            m_SceneFsm.Change(sceneId, null);
        }

        /// <summary>
        /// True when the scene left last has this id.
        /// </summary>
        public bool IsLastScene(int sceneId)
        {
            // False before any scene change, when there is no last state.
            return m_SceneFsm != null && m_SceneFsm.LastState != null && m_SceneFsm.LastState.Id == sceneId;
        }

        public override void Shutdown()
        {
            base.Shutdown();
            // When GameEntry.FSM is null, the machine is neither destroyed nor cleared.
            if (m_SceneFsm != null && GameEntry.FSM != null)
            {
                GameEntry.FSM.DestroyFsm(m_SceneFsm);
                m_SceneFsm = null;
            }
        }
    }
}
