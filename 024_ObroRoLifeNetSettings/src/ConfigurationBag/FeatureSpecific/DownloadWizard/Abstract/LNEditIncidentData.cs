using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard.Abstract
{
    /// <summary>
    /// Represents Edit Incident Data setting in life-net download wizard.
    /// </summary>
    [Guid("129347B3-2ACA-48B1-8C06-450FF24548CE")]
    [ComVisible(true)]
    public enum LNEditIncidentData
    {
        /// <summary>
        /// Fill Incident Report Form mandatory.
        /// </summary>
        LNEditIncidentDataMandatory,

        /// <summary>
        /// Fill Incident Report Form optional.
        /// </summary>
        LNEditIncidentDataOptional,

        /// <summary>
        /// Never fill Incident Report Form.
        /// </summary>
        LNEditIncidentDataNever,
    }
}
