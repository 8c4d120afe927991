/*
 * Names the wizard's default device with explicit values from 0 to 8, leaving 3 unassigned. These
 * are not bit flags: LPCRP (4) combined with LP500 (1) would give 5, which is LP20.
 */
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard.Abstract
{
    [Guid("08E7E13E-57E0-4478-890B-9F7F4C7A4E74")]
    [ComVisible(true)]
    public enum LNDefaultDevice
    {
        LNDefaultDeviceNone   = 0x00,
        LNDefaultDeviceLP500  = 0x01,
        LNDefaultDeviceLP12_15   = 0x02,
        LNDefaultDeviceLPCRP  = 0x04,
        LNDefaultDeviceLP20   = 0x05,
        LNDefaultDeviceLP1000 = 0x06,
        LNDefaultDeviceTrueCPR   = 0x07,
        LNDefaultDeviceLPCR2  = 0x08,
    };
}
