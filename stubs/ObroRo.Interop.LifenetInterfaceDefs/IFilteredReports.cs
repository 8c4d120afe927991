// Stands in for the interface IFilteredReports of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
using System.Collections;

namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IFilteredReports : IEnumerable
    {
        int Count { get; }
        IFilteredReport GetItemByFilterID(string filterId);
        IFilteredReport AddTemplate(string filterId, string filterName, string filterVersion);
        void RemoveByFilterID(string filterId);
        void Remove(IFilteredReport filteredReport);
    }
}
