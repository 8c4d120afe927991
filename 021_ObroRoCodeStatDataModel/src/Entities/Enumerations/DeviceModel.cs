/*
 * Device models known to the data model, numbered 0 to 20 with no gaps; Unspecified, Unknown, None
 * and Multi take values 0 to 3, ahead of the named models.
 */
using System.Runtime.InteropServices;
using ObroRo.CSS.ToolBox.Localization;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("6AA6A0F8-1ACF-4812-A8E2-95EF6798F6F9")]
    [ComVisible(true)]
    [Localizable(typeof(DeviceModelLocalizer))]
    public enum DeviceModel
    {
        Unspecified = 0,
        Unknown = 1,
        None = 2,
        Multi = 3,
        LP11 = 4,
        LP12 = 5,
        LPK12 = 6,
// ReSharper disable once InconsistentNaming
        LP15 = 7,
        LP20 = 8,
        LP500 = 9,
        LP1000 = 10,
        LPCRP = 11,
        FM = 12,
        FM510 = 13,
        FM610 = 14,
        FM710 = 15,
        TrueCPR = 16,
        LPCR2 = 17,
        LPCR = 18,
        LP1000V2 = 19,
        /// <summary>
        /// AED3 holds the highest value, 20, and display text for every member comes from
        /// DeviceModelLocalizer.
        /// </summary>
        AED3 = 20
    }
}
