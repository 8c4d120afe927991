#region

using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

#endregion

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CaseReports.Abstract
{
    /// <summary>
    /// Each report category is a separate id array. Assign a new array to change one.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("3128EA1B-28B1-407e-B88A-FAB1087E1BD7")]
    public interface IReportSettings : ISettingsBag
    {
        //DISPID_SUMMARY. These are the case report settings for a Summary Report (case with no device)
        string[] SummaryReportIds { get; set; }

        //DISPID_DEFAULTREPORTS. The standard defaults. Although this is not a site specific setting, it must be defined per ecnet\ion
        string[] DefaultReportsIds { get; set; }

        //DISPID_AUTO_MODE. This is the case report setting for an ALS device auto mode case.
        string[] AutoModeReportIds { get; set; }

        //DISPID_SEMIAUTOMODE. This is the case report setting for a non-ALS device/primary monitor case with valid vitals and shock done.
        string[] SemiAutoModeReportIds { get; set; }

        //DISPID_OTHERMODE. This is the case report setting for a non-ALS device/primary monitor case with no vitals.
        string[] OtherModeReportIds { get; set; }

        //DISPID_MANUALMODE. This is the case report setting for an ALS device manual mode case.
        string[] ManualModeReportIds { get; set; }

        //DISPID_AED_OTHER. For example a Lifepak 1000/defib or a lifepak 500 with or without shocks and/or CPR events. 
        string[] AedOrOtherModeReportIds { get; set; }

        //DISPID_REMOVED_FROM_PATIENT_REPORTS - DefibrillatorOnly
        string[] DefibrillatorOnlyReportIds { get; set; }

        //DISPID_MONITOR_REPORTS. For example an Lifepak 12 with vitals. 
        string[] MonitorReportIds { get; set; }

        //DISPID_MONITOR_OPERATOR_PALCRITERIA_YES
        string[] MonitorWithOperatorPalCriteriaId { get; set; }

        //DISPID_MONITOR_OPERATOR_PALCRITERIA_NO
        string[] MonitorWithNoOperatorPalCriteriaId { get; set; }

        /// <summary>
        /// Unlike the arrays above, this is a live list edited through Add and Remove, then kept
        /// with Save.
        /// </summary>
        ObroRo.LifeNetSettings.ConfigurationBag.Common.Abstract.IEnumStringList LeftToRightReportList { get; }
    }
}
