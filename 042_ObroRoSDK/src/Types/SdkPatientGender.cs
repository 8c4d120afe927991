using System.Runtime.InteropServices;

namespace ObroRo.SDK.Types
{
    /// <summary>
    /// The numbers are fixed for COM clients. Keep Unspecified at 0 as the default.
    /// </summary>
    [ComVisible(true)]
    [Guid("DE65F220-30E1-455F-8261-8B532833B713")]
    public enum SdkPatientGender
    {
        /// <summary>
        /// No value is specified.
        /// </summary>
        Unspecified = 0,  // Used when no value is specified
        Unknown = 1,	    // Undetermined gender
        Male = 2,
        Female = 3
    }
}
