/*
 * Identifies companion applications whose component paths IApplicationsInfo returns. Unknown is 0
 * and VoiceRecorder ends at 8. Do not mix these values with ApplicationContext: DevComm is 5 here
 * but 4 there.
 */
using System.Runtime.InteropServices;

namespace ObroRo.LifeNetSettings.ConfigurationBag.Components.Abstract
{
    [Guid("54A30BBB-A076-4380-B864-8C61E2C48D99")]
    [ComVisible(true)]
    public enum ApplicationId
    {
        Unknown = 0,
        CodeStatReviewer,
        DbUtilities,
        CsImporter,
        DataTransfer,
        DevComm, 
        EventViewer,
        FeatureKeyConfig,
        VoiceRecorder
    }
}
