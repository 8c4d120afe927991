/*
 * Holds the column-header texts shared by the CPR summary reports. The protected constructor reads
 * each text from LocalizableStrings and stores it in a property with a private setter, so the
 * values are fixed once an instance exists. Only derived classes can create it, and
 * CPRSummaryIncidentsStrings adds incident-level headers on top of these.
 */
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.CodeStat.Reports.Localization.Abstract;

namespace ObroRo.CodeStat.Reports.Localization
{
    internal class CPRSummaryCommonStrings 
    {
        /// <summary>
        /// Protected, so this constructor runs first whenever a derived strings class is built, and
        /// the shared headers are filled before the derived constructor sets its own.
        /// </summary>
        protected CPRSummaryCommonStrings()
        {
#pragma warning disable CSE0002 // Use readonly auto-implemented properties
            CPRRatioHdrLabel            = LocalizableStrings.CPRRatioHdr;
            PromptedCPRRatioHdrLabel    = LocalizableStrings.PromptedCPRRatioHdr;
            CompressionRatioHdrLabel    = LocalizableStrings.CompressionsRatioHdr;
            PromptedCompressionRatioHdrLabel = LocalizableStrings.PromptedCompressionsRatioHdr;
            CompressionRateHdrLabel     = LocalizableStrings.CompressionRateHdr;
            CompressionsPerMinHdrLabel  = LocalizableStrings.CompressionsPerMinHdr;
            VentilationRateHdrLabel     = LocalizableStrings.VentilationRateHdr;
            VentilationsPerMinHdrLabel  = LocalizableStrings.VentilationsPerMinHdr;
            // DeviceModelHdrLabel takes the general Device resource rather than a header-specific
            // one.
            DeviceModelHdrLabel = LocalizableStrings.Device;
            CompressionDepthHdrLabel    = LocalizableStrings.CompressionDepthHdr;
            InTargetDepthComprHdrLabel  = LocalizableStrings.InTargetDepthComprHdr;
            FullRecoilComprHdrLabel     = LocalizableStrings.FullRecoilComprHdr;
            GoodComprHdrLabel           = LocalizableStrings.GoodComprHdr;
#pragma warning restore CSE0002 // Use readonly auto-implemented properties
        }

        /// <summary>
        /// Each property is set only in the constructor; nothing else in the class writes them.
        /// </summary>
        public string CPRRatioHdrLabel { get; private set; }
        public string PromptedCPRRatioHdrLabel { get; private set; }
        public string CompressionRatioHdrLabel { get; private set; }
        public string PromptedCompressionRatioHdrLabel { get; private set; }
        public string CompressionRateHdrLabel { get; private set; }
        public string CompressionsPerMinHdrLabel { get; private set; }
        public string VentilationRateHdrLabel { get; private set; }
        public string VentilationsPerMinHdrLabel { get; private set; }
        public string CompressionDepthHdrLabel { get; private set; }
        public string InTargetDepthComprHdrLabel { get; private set; }
        public string FullRecoilComprHdrLabel { get; private set; }
        public string GoodComprHdrLabel { get; private set; }
        public string DeviceModelHdrLabel { get; private set; }
    }
}
