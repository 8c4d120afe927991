/*
 * Builds the captions for the per-incident response interval tables. Two static factories each
 * pick a description wording from the configured case storage type and append the matching
 * interval goal. Both then call the private constructor, which picks the vehicle column caption
 * with the same storage-type test and fills the remaining column captions from localized
 * resources.
 */
using System;
using System.Text;
using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.CodeStat.Reports.Localization
{
    internal class ResponseSummaryPerIncidentStrings : IEventToEventPerIncidentResponseStrings
    {
        /// <summary>
        /// Private, so instances come only from the two factories, which keep the description and
        /// the column captions matched to one storage type.
        /// </summary>
        private ResponseSummaryPerIncidentStrings(string description, CaseStorageType storageType)
        {
            Description = description;
            IncidentId = LocalizableStrings.IncidentId;
            IncidentDate = LocalizableStrings.IncidentDate;
            ResponderType = LocalizableStrings.ResponderType;
            // Only eLocal storage gets the vehicle id caption; every other storage type gets the
            // responder caption.
            VehicleId = storageType == CaseStorageType.eLocal
                ? LocalizableStrings.VehicleId
                : LocalizableStrings.ResponderLabel;
            ActualResponseInterval = LocalizableStrings.ActualResponseInterval;
            Difference = LocalizableStrings.Difference;
        }

        public string Description { get; private set; }
        public string IncidentId { get; private set; }
        public string IncidentDate { get; private set; }
        public string ResponderType { get; private set; }
        public string VehicleId { get; private set; }
        public string ActualResponseInterval { get; private set; }
        public string Difference { get; private set; }

        /// <summary>
        /// Describes the call-receipt-to-scene interval: eLocal storage uses the arrive-scene
        /// wording and every other type uses the team-arrival wording, followed by the configured
        /// call-receipt goal.
        /// </summary>
        internal static IEventToEventPerIncidentResponseStrings CreateCallReceiptToArriveScenePerIncidentStringsItem(
            IResponseSummaryConfiguration configuration)
        {
            var description = configuration.StorageType == CaseStorageType.eLocal
                ? LocalizableStrings.CallReceiptToArriveScene
                : LocalizableStrings.CallReceiptToTeamArrival;
            return new ResponseSummaryPerIncidentStrings(
                CreateDescription(description, configuration.CallReceiptToArriveSceneGoal),
                configuration.StorageType);
        }

        /// <summary>
        /// Same pattern as the call-receipt factory, but for the dispatch-to-scene interval and its
        /// own goal.
        /// </summary>
        internal static IEventToEventPerIncidentResponseStrings CreateVehicleDispatchToArriveScenePerIncidentStringsItem
            (IResponseSummaryConfiguration configuration)
        {
            var description = configuration.StorageType == CaseStorageType.eLocal
                ? LocalizableStrings.VehicleDispatchToArriveScene
                : LocalizableStrings.VehicleDispatchToTeamArrival;

            return new ResponseSummaryPerIncidentStrings(
                CreateDescription(description,
                    configuration.VehicleDispatchToArriveSceneGoal),
                configuration.StorageType);
        }

        /// <summary>
        /// Concatenates the pieces in order: the ListOfCases text, "-", the placeholder, " &gt; ",
        /// the NinethPercenileGoal text, " -", then the goal. For example, the placeholder X with
        /// an 8-minute goal gives the ListOfCases text + "-X &gt; " + the goal text + " -00:08:00".
        /// </summary>
        private static string CreateDescription(string placeHolderString, TimeSpan goal)
        {
            var descriptionBuilder = new StringBuilder();
            descriptionBuilder.Append(LocalizableStrings.ListOfCases);
            descriptionBuilder.Append(@"-");
            descriptionBuilder.AppendFormat(@"{0}", placeHolderString);
            descriptionBuilder.Append(@" ");
            descriptionBuilder.Append(@">");
            descriptionBuilder.Append(@" ");
            descriptionBuilder.Append(LocalizableStrings.NinethPercenileGoal);
            descriptionBuilder.Append(@" ");
            descriptionBuilder.Append(@"-");
            // Appending the TimeSpan uses its default ToString format, hours:minutes:seconds with
            // a day prefix when needed, so the goal is not localized.
            descriptionBuilder.Append(goal);
            return descriptionBuilder.ToString();
        }
    }
}
