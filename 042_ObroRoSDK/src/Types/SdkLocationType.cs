/*
 * Location kinds for COM: Unknown 0, Stationary 1, Mobile 2.
 */
using System.Runtime.InteropServices;

namespace ObroRo.SDK.Types
{
    [ComVisible(true)]
    [Guid("19A647A4-18B7-4A89-8268-6D9B36EB3938")]
    public enum SdkLocationType
    {
        Unknown,
        Stationary,
        Mobile
    }
}
