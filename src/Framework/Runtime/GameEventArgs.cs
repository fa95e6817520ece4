namespace Framework.Runtime
{
    /// <summary>
    /// 游戏框架事件参数基类。
    /// </summary>
    public abstract class GameEventArgs : BaseEventArgs
    {
        /// <summary>
        /// 游戏框架事件参数构造函数。
        /// </summary>
        protected GameEventArgs()
        {
        }
    }
}
