/*
 * Describes one instruction text replacement; Pattern and FormattedReplacement are read-only here,
 * while Replacement and Format can be set.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard.Abstract
{
    [Guid("729FFC50-9D9F-4395-AAE5-C0765ABDA845")]
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDownloadInstructionReplacement
    {
        string Pattern { get;}
        string Replacement { get;set;}
        string Format { get;set;}
        string FormattedReplacement { get;}
    }
}
