/*
 * Contract whose implementers expose one read-only type name string.
 */
namespace ObroRo.ZalleNo.CaseAccess.Abstract
{
    public interface IEventVitalXmlTemplate
    {
        string TypeName { get; }
    }
}
