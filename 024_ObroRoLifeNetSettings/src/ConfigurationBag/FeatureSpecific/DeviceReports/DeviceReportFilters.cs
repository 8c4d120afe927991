/*
 * Builds a fixed set of report filters from a static definition table, one DeviceReportFilter per
 * entry, and makes them available by FilterType or by enumeration. The filters sit in a private
 * list rather than being registered with AddSettingToBag, so the bag's dirty check, reload and
 * save are overridden to walk that list and call each filter directly.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports.Abstract;
using ObroRo.LifeNetSettings.Storage;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports
{
    internal class DeviceReportFilters : SettingsBag, IDeviceReportFilters
    {
        /// <summary>
        /// Capacity comes from the static table, which is ready before any instance is built, so
        /// the list is sized to the two defined filters.
        /// </summary>
        private readonly List<IDeviceReportFilter> _reportFilters = new List<IDeviceReportFilter>(ReportFiltersDefaults.Length);

        internal DeviceReportFilters(SettingsBag owner, RootKeys rootKey, string location) : base(owner, rootKey, location)
        {
            
            // The enum name of each type becomes the setting name, and its Filter_ID becomes the
            // default value. DeviceReportFilter parses that name back into a FilterType.
            foreach(var reportFilterDef in ReportFiltersDefaults)
            {
                _reportFilters.Add(new DeviceReportFilter(this, reportFilterDef.Type.ToString(),(int) reportFilterDef.FilterId));
            }

        }

        #region IDeviceReportFilters
        
        public IDeviceReportFilter this[FilterType filterType]
        {
            get
            {
                // Returns null when no filter has the requested type.
                return _reportFilters.FirstOrDefault(filter => filter.Type == filterType);
            }
        }

        #endregion IDeviceReportFilters

        #region IEnumerator

        public IEnumerator GetEnumerator()
        {
            return _reportFilters.GetEnumerator();
        }

        public int Count
        {
            get
            {
                return _reportFilters.Count;
            }
        }

        #endregion IEnumerator

        #region SettingsBag

        public override bool IsDirty {
            get
            {
                // The cast holds because the constructor is the only code that adds to the list,
                // and it adds only DeviceReportFilter instances.
                return _reportFilters.Cast<DeviceReportFilter>().Any(item => item.IsDirty);
            }
        }

        public override void Reload()
        {
            // ToList gives access to List.ForEach. Each filter reloads its own stored value.
            _reportFilters.Cast<DeviceReportFilter>().ToList().ForEach(item => item.Reload());
        }

        public override void Save()
        {
            _reportFilters.Cast<DeviceReportFilter>().ToList().ForEach(item => item.Save());
        }

        #endregion SettingsBag

        /// <summary>
        /// Each entry supplies a type and its default Filter_ID. Adding a filter means adding a row
        /// here, and its FilterType name must parse back in DeviceReportFilter.
        /// </summary>
        private static readonly DeviceReportFilterDef[] ReportFiltersDefaults = new[] 
            {
                #region Filter definitions

                new DeviceReportFilterDef() { Type= FilterType.TwelveLeadFilter, FilterId = Filter_ID.FILTER_12_LEAD_DIAGNOSTIC},
                new DeviceReportFilterDef() { Type= FilterType.CodeSummaryFilter, FilterId = Filter_ID.FILTER_12_LEAD_DEVICE_SETTINGS},
                                
                #endregion Filter definitions    

            };
        
        /// <summary>
        /// A plain pairing used only to seed the table above.
        /// </summary>
        private struct DeviceReportFilterDef
        {
            public Filter_ID FilterId;
            public FilterType Type;
        }

    }

}
