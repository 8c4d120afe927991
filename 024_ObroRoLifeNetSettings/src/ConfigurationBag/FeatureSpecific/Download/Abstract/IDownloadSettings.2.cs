/*
 * Declares download tuning values as plain get/set properties: timeouts, time-sync lag, baud
 * upshift and extended timeout switches, size limits and margins for non-report and report
 * transfers, and whether the hidden directory schema is used. An interface cannot enforce ranges
 * or units, so deciding which values are valid is left to the implementer.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Download.Abstract
{
    /// <summary>
    ///
    ///  Provides download configuration defaults
    /// 
    /// </summary>
    [Guid("4EE4C61F-E5EA-4E26-8BB5-EF09AC89570B")]
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDownloadSettings : ISettingsBag
    {
        int LN3ProgressTimeoutSeconds
        {
            get;
			set;
        } 
        int LN3TimeSyncMaxLag
        {
            get;
            set;
        }
        bool StopSerialBaudUpshift
        {
            get;
            set;
        }
        bool IsExtendedTimeoutUsed
        {
            get;
            set;
        }
        int MaxSizeNonReport
        {
            get;
            set;
        }
        int MinMarginReports
        {
            get;
            set;
        }
        int ReportSizeMultiple
        {
            get;
            set;
        }
        int SplitFileTransfer
        {
            get;
            set;
        }
        int UseConversionPercent
        {
            get;
            set;
        }
        /// <summary>
        /// ClockUpdateEnabled, SplitFileTransfer and UseConversionPercent are int rather than bool,
        /// so COM callers pass integers for them.
        /// </summary>
        int ClockUpdateEnabled
        {
            get;
            set;
        }
		
        int ExtendedTimeoutValue
        {
            get;
            set;
        }
        bool HiddenDirectorySchemaEnabled
        {
            get;
            set;
        }
    }
}
