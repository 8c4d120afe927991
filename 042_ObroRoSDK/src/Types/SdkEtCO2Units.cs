/*
 * Lists EtCO2 units for COM clients: mmHG_CO2 0, kPA_CO2 1, Percent_CO2 2.
 */
using System.Runtime.InteropServices;
namespace ObroRo.SDK.Types
{
    [ComVisible(true)]
    [Guid("B6EEBCB2-A7C4-4844-837E-76ED75357167")]
    public enum SdkEtCO2Units
    {
        mmHG_CO2,
        kPA_CO2,
        Percent_CO2
    }
}
