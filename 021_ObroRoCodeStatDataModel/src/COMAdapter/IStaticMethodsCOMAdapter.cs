/*
 * Exposes helper conversions to COM clients through a single IUnknown-based interface. It maps
 * lead ids to interop lead types, turns raw device values into doubles in the given units, gives
 * localized strings for sweep speeds and device models, and checks reports and event types.
 */
namespace ObroRo.CodeStatDataModel.COMAdapter
{
    using System;
    using System.Runtime.InteropServices;
    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CodeStatDataModel.Entities.Enumerations;
    using ObroRo.CodeStatDataModel.Entities.Templates;
    using ObroRo.Interop.LifenetInterfaceDefs;
    using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Measurement.Abstract;

    [ComVisible(true)]
    [Guid("175F1F95-425C-4AC5-B306-68D010F689D8")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IStaticMethodsCOMAdapter
    {
        Lead_Type LeadIdToLeadType(LeadId leadId);

        Double FromRaw(Int16 rawValueFromDevice, EventValueUnits unitsType, IMeasurementUnits unitsSettings);
        String SweepSpeedToLocalizedString(SweepSpeed sweepSpeed);
        Boolean IsReportContainsLongGap(IReportEntity reportEntity);
        Boolean IsRosettaAnalysisEvent(EventType eventType);
        String DeviceModelToLocalizedString(String deviceModel, Boolean withTrademark);
    }
}
