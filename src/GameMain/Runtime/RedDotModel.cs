/*
 * Ties RedDotData records to the RedDot module; storage and lookup come entirely from ModelBase.
 */
using Framework;
using Framework.Runtime;
using Framework.Runtime.Modules;
using GameMain.Runtime.Modules.Control;

namespace GameMain.Runtime
{
    public class RedDotModel : ModelBase<RedDotData>
    {
        public RedDotModel() { }

        public override EModuleType ModuleType => EModuleType.RedDot;
    }
}
