/*
 * Exposes one stored numeric setting as a report filter, where the setting's name doubles as the
 * filter's type and the stored number is read and written as a Filter_ID.
 */
using System;

using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports
{
    internal class DeviceReportFilter : DWordSetting, IDeviceReportFilter
    {
        private readonly FilterType _filterType;

        internal DeviceReportFilter(SettingsBag ownerSettingsBag, string filterType,int? defaultValue) : base(ownerSettingsBag, filterType, defaultValue, false)
        {
            // The parse is case-sensitive and throws for a name that is not a defined FilterType,
            // so setting names must match the enum members exactly.
            this._filterType = (FilterType)Enum.Parse(typeof(FilterType), filterType, false);
        }

        public FilterType Type
        {
            get
            {
                return _filterType;
            }
        }
        
        public Filter_ID FilterId
        {
            get
            {
                // The stored number is cast straight to Filter_ID, so a stored value that is not a
                // defined member still comes back as that number.
                return (Filter_ID)DWordValue;
            }
            set
            {
                Value = (int)value;
            }
        }

    }
}
