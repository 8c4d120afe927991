namespace ObroRo.CodeStatDataModel.BusinessLogic
{
    using System;
    using System.Globalization;
    using System.Linq;
    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CodeStatDataModel.Entities.Enumerations;
    using ObroRo.CodeStatDataModel.Entities.Templates.Abstract;
    using ObroRo.CodeStatDataModel.Resources;
    using ObroRo.CodeStatDataModel.Utils.Exceptions;
    using ObroRo.CSS.ToolBox;
    using ObroRo.Interop.LifenetInterfaceDefs;

    /// <summary>
    /// Code Statistics-specific helper class to work with labels for various items
    /// </summary>
    internal static class LabelBuilder
    {
        public static string GetEventLabel(IIncidentEventEntity incidentEvent)
        {
            // The template receives the responder vehicle as {0}.
            string labelTemplate = GetEventLabelTemplate(incidentEvent.RepositorySession.StorageType, incidentEvent.Type);

            // An unknown responder number produces an empty vehicle instead of failing.
            IResponderEntity responder = incidentEvent.ParentIncident.Responders.ByNumber(incidentEvent.ResponderNumber);
            string responderVehicle = responder == null ? string.Empty : responder.Vehicle;

            return string.Format(labelTemplate, responderVehicle);
        }

        public static string GetEventLabel(ICaseEventEntity caseEvent)
        {
            var labelTemplate = GetEventLabelTemplate(caseEvent.RepositorySession.StorageType, caseEvent.Type);

            // Operands follow ValueIndex order, so {0}, {1}, … line up with the template's values.
            // Absent values become empty strings, so there is always one operand per template
            // value.
            var operands = caseEvent.Template.Values
                    .Cast<IEventValueEntityTemplate>()
                    .OrderBy(value => value.ValueIndex)
                    .Select(value => caseEvent.GetFormattedEventValueOrDefault(value.ValueType, string.Empty))
                    .ToArray();

            return labelTemplate.FormatEx(operands);
        }

        public static string GetEventLabelTemplate(CaseStorageType storageType, EventType eventType)
        {
            // Try to get the base
            string labelId = string.Format(CultureInfo.InvariantCulture, "EventType0x{0:X4}", (int)eventType);
            // The key is "EventType0x" plus the type as four upper-case hex digits. For example,
            // type 0x1A2 gives "EventType0x01A2". GetString returns null when the key is missing.
            string result = LocalizableEventLabels.ResourceManager.GetString(labelId);

            // If there is a base, we don't really care about "advanced one", this is enough..
            if (result == null)
            {
                // Now check the advanced id.. If it's not found either, we'll fail.. Otherwise will use it.
                var advancedLabelId = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", labelId, storageType.GetName());
                // The fallback key appends the storage name, for example "EventType0x01A2_EMS" for
                // a patient data card. When both keys exist, the base key wins.
                result = LocalizableEventLabels.ResourceManager.GetString(advancedLabelId);

                if (result == null)
                {
                    // The message names both keys that were tried.
                    throw new DataModelException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            NonLocalizableStrings.EventLabelTemplateStringWasNotFoundFormatString,
                            labelId,
                            advancedLabelId));
                }
            }

            return result;
        }

        /// <summary>
        /// Only these two storage types have names. This is reached only when the base key is
        /// missing, and then any other type throws.
        /// </summary>
        private static string GetName(this CaseStorageType storageType)
        {
            switch (storageType)
            {
                case CaseStorageType.Hospital:
                    return "Hospital";
                case CaseStorageType.EMS:
                    return "EMS";
                default:
                    throw new ArgumentOutOfRangeException("storageType");
            }
        }

        public static string GetEventLabelExtension(ICaseEventEntity caseEvent)
        {
            switch (caseEvent.Template.Category)
            {
                case EventCategory.Procedure:
                    // These two procedure types get no extension and fall through to the empty
                    // string.
                    if (caseEvent.Type != EventType.EVENT_TYPE_MEDICATION_ADMIN_CPR_SHOCK && caseEvent.Type != EventType.EVENT_TYPE_USER_ANALYSIS_START)
                    {
                        return string.Format(LocalizableEventRelatedStrings.LabelExtensionProcedureFormatString, caseEvent.GetFormattedEventValueOrDefault(EventValue.EVENT_VALUE_TEXT, string.Empty));
                    }

                    break;

                case EventCategory.Medication:
                    // The medication extension is always built, even when both name and dose are
                    // empty.
                    return string.Format(
                        LocalizableEventRelatedStrings.LabelExtensionMedicationFormatString,
                        caseEvent.GetFormattedEventValueOrDefault(EventValue.EVENT_VALUE_MEDICATION_NAME, string.Empty),
                        caseEvent.GetFormattedEventValueOrDefault(EventValue.EVENT_VALUE_MEDICATION_DOSE, string.Empty));
            }

            return string.Empty;
        }

        public static string GetFullSingleLineEventLabel(ICaseEventEntity caseEvent)
        {
            string label = caseEvent.GetLabel();
            string labelExtension = caseEvent.GetLabelExtension();

            // Only CPR period stop events get the shock count, and an empty or missing count
            // leaves the label unchanged.
            if (caseEvent.GetCPRMeaning() == EventCPRMeaning.CPRPeriodStop)
            {
                // Append number of stacked shocks to the label
                var stackedShocksString = caseEvent.GetFormattedEventValueOrDefault(EventValue.EVENT_VALUE_SHOCK_COUNT, string.Empty);
                if (!string.IsNullOrEmpty(stackedShocksString))
                {
                    label = string.Format(LocalizableEventRelatedStrings.FullSingleLineStopCPREventLabelFormatString, label, stackedShocksString);
                }
            }

            // The extension is joined only when it is non-empty.
            string libelWithExtension = string.IsNullOrEmpty(labelExtension) ? label : string.Format(LocalizableEventRelatedStrings.FullSingleLineStopEventLabelWithExtensionFormatString, label, labelExtension);

            // Non-device (user-entered) events get an extra wrapper applied after the extension is
            // added.
            if (!caseEvent.Template.IsDeviceEvent)
            {
                return string.Format(LocalizableEventRelatedStrings.FullSingleLineUserEventLabelFormatString, libelWithExtension);
            }

            return libelWithExtension;
        }

        /// <summary>
        /// Returns report label (which is actually a type of the report (Analysis, Shock, TrCPR etc)
        /// </summary>
        /// <param name="report">The report entity object</param>
        /// <remarks>
        /// <para>We have this method here and not in report entity because report entity is really a generic entity and should not have any application-specific logic.</para>
        /// </remarks>
        public static string GetReportLabel(IReportEntity report)
        {
            // A non-standard report takes its primary event's label when one exists. A standard
            // report always uses CodeSummaryAbstract.
            if (report.Type != ReportType.REPORT_TYPE_STANDARD)
            {
                var ev = report.GetPrimaryEvent();
                if (ev != null)
                {
                    return ev.GetLabel();
                }
            }

            switch (report.Type)
            {
                case ReportType.REPORT_TYPE_SHOCK:
                    return LocalizableReportLabels.Shock;
                case ReportType.REPORT_TYPE_PACE:
                    return LocalizableReportLabels.Pacing;
                case ReportType.REPORT_TYPE_ANALYSIS:
                    return LocalizableReportLabels.Analysis;
                case ReportType.REPORT_TYPE_CHECK_PATIENT:
                    return LocalizableReportLabels.CheckPatient;
                case ReportType.REPORT_TYPE_ALARM:
                    return LocalizableReportLabels.Alarm;
                case ReportType.REPORT_TYPE_TWELVE_LEAD:
                    return LocalizableReportLabels.TwelveLead;
                case ReportType.REPORT_TYPE_PRINTER:
                    return LocalizableReportLabels.Printer;
                case ReportType.REPORT_TYPE_ANNOTATION:
                    return LocalizableReportLabels.OperatorAnnotation;
                case ReportType.REPORT_TYPE_INITIAL_RHYTHM:
                    return LocalizableReportLabels.InitialRhythm;
                case ReportType.REPORT_TYPE_STANDARD:
                    return LocalizableReportLabels.CodeSummaryAbstract;
                case ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE:
                    return LocalizableReportLabels.ContinuousComplete;
                case ReportType.REPORT_TYPE_CONTINUOUS_SUMMARY:
                    return LocalizableReportLabels.ContinuousSummary;
                case ReportType.REPORT_TYPE_TEST_LOG:
                    return LocalizableReportLabels.TestLog;
                case ReportType.REPORT_TYPE_TYPE85:
                    return LocalizableReportLabels.Type85;
                case ReportType.REPORT_TYPE_ANALYSIS_END:
                    return LocalizableReportLabels.AnalysisStopped;
                case ReportType.REPORT_TYPE_TREND_SUMMARY:
                    return LocalizableReportLabels.TrendSummary;
                case ReportType.REPORT_TYPE_AUDIT:
                    // Since audio reports are stored in a separate numbered collection (first audio, second audio etc are not 
                    // stored as singular entities), we need to find the parent device patient record, find all the audio audit reports
                    // and go through them to find out the current audio audit number (we need to order them by time)
                    var audioReportWithIndexCollection = report.ParentDevicePatientRecord.Reports
                        .Where(rpt => rpt.Type == ReportType.REPORT_TYPE_AUDIT)
                        .OrderBy(rpt => rpt, EntityComparer.ReportComparer)
                        .Select((rpt, index) => new { ReportEntity = rpt, AudioNumber = index + 1 });
                    
                    // Numbers are 1-based positions, in ReportComparer order, among the audit
                    // reports of the same record. Matching is by reference, so First throws if
                    // this instance is not in its parent's Reports.
                    var audioReport = audioReportWithIndexCollection.First(prtWithIndex => object.ReferenceEquals(prtWithIndex.ReportEntity, report));
                    int number = audioReport.AudioNumber;
                    return String.Format(LocalizableReportLabels.AudioFormatString, number);
                case ReportType.REPORT_TYPE_TRUE_CPR:
                    return LocalizableReportLabels.TrueCPR;
                case ReportType.REPORT_TYPE_TRUE_CPR_SYSTEM:
                    return LocalizableReportLabels.TrueCPRSystem;
            }

            // Report types not listed above get the Unknown label.
            return LocalizableReportLabels.Unknown;
        }

        /// <summary>
        /// Returns a "user-friendly" device model. For multi-report this is "Multi-Report".
        /// </summary>
        /// <param name="report">The report entity</param>
        /// <remarks>We have this method here and not in report entity because report entity is really a generic entity and should not have any application-specific logic.</remarks>
        /// <returns>A "user-friendly" device model.</returns>
        public static string GetDeviceModelString(IReportEntity report)
        {
            // A combined report shows the Multi model whatever its parent's model is.
            return DeviceModelHelper.ToLocalizedString(report.IsCombinedReport ? DeviceModel.Multi : report.ParentDevicePatientRecord.DeviceModel, false); 
        }

        /// <summary>
        /// Returns device ID.
        /// </summary>
        /// <param name="report">Report entity.</param>
        /// <returns>Device ID as string.</returns>
        public static string GetDeviceIdString(IReportEntity report)
        {
            // A null DeviceId starts an empty builder.
            var result = new System.Text.StringBuilder(report.ParentDevicePatientRecord.DeviceId);

            if (report.IsCombinedReport)
            {
                foreach (var secondaryReport in report.SelectSecondaryReports())
                {
                    // The recursion also appends the IDs of any secondary reports that are
                    // themselves combined.
                    result.AppendFormat(LocalizableStrings.DeviceIdAppendFormatString, GetDeviceIdString(secondaryReport));
                }
            }

            return result.ToString();
        }
    }
}
