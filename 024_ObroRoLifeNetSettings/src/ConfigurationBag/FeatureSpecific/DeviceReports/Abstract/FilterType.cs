/*
 * Selects a report filter kind: UnknownFilter 0, CodeSummaryFilter 1 and TwelveLeadFilter 2.
 * IDeviceReportFilters is keyed by these values.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports.Abstract
{
    [ComVisible(true), Guid("272811B5-7CD9-4EED-83D7-5F07BE210860")]
    public enum FilterType
    {
        UnknownFilter = 0,
        CodeSummaryFilter = 1,
        TwelveLeadFilter = 2,
    }
}
