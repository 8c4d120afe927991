using System.Runtime.InteropServices;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports.Abstract
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("6FDD04E2-D2A0-4A1C-BE75-F4080F0C023D")]
    public interface ITwelveLeadViewerSettings : ISettingsBag
    {
        /// <summary>
        /// Both enums come from ObroRo.Interop.LifenetInterfaceDefs, like SweepSpeed in the
        /// device report settings.
        /// </summary>
        TwelveLeadFormat TwelveLeadChannelsEnum { get;set;}
        TwelveLeadType TwelveLeadTypeEnum { get;set;}
        bool FineGrid { get;set;}
    }
}
