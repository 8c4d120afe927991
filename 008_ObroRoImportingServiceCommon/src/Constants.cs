using ObroRo.ImportingService.Common.Resources;

namespace ObroRo.ImportingService.Common
{
    /// <summary>
    /// Class container for constant values
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The ImportService name inside de Service Control Manager
        /// </summary>
        public static readonly string ImportingServiceName = "CODE-STAT Importing Service";

        /// <summary>
        /// The ImportService Display name inside the services.msc
        /// </summary>
        public static readonly string ImportingServiceDisplayName = LocalizableStrings.ImportingServiceDisplayName;

        /// <summary>
        /// The Import Service Description
        /// </summary>
        public static readonly string ImportingServiceDescription = LocalizableStrings.ImportingServiceDescription;
    }
}
