/*
 * Groups device report settings: read-only child objects for the continuous and twelve-lead
 * viewers, the filters and the audio, plus settable flags and an interop SweepSpeed value. Callers
 * cannot replace the children through this interface and instead change settings on the objects it
 * returns.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DeviceReports.Abstract
{
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("58552B8F-607D-484C-823E-69B382A77DE4")]
    public interface IDeviceReportSettings: ISettingsBag
    {
        IContiniousViewerSettings ContinuousViewerConfig { get;}
        ITwelveLeadViewerSettings TwelveLeadViewerConfig { get;}
        IDeviceReportFilters Filters { get;}
        IAudioSettings Audio { get; }
        bool QRSEnable { get;set;}
        bool ShowWatermark { get;set;}
        bool Interpretation { get;set;}
        bool Justification { get;set;}
        Interop.LifenetInterfaceDefs.SweepSpeed SweepSpeedEnum { get;set;}
        bool ArtifactFilterEnabled { get;set;}
    }
}
