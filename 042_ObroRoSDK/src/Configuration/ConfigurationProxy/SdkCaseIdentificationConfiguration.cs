using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.SDK.Configuration.ConfigurationProxy
{
    internal class SdkCaseIdentificationConfiguration : CaseIdentificationConfiguration, ISdkCaseIdentificationConfiguration
    {
        internal SdkCaseIdentificationConfiguration(IProductConfiguration productConfiguration) : base(productConfiguration)
        {
        }

        #region ISdkCaseIdentificationConfiguration Members

        /// <summary>
        ///     Gets or sets the value indicating whether default templates are to be used 
        ///     instead of templates from SDK configuration or not
        /// </summary>
        public bool UseDefaults
        {
            // Stored in the importing settings as UseDefaultTemplatesAndTimeAdjustment. Nothing
            // here changes the stored templates.
            get { return ImportingSettings.UseDefaultTemplatesAndTimeAdjustment; }
            set { ImportingSettings.UseDefaultTemplatesAndTimeAdjustment = value; }
        }

        #endregion
    }
}
