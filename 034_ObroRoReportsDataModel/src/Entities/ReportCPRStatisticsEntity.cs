using System;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Common.Presentation.Converters;
using ObroRo.Interop.CprAnalysis;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.Resources;

namespace ObroRo.ReportsDataModel.Entities
{
    /// <summary>
    /// The entity for Detailed CPR Statistics report
    /// </summary>
    public class ReportCPRStatisticsEntity : IReportCPRStatisticsEntity
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportCPRStatisticsEntity" /> class.
        /// </summary>
        /// <param name="incidentId">The incident id.</param>
        /// <param name="caseStart">The case start.</param>
        /// <param name="deviceModel">The device model.</param>
        /// <param name="isCPREdited">if set to <c>true</c> CPR case is edited manually [is CPR edited].</param>
        /// <param name="overallStatistics">The overall CPR statistics.</param>
        public ReportCPRStatisticsEntity(string incidentId, DateTime? caseStart, DeviceModel deviceModel, bool isCPREdited, ICprStatisticsInterval overallStatistics)
        {
            // Only overallStatistics is required; the incident id and case start may be null.
            if (overallStatistics == null) throw new ArgumentNullException("overallStatistics");

            // Every instance gets the identifier 1.
            Id = 1;

            // A null incident id becomes an empty string.
            IncidentId = incidentId ?? string.Empty;
            CaseStart = caseStart;
            // Formatted once here. CaseStart cannot change afterwards, so the two values always
            // agree.
            CaseStartString = DateTimeToStringConverter.Convert(CaseStart);
            DeviceModel = deviceModel;
            IsCPREdited = isCPREdited;
            Statistics = new CPRStatisticsEntity(overallStatistics);
        }

        #endregion

        #region ICPRStatisticsEntity implementation
        
        /// <summary>
        /// Gets the incident id.
        /// </summary>
        /// <value>The incident id.</value>
        public string IncidentId { get; private set; }

        /// <summary>
        /// Gets the case start.
        /// </summary>
        /// <value>The case start.</value>
        public DateTime? CaseStart { get; private set; }

        /// <summary>
        /// Gets the device model.
        /// </summary>
        /// <value>The device model.</value>
        public DeviceModel DeviceModel { get; private set; }

        /// <summary>
        /// Gets the device model string.
        /// </summary>
        /// <value>The device model string.</value>
        public string DeviceModelString
        {
            // Built on every read rather than stored, unlike CaseStartString.
            get { return DeviceModelHelper.ToLocalizedString(DeviceModel, true); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is CPR edited.
        /// </summary>
        /// <value><c>true</c> if this instance is CPR edited; otherwise, <c>false</c>.</value>
        public bool IsCPREdited { get; private set; }

        /// <summary>
        /// Gets the is CPR edited string.
        /// </summary>
        /// <value>The is CPR edited string.</value>
        public string IsCPREditedString
        {
            get
            {
                // Uses the localized boolean strings instead of bool.ToString().
                return IsCPREdited ? LocalizableStrings.BooleanValueTrue : LocalizableStrings.BooleanValueFalse;
            }
        }

        /// <summary>
        /// Gets the statistics.
        /// </summary>
        /// <value>The statistics.</value>
        public ICPRStatisticsEntity Statistics { get; private set; }

        /// <summary>
        /// Gets the case start string.
        /// </summary>
        /// <value>The case start string.</value>
        public string CaseStartString { get; private set; }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public int Id { get; private set; }

        #endregion
    }
}
