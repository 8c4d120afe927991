using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard.Abstract
{
    /// <summary>
    /// Represents Transmit Patient Data setting in life-net download wizard.
    /// </summary>
    [Guid("9F1F65CD-958E-4979-874F-CB8877299F3D")]
    [ComVisible(true)]
    public enum LNTransmitPatientData
    {
        /// <summary>
        /// Do not transmit any patient data
        /// </summary>
        None,

        /// <summary>
        /// Transmit all patients
        /// </summary>
        All,

        /// <summary>
        /// Transmit only unsent patients
        /// </summary>
        Unsent
    }
}
