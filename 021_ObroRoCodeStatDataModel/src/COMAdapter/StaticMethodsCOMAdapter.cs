using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Templates;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Measurement.Abstract;

namespace ObroRo.CodeStatDataModel.COMAdapter
{
    /// <summary>
    /// Static methods provided by the CodeStat Data Model.
    /// </summary>
    [Guid("9C383BC0-473A-4FD0-B147-BE06C4156243")]
    [ProgId("RS10v1CsDataModel.StaticMethodsCOMAdapter")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IStaticMethodsCOMAdapter))]    
    [ComVisible(true)]
    public class StaticMethodsCOMAdapter : IStaticMethodsCOMAdapter
    {
        #region IStaticMethodsCOMAdapter Members

        /// <summary>
        /// Converts the <see cref="LeadId"/> value to <see cref="Lead_Type"/> value.
        /// </summary>
        /// <param name="leadId"><see cref="LeadId"/> value.</param>
        /// <returns><see cref="Lead_Type"/> value.</returns>
        public Lead_Type LeadIdToLeadType(LeadId leadId)
        {
            // Ids without a case in ToLeadType come back as LEADTYPE_UNKNOWN instead of throwing,
            // so COM callers must check for that value.
            return leadId.ToLeadType();
        }

        /// <summary>
        /// Converts the value from device.
        /// </summary>
        /// <param name="rawValueFromDevice">The raw value from device.</param>
        /// <param name="unitsType">The measurement unit of the raw value.</param>
        /// <param name="unitsSettings">The desired measurement unit of the return value.</param>
        /// <returns>Converted value.</returns>
        public double FromRaw(Int16 rawValueFromDevice, EventValueUnits unitsType, IMeasurementUnits unitsSettings)
        {
            // The raw device value is a 16-bit integer. unitsType gives its stored unit and
            // unitsSettings the unit to return.
            return BusinessLogic.UnitConverter.FromRaw(rawValueFromDevice, unitsType, unitsSettings);
        }

        /// <summary>
        /// Converts the sweep speed to its localized variant.
        /// </summary>
        /// <param name="sweepSpeed">The sweep speed value to localize.</param>
        /// <returns>Localized sweep speed value.</returns>
        public string SweepSpeedToLocalizedString(SweepSpeed sweepSpeed)
        {
            // The format depends on magnitude: 90000 mm/h is shown as 25 mm/s, 1500 mm/h as 25
            // mm/min, and values under 300 as mm/h.
            return sweepSpeed.ToLocalizedString();
        }

        /// <summary>
        /// Determines whether provided report contains data gaps in its Rosetta data.
        /// </summary>
        /// <param name="reportEntity">Report to check.</param>
        /// <returns><c>true</c> if report contains data gaps; otherwise <c>false</c>.</returns>
        public bool IsReportContainsLongGap(IReportEntity reportEntity)
        {
            // The result is whatever ReportMergeHelper.ContainsLongGaps counts as a long gap, not
            // every break in the data.
            return BusinessLogic.ReportMergeHelper.ContainsLongGaps(reportEntity);
        }

        /// <summary>
        /// Determines whether provided event type is Rosetta Analysis event.
        /// </summary>
        /// <param name="eventType">Event type to examine.</param>
        /// <returns><c>true</c> if event is analysis otherwise <c>false</c>.</returns>
        public bool IsRosettaAnalysisEvent(EventType eventType)
        {
            return eventType.IsRosettaAnalysisEvent();
        }

        /// <summary>
        /// Converts the device model string to its localized representation.
        /// </summary>
        /// <param name="deviceModel">The device model string.</param>
        /// <param name="withTrademark">If <c>true</c>, the trademark will be included.</param>
        /// <returns>The localized representation.</returns>
        public string DeviceModelToLocalizedString(string deviceModel, bool withTrademark)
        {
            // The string is first turned into a device model value and then localized.
            // withTrademark is passed through unchanged.
            return deviceModel.GetDeviceModelFromString().ToLocalizedString(withTrademark);
        }

        #endregion
    }
}
