/*
 * Finds which regions of the device's allocation scheme actually have data in an episode's report.
 */
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.BusinessLogic.WaveformParser
{
    public static class WaveformHelper
    {
        public static RegionId[] GetAvailableRegions( IDeviceEpisode episode )
        {
            var regionScheme = new RegionAllocationScheme( DeviceModelHelper.GetDeviceModel( episode.Device() ) );
            IEnumerable<short> availableDeviceRegions = episode.Report().RegionMappings().Cast<IRegionMapping>().Select( rm => rm.RegionNumber ).Distinct();
            // The result keeps the order of AllowedRegions. Example: if the allowed regions map to
            // device numbers 1, 2 and 3 and the report has mappings for 3 and 1, the result is the
            // first and third regions, in that order.
            return regionScheme.AllowedRegions
                .Select( regionId => new {regionId, devRegionNumber = regionScheme.RegionIdToDeviceRegionNumber( regionId )} )
                .Where( b => availableDeviceRegions.Contains( b.devRegionNumber ) )
                .Select( b => b.regionId ).ToArray();
        }
    }
}
