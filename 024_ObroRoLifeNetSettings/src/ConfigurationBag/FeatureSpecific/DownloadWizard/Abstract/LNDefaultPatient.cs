using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard.Abstract
{
    /// <summary>
    /// Represents the default patient selection mode in the life-net download wizard.
    /// </summary>
    [Guid("5BF3229C-CFCC-4B2C-AFBD-9200EA8738FA")]
    [ComVisible(true)]
    public enum LNDefaultPatient
    {
        /// <summary>
        /// Do not select any default patients.
        /// </summary>
        LNDefaultPatientNone,

        /// <summary>
        /// Select all patients by default.
        /// </summary>
        LNDefaultPatientAll,

        /// <summary>
        /// Select all new (i.e., unsent) patients by default.
        /// </summary>
        LNDefaultPatientAllNew,

        /// <summary>
        /// Select most recent patient by default.
        /// </summary>
        LNDefaultPatientMostRecent
    }
}
