/*
 * An empty serializable class with only a no-argument constructor and no state.
 */
using System;

namespace GameMain.Runtime
{
    /// <summary>
    /// 游戏数据
    /// </summary>
    [Serializable]
    public class GameData
    {
        public GameData()
        {

        }
    }
}
