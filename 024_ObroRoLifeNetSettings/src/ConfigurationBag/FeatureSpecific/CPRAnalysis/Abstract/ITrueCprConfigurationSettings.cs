/*
 * Report settings for True CPR metrics. Compression depth, depth percentage in target, full recoil
 * and good compressions each get visible, gauge and goal flags plus Min and Max. A sensor
 * technologies region adds sternum height measures with visible and gauge flags only. The helper
 * property exposes the matching upper and lower bounds. Being IUnknown-only, the interface is not
 * late-bindable.
 */
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract
{
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("DD629681-0DCE-449E-9E2A-F205E18BB3A8")]
    public interface ITrueCprConfigurationSettings : ISettingsBag
    {
        bool IsCompressionDepthVisible { get; set; }
        bool IsCompressionDepthGaugeVisible { get; set; }
        bool IsCompressionDepthGoalVisible { get; set; }
        /// <summary>
        /// Depth limits are short while the other limits are int; keep them in step with the
        /// helper's short CompressionDepthUpper and CompressionDepthLower.
        /// </summary>
        short CompressionDepthMin { get; set; }
        short CompressionDepthMax { get; set; }
        /// <summary>
        /// This device configuration goals flag exists only for depth; no other metric here has
        /// one.
        /// </summary>
        bool IsCompressionDepthUsesDeviceConfigurationGoals { get; set; }


        /// <summary>
        /// Percentage in target, full recoil and good compressions repeat the depth pattern with
        /// int limits.
        /// </summary>
        bool IsCompressionDepthPercentageInTargetVisible { get; set; }
        bool IsCompressionDepthPercentageInTargetGaugeVisible { get; set; }
        bool IsCompressionDepthPercentageInTargetGoalVisible { get; set; }
        int CompressionDepthPercentageInTargetMin { get; set; }
        int CompressionDepthPercentageInTargetMax { get; set; }


        bool IsCompressionsWithFullRecoilVisible { get; set; }
        bool IsCompressionsWithFullRecoilGaugeVisible { get; set; }
        bool IsCompressionsWithFullRecoilGoalVisible { get; set; }
        int CompressionsWithFullRecoilMin { get; set; }
        int CompressionsWithFullRecoilMax { get; set; }


        bool IsGoodCompressionsVisible { get; set; }
        bool IsGoodCompressionsGaugeVisible { get; set; }
        bool IsGoodCompressionsGoalVisible { get; set; }
        int GoodCompressionsMin { get; set; }
        int GoodCompressionsMax { get; set; }

        # region Sensor Technologies

        /// <summary>
        /// The four sternum height metrics come in H method and X dimension forms, each with
        /// visible and gauge flags but no goal flag or limits.
        /// </summary>
        bool IsAverageSternumHeightAtMaxRecoilHMethodVisible { get; set; }
        bool IsAverageSternumHeightAtMaxRecoilHMethodGaugeVisible { get; set; }

        bool IsAverageSternumHeightAtMaxRecoilXDimensionVisible { get; set; }
        bool IsAverageSternumHeightAtMaxRecoilXDimensionGaugeVisible { get; set; }

        bool IsCompressionDepthAsFractionOfSternumHeightHMethodVisible { get; set; }
        bool IsCompressionDepthAsFractionOfSternumHeightHMethodGaugeVisible { get; set; }

        bool IsCompressionDepthAsFractionOfSternumHeightXDimensionVisible { get; set; }
        bool IsCompressionDepthAsFractionOfSternumHeightXDimensionGaugeVisible { get; set; }

        #endregion

        /// <summary>
        /// Read-only; callers change bounds through the returned helper, which has its own
        /// ISettingsBag members.
        /// </summary>
        ITrueCprConfigurationHelper TrueCprConfigurationHelper { get; }
    }
}
