/*
 * Contract whose implementers expose a read-only type name together with an EventXmlCategory
 * value.
 */
using ObroRo.ZalleNo.CaseAccess.Events;

namespace ObroRo.ZalleNo.CaseAccess.Abstract
{
    public interface IEventXmlTemplate
    {
        string TypeName { get; }

        EventXmlCategory Category { get; }
    }
}
