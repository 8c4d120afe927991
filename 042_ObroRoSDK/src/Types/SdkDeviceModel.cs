/*
 * Lists supported device models for COM clients under a fixed GUID. Values after Unspecified (0)
 * are implicit, so LP15 is 7 and TrueCPR 16.
 */
using System.Runtime.InteropServices;

namespace ObroRo.SDK.Types
{
    /// <summary>
	/// Defines supported device models.
	/// </summary>
        [ComVisible(true)]
    [Guid("9FE28853-4F6F-41FC-AB28-75F3DE2C2BCD")]
	public enum SdkDeviceModel
    {
        Unspecified = 0,
        Unknown,
        None,
        Multi,
        LP11,
        LP12,
        LPK12,
        LP15,
        LP20,
        LP500,
        LP1000,
        LPCRP,
        FM,
        FM510,
        FM610,
        FM710,
        TrueCPR,
        /// <summary>
        /// LPCR2 is 17, the last implicit value.
        /// </summary>
        LPCR2
    }
}
