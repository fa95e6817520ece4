using System;
using Framework.Runtime.Modules;
using Newtonsoft.Json.Linq;

namespace GameMain.Runtime
{
    /// <summary>
    /// Record with no fields of its own beyond the base record.
    /// </summary>
    [Serializable]
    public sealed class RedDotData : DataBase<int>
    {
    }
}
