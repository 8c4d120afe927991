/*
 * Builds the case's CPR events and user annotations from a report entity once, so FilterParams
 * hands the filter the same instances on every property read.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.ECGFilterLib;

namespace ECGFilterManager.Wrappers
{
    internal class CaseWrapper
    {
        internal CaseWrapper(IReportEntity reportEntity)
        {
            CprEvents = new CprEventsWrapper(reportEntity);
            UserAnnotations = new UserAnnotationsWrapper(reportEntity);
        }

        internal ICprEvents CprEvents
        {
            get; private set;
        }

        internal IUserAnnotations UserAnnotations
        {
            get; private set;
        }
    }
}
