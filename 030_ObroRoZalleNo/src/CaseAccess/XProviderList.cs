/*
 * Keyed list of providers, indexed by each provider's ProviderId.
 */
using ObroRo.CSS.ToolBox.Collections;

namespace ObroRo.ZalleNo.CaseAccess
{
    internal class XProviderList : KeyedList<string, XProvider>
    {
        public XProviderList()
            : base(x => x.ProviderId)
        {
        }
    }
}
