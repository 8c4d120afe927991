/*
 * Numeric thresholds for CPR analysis. It holds two pause thresholds in seconds and a minimum
 * interval as doubles, a ventilation interval and a compression count as ints, and a float
 * boundary offset time.
 */
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract
{
    [ComVisible(true)]
    [Guid("7EEAF8B5-FE6C-4C38-9DDC-E3F95F3E9E3C")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISacSettings : ISettingsBag
    {
        double CPRPauseThresholdSec { get; set; }
        double CompressionPauseThresholdSec { get; set; }
        double MinimumTimeInterval { get; set; }
        int MinimumTimeIntervalVentilation { get; set; }
        int MinimumCompressions { get; set; }
        float CompressionsBoundaryOffsetTime { get; set; }
    }
}
