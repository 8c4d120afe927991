using System.Collections.Generic;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.ReportData.Abstract
{
    /// <summary>
    /// This interface entitles entities that can be used as source of data while building Case Summary report.
    /// </summary>
    public interface ICaseSummaryReportData : ICaseReportData
    {
        /// <summary>
        /// Gets the case summary details.
        /// </summary>
        ICaseSummaryReportEntity CaseSummaryDetails { get; }

        /// <summary>
        /// Gets the patient summary details.
        /// </summary>
        IPatientSummaryReportEntity PatientSummaryDetails { get; }

        /// <summary>
        /// Gets the response summary details.
        /// </summary>
        IResponseSummaryReportEntity ResponseSummaryDetails { get; }

        /// <summary>
        /// Gets the outcome summary details.
        /// </summary>
        IOutcomeSummaryReportEntity OutcomeSummaryDetails { get; }

        /// <summary>
        /// Gets the cardiac summary details.
        /// </summary>
        ICardiacSummaryReportEntity CardiacSummaryDetails { get;  }

        /// <summary>
        /// Gets the transport response transport details.
        /// </summary>
        ITransportResponseEntity TransportResponseEntityDetails { get; }

        /// <summary>
        /// Gets the responders details.
        /// </summary>
        IEnumerable<IResponderSummaryReportEntity> RespondersDetails { get; }

        /// <summary>
        /// Gets the patient custom fields details.
        /// </summary>
        IEnumerable<ICustomFiledEntity> PatientCustomFieldsDetails { get; }

        /// <summary>
        /// Gets the response custom fields details.
        /// </summary>
        IEnumerable<ICustomFiledEntity> ResponseCustomFieldsDetails { get; }

        /// <summary>
        /// Gets the outcome custom fields details.
        /// </summary>
        IEnumerable<ICustomFiledEntity> OutcomeCustomFieldsDetails { get; }

        /// <summary>
        /// Gets the cardiac custom fields details.
        /// </summary>
        IEnumerable<ICustomFiledEntity> CardiacCustomFieldsDetails { get; }

        /// <summary>
        /// Gets the type of case file.
        /// </summary>
        CaseStorageType StorageType { get; }
    }
}
