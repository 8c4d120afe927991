using System.Runtime.InteropServices;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.TrueCPRStatistics
{
	#region Interface
    namespace Abstract
    {
        /// <summary>
        /// COM clients reach the class only through this interface, because the class exposes no
        /// class interface; members such as CompressionRatio and the percentage values are not
        /// visible to COM. As an IUnknown-based interface, its vtable follows the declaration order
        /// here, so reordering, inserting or changing members breaks compiled clients, and a
        /// changed layout needs a new GUID. Calculate reads the episode passed to AttachPDO, so
        /// AttachPDO must come first. DepthMeasureUnits can be set before or after Calculate, since
        /// depths are scaled when read. Calculate computes once per attached episode, and later
        /// calls reuse the results until AttachPDO is called again. PausesLongerThan10SecondsCount
        /// stays 0 unless Calculate finds at least one compression.
        /// </summary>
        [ComVisible(true)]
        [Guid("44EFB94C-BAC2-4566-8BAE-AF82FFF75764")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ITrueCPRStatistics
        {
            #region General

            /**
             * <summary>
             * Attaches a PDO.
             * </summary>
             *
             * <param name="episode">Event instance.</param>
             *.
             */
            void AttachPDO(IDeviceEpisode episode);

            /**
             * <summary>
             * Gets or sets the Depth Measure Units.
             * </summary>
             *.
             */
            DEPTH_UNITS DepthMeasureUnits { get; set; }

            /**
             * <summary>
             * Calculate/Recalculate.
             * </summary>
             *.
             */
            void Calculate();

            #endregion

            #region Formated report strings and other values

            /**
             * <summary>
             * Compression ratio calculated as number of seconds with compression divided by
             * duration of chest compressions and percentage of compressions in time.
             * </summary>
             *.
             */
            string CompressionRatioString { get; }

            /**
             * <summary>
             * Percentage of chest compressions with acceptable depth and release.
             * </summary>
             *.
             */
            string GoodCompressionsString { get; }

            /**
             * <summary>
             * Duration of the longest chest compressions pause.
             * </summary>
             *.
             */
            string LongestPauseString { get; }

            /**
             * <summary>
             * Duration of the longest time interval without a good compression.
             * </summary>
             *.
             */
            string LongestIntervalWithoutGoodCompressionString { get; }

            /**
             * <summary>
             * Median and 25th and 75th percentile of chest compression depths.
             * </summary>
             *.
             */
            string CompressionDepthString { get; }

            /**
             * <summary>
             * Percentage of chest compressions with good depth.
             * </summary>
             *.
             */
            string InTargetDepthCompressionsString { get; }

            /**
             * <summary>
             * Percentage of chest compressions with too shallow depth.
             * </summary>
             *.
             */
            string TooShallowCompressionsString { get; }

            /**
             * <summary>
             * Percentage of chest compressions with too deep depth.
             * </summary>
             *.
             */
            string TooDeepCompressionsString { get; }

            /**
             * <summary>
             * Percentage of chest compressions with good release (recoil).
             * </summary>
             *.
             */
            string FullRecoilCompressionsString { get; }

            /**
             * <summary>
             * <para>Median of chest compression rate in time intervals between</para>
             * <paraList type="bullet">
             * <para>compressions during periods of chest compressions</para>
             * <para>compressions where the intervals are shorter than the pause threshold</para>
             * </paraList>
             * </summary>
             *.
             */
            string CompressionRateString { get; }

            /**
             * <summary>
             * Percentage of chest compressions with good rate.
             * </summary>
             *.
             */
            string InTargetRateCompressionsString { get; }

            /**
             * <summary>
             * Percentage of chest compressions with too slow rate.
             * </summary>
             *.
             */
            string TooSlowCompressionsString { get; }

            /**
             * <summary>
             * Percentage of chest compressions with too fast rate.
             * </summary>
             *.
             */
            string TooFastCompressionsString { get; }

            /**
             * <summary>
             * Number of pauses longer than 10 seconds.
             * </summary>
             *.
             */
            int PausesLongerThan10SecondsCount { get; }

            #endregion //of Set of methods and properties required by Discovery
        };
    }
	#endregion

}//of namespace
