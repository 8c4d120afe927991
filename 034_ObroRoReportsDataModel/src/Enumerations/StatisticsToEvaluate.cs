using System;

namespace ObroRo.ReportsDataModel.Enumerations
{
    /// <summary>
    /// The statistics to use in evaluation of filter(include) criteria.
    /// </summary>
    [Flags]
    public enum StatisticsToEvaluate : int
    {
        /// <summary>
        /// The unspecified.
        /// </summary>
        Unspecified = 0,

        /// <summary>
        /// The CPR ratio.
        /// </summary>
        CPRRatio = 1,

        /// <summary>
        /// The prompted CPR ratio.
        /// </summary>
        PromptedCPRRatio = 2,

        /// <summary>
        /// The compressions ratio.
        /// </summary>
        CompressionsRatio = 4,

        /// <summary>
        /// The prompted compressions ratio.
        /// </summary>
        PromptedCompressionsRatio = 8,

        /// <summary>
        /// The compression rate.
        /// </summary>
        CompressionRate = 16,

        /// <summary>
        /// The compressions per minute.
        /// </summary>
        CompressionsPerMinute = 32,

        /// <summary>
        /// The ventilation rate.
        /// </summary>
        VentilationRate = 64,

        /// <summary>
        /// The ventilations per minute.
        /// </summary>
        VentilationsPerMinute = 128,

        /// <summary>
        /// The compression depth.
        /// </summary>
        CompressionDepth = 256,

        /// <summary>
        /// The comression depth in target.
        /// </summary>
        ComressionDepthInTarget = 512,

        /// <summary>
        /// The good compressions.
        /// </summary>
        GoodCompressions = 1024,

        /// <summary>
        /// The compressions with full recoil.
        /// </summary>
        CompressionsWithFullRecoil = 2048,

        /// <summary>
        /// All the statistics of the CPR summary.
        /// </summary>
        CPRSummary = CPRRatio | PromptedCPRRatio | CompressionsRatio | PromptedCompressionsRatio | CompressionRate | CompressionsPerMinute
                     | VentilationRate | VentilationsPerMinute | CompressionDepth | ComressionDepthInTarget | GoodCompressions | CompressionsWithFullRecoil
    }
}
