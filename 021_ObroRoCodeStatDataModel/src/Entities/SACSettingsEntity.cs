namespace ObroRo.CodeStatDataModel.Entities
{
    using System;
    using System.Runtime.InteropServices;
    using ObroRo.CodeStatDataModel.Abstract;
    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CodeStatDataModel.Entities.Structures;

    /// <summary>
    /// CPR and compression statistics calculation SAC settings entity.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("RS10v1CsDataModel.SACSettingsEntity")]
    [Guid("DBE00C96-29BD-4AC9-AF74-EB93FC59E91D")]
    [ComDefaultInterface(typeof(ISACSettingsEntity))]
    public class SACSettingsEntity : Entity, ISACSettingsEntity
    {
        /// <summary>
        /// Built on the first read of SettingsString and never reset. All settings are assigned
        /// only in the constructor, so the text always matches them.
        /// </summary>
        private string cachedSettingsString;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parentCprStatistics">Parent CPR statistics to the settings.</param>
        /// <param name="cprPauseThresholdTimeSec">Pause threshold (GP) for any CPR (sec).</param>
        /// <param name="compressionPauseThresholdTimeSec">Pause threshold (GPU) for any compression (sec).</param>
        /// <param name="minCumulativeCPROrCompressionTimeSec">Minimum cumulative CPR and compression time per minute (sec).</param>
        /// <param name="minSequentialCompressions">Minimum sequential compressions to count as CPR episode.</param>
        public SACSettingsEntity(ICPRStatisticsEntity parentCprStatistics, double cprPauseThresholdTimeSec, double compressionPauseThresholdTimeSec, double minCumulativeCPROrCompressionTimeSec, int minSequentialCompressions)
            : base(parentCprStatistics.RepositorySession)
        {
            this.ParentCPRStatistics = parentCprStatistics;
            this.CPRPauseThresholdTimeSec = cprPauseThresholdTimeSec;
            this.CompressionPauseThresholdTimeSec = compressionPauseThresholdTimeSec;
            this.MinCumulativeCPROrCompressionTimeSec = minCumulativeCPROrCompressionTimeSec;
            this.MinSequentialCompressions = minSequentialCompressions;
        }

        /// <summary>
        /// The parent CPR statistics.
        /// </summary>
        public ICPRStatisticsEntity ParentCPRStatistics { get; private set; }

        /// <summary>
        /// Pause threshold (GP) for any CPR (sec).
        /// </summary>
        public double CPRPauseThresholdTimeSec { get; private set; }

        /// <summary>
        /// Pause threshold (GPU) for any compression  (sec).
        /// </summary>
        public double CompressionPauseThresholdTimeSec { get; private set; }
        
        /// <summary>
        /// Minimum cumulative CPR and compression time per minute (sec).
        /// </summary>
        public double MinCumulativeCPROrCompressionTimeSec { get; private set; }

        /// <summary>
        /// Minimum sequential compressions to count as CPR episode.
        /// </summary>
        public int MinSequentialCompressions { get; private set; }

        /// <summary>
        /// Gets a string that is a combination of the CPR statistics settings.
        /// Format example is: "0030-0030-3000-03".
        /// </summary>
        public string SettingsString
        {
            get
            {
                var text = this.cachedSettingsString;
                if (text == null)
                {
                    // Seconds are scaled by 100 so two decimals survive as digits, and the
                    // invariant culture keeps the output the same in every locale. For example,
                    // 0.3, 0.3, 30 and 3 give "0030-0030-3000-03". Fractions beyond two decimals
                    // are rounded, and values of 100 s or more produce more than four digits.
                    this.cachedSettingsString = text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0000}-{1:0000}-{2:0000}-{3:00}", 
                        this.CPRPauseThresholdTimeSec * 100,
                        this.CompressionPauseThresholdTimeSec * 100,
                        this.MinCumulativeCPROrCompressionTimeSec * 100,
                        this.MinSequentialCompressions);
                }

                return text;
            }
        }
    }
}
