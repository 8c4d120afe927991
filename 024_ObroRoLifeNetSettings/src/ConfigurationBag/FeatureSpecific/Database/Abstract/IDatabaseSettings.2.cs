using System;
using System.Runtime.InteropServices;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Database.Abstract
{
    /// <summary>
    /// 
    ///   Database entries and cache configuration defaults to access them from another parts of application
    ///  
    /// </summary>
    [Guid("90FAF4F6-AB99-4A6E-8ED1-43B2444148EC")]
    [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDatabaseSettings : ISettingsBag
    {
        /// <summary>
        /// The four connection fields below are the only settable members in this bag.
        /// </summary>
        void LoadDefaultSettings();
        string Server { get; set; }
        string Database { get; set; }
        string UserName { get; set; }
        string UserPassword { get; set; }
        /// <summary>
        /// This and everything after it are get-only. Timeouts mix int seconds (names ending InSec)
        /// with a TimeSpan, and the two sizes are long, so values past 2,147,483,647 need a checked
        /// conversion to int.
        /// </summary>
        string ConnectionString { get; }

        /// <summary>
        /// Gets the timeout for reloading Case with selected number of entries.
        /// </summary>
        /// <value>The case list refresh timeout.</value>
        int CaseListRefreshTimeoutInSec { get;}

        /// <summary>
        /// Gets the maximal number of files stored on the site.
        /// </summary>
        /// <value>The max cached files.</value>
        int MaxCachedFiles { get; }
        
        /// <summary>
        /// Gets the size of the cache.
        /// </summary>
        /// <value>The size of the cache.</value>
        long MaxCacheSize { get; }

        /// <summary>
        /// Gets the desired free disk space.
        /// </summary>
        /// <value>The desired free disk space.</value>
        long DesiredFreeDiskSpace { get; }

        /// <summary>
        /// Gets the forced cleanup timeout.
        /// </summary>
        /// <value>The forced cleanup timeout.</value>
        TimeSpan ForcedCleanupTimeout { get; }

        /// <summary>
        /// Gets the Summary report data execution timeout in sec.
        /// </summary>
        /// <value>The Summary report data execution timeout in sec.</value>
        int SummaryReportDataExecutionTimeoutInSec { get; }
    }
}
