/*
 * Ties InvoiceData records to the Invoice module; all storage comes from ModelBase.
 */
using Framework;
using Framework.Runtime;
using Framework.Runtime.Modules;

namespace GameMain.Runtime
{
    public class InvoiceModel : ModelBase<InvoiceData> {
        public InvoiceModel() { }

        public override EModuleType ModuleType => EModuleType.Invoice;
    }
}
