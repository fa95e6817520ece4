namespace Framework.Runtime
{
    /// <summary>
    /// Base of every manager reached through GameEntry. A higher Priority updates earlier and
    /// shuts down later.
    /// </summary>
    public abstract class GameModule
    {
        public virtual int Priority
        {
            get { return 0; }
        }

        public virtual void Update(float elapseSeconds, float realElapseSeconds)
        {
        }

        public virtual void Shutdown()
        {
        }
    }
}
