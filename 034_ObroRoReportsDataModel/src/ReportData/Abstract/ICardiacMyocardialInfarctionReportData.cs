using System.Collections.Generic;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ReportsDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.ReportData.Abstract
{
    /// <summary>
    /// This interface entitles entities that can be used as source of data while building Cardiac Myocardial Infaction Report.
    /// </summary>
    public interface ICardiacMyocardialInfarctionReportData : ISummaryReportData
    {
        /// <summary>
        /// Gets the cardiac myocard flow entity.
        /// </summary>
        ICardiacMyocardFlowEntity DataFlowDetails { get; }

        /// <summary>
        /// Gets the current therapy outcome details.
        /// </summary>
        IOutcomeFlowEntity CurrentTherapyOutcomeDetails { get; }

        /// <summary>
        /// Gets the other therapy outcome details.
        /// </summary>
        IOutcomeFlowEntity OtherTherapyOutcomeDetails { get; }

        /// <summary>
        /// Gets the incomplete details.
        /// </summary>
        IEnumerable<ICardiacMyocardIncompleteEntity> IncompleteDetails { get; }

        /// <summary>
        /// Gets the ST element value.
        /// </summary>
        CardiacSTElevation STElevation { get; }
    }
}
