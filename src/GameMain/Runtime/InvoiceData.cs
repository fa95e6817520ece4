/*
 * Empty save record keyed by int; all behavior comes from DataBase<int>.
 */
using System;
using Newtonsoft.Json.Linq;

namespace GameMain.Runtime
{
    [Serializable]
    public sealed class InvoiceData : Framework.Runtime.Modules.DataBase<int>
    {
    }
}
