/*
 * Upper and lower bounds for True CPR metrics, returned by
 * ITrueCprConfigurationSettings.TrueCprConfigurationHelper and reachable only through IUnknown.
 * Depth bounds are short, like the short CompressionDepthMin and CompressionDepthMax there.
 * Percentage, recoil and good-compression bounds are int.
 */
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("4485D9ED-39CF-4A9A-B0AB-F6DD4860E8E8")]
    public interface ITrueCprConfigurationHelper : ISettingsBag
    {
        short CompressionDepthUpper { get; set; }
        short CompressionDepthLower { get; set; }

        int CompressionDepthPercentageInTargetUpper { get; set; }
        int CompressionDepthPercentageInTargetLower { get; set; }

        int CompressionsWithFullRecoilUpper { get; set; }
        int CompressionsWithFullRecoilLower { get; set; }

        int GoodCompressionsUpper { get; set; }
        int GoodCompressionsLower { get; set; }
    }
}
