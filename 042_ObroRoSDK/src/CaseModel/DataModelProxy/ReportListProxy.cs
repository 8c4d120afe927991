/*
 * Exposes the data model's report list as the SDK IReportList, wrapping each report entity in a
 * ReportProxy whose parent is this list.
 */
using System.Collections;
using System.Collections.Generic;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
    internal class ReportListProxy : SdkCollectionProxy<CodeStatDataModel.Entities.Abstract.IReportList, IReportEntity, IReport>, IReportList
    {
        public ReportListProxy(ISdkEntity parent, CodeStatDataModel.Entities.Abstract.IReportList list)
            : base(parent, list, (p, i) => new ReportProxy(p, i))
        {
        }

        IEnumerator IReportList.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IReport this[int index]
        {
            // The index goes straight to the underlying collection, so indexing and Count both
            // cover every report, unfiltered.
            get { return GetProxy(Collection[index]); }
        }

        public int Count
        {
            get { return Collection.Count; }
        }
    }
}
