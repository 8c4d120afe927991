using System;
using ObroRo.SDK.Exceptions;
using ObroRo.SDK.Types.Extensions;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.SDK.Types;
using Pcoa = ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ImportingSettings.Abstract;


namespace ObroRo.SDK.Configuration.ConfigurationProxy
{
    /// <summary>
    /// Exposes the patient and incident identifier templates and the time adjustment flag held in
    /// the importing settings.
    /// </summary>
    internal class CaseIdentificationConfiguration : SettingsStorageManager, ICaseIdentificationConfiguration
    {
        private readonly Pcoa.IImportingSettings _importingSettings;

        /// <summary>
        /// The importing settings are taken once here; every later read and write goes to that same
        /// object.
        /// </summary>
        public CaseIdentificationConfiguration(IProductConfiguration productConfiguration)
            : base(productConfiguration)
        {
            // Retrieve importing configuration
            _importingSettings = productConfiguration.FeatureSpecificSettings.ImportingSettings;
        }

        protected Pcoa.IImportingSettings ImportingSettings
        {
            get { return _importingSettings; }
        }

        #region ICaseIdentificationConfiguration Members

        /// <summary>
        ///     Gets or sets patient id template
        /// </summary>
        public string PatientIdTemplate
        {
            get { return _importingSettings.PatientIdTemplate; }
            set
            {
                string validationError;
                // Validated before storing. A rejected template throws SdkConfigurationException
                // carrying the validator's text, and the stored template stays unchanged.
                if (!IsTemplateValid(value, out validationError))
                {
                    throw new SdkConfigurationException(validationError);
                }

                ImportingSettings.PatientIdTemplate = value;
            }
        }
        /// <summary>
        ///     Gets or sets incident id template
        /// </summary>
        public string IncidentIdTemplate
        {
            get { return _importingSettings.IncidentIdTemplate; }
            set
            {
                string validationError;
                // Same rule as PatientIdTemplate: validate first, store only if valid.
                if (!IsTemplateValid(value, out validationError))
                {
                    throw new SdkConfigurationException(validationError);
                }

                _importingSettings.IncidentIdTemplate = value;
            }
        }
        /// <summary>
        ///     Retrieves corresponding to identification template string
        /// </summary>
        /// <param name="caseIdentifierTemplate">
        ///     The identification template to retrieve string for.
        /// </param>
        /// <returns>
        ///     String corresponding to template
        /// </returns>
        public string GetTemplateElement(SdkCaseIdentificationTemplate caseIdentifierTemplate)
        {
           // Returns the macro text for one element; for example, PatientId gives "<PatientID>".
           // An unknown value throws ArgumentOutOfRangeException.
           return  caseIdentifierTemplate.ToMacroDefinition();
        }

        /// <summary>
        ///     Gets the value indicating whether template string is OK or not
        /// </summary>
        /// <param name="templateString">
        ///     The template string to check.
        /// </param>
        /// <returns>
        ///     true - if template is OK, otherwise - false
        /// </returns>
        public bool IsTemplateValid(string templateString)
        {
            string errorString;
            return IsTemplateValid(templateString, out errorString);
        }

        private bool IsTemplateValid(string template, out string errorText)
        {
            // The validator reports problems as text. Null or empty text means valid; any other
            // text is handed back as the error.
            errorText = _importingSettings.ValidateIdentificationTemplate(template);
            return string.IsNullOrEmpty(errorText);
        }

        /// <summary>
        ///     Gets or sets the value indicating whether calculated time is used during
        ///     importing device data into cases (preferred) or not
        /// </summary>
        public bool AdjustTime
        {
            get { return _importingSettings.PreferAdjustedTime; }
            set { _importingSettings.PreferAdjustedTime = value; }
        }

        #endregion
    }
}
