/*
 * Lists the host programs a configuration can be requested for. Unknown is 0 and the rest count up
 * from there, so Sdk is 7.
 */
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.Abstract
{
    [Guid("020AB178-00E7-4494-83B9-28695C7BD198")]
    [ComVisible(true)]    
    public enum ApplicationContext
    {
        Unknown = 0,
        DTExpress,
        CodeStat,
        CaseViewApp,
        DevComm,
        ImportingService,
        DatabaseUtilities,
        Sdk
    }
}
