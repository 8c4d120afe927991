using System;
using System.IO;

using ObroRo.LifeNetSettings.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ImportingSettings.Abstract;
using ObroRo.SDK.Exceptions;
using ObroRo.SDK.Resources;

namespace ObroRo.SDK.Integration
{
    /// <summary>
    /// Provides helper methods to simplify using <see cref="ImporterDirectory"/>.
    /// </summary>
    public static class ImporterDirectoryExtensions
    {
        /// <summary>
        /// Gets the <see cref="DirectoryInfo"/> for the specified directory.
        /// </summary>
        /// <param name="directory">
        /// One of the <see cref="ImporterDirectory"/> enumeration's members.
        /// </param>
        /// <returns>The corresponding <see cref="DirectoryInfo"/>.</returns>
        /// <exception cref="SdkConfigurationException">
        ///     <para>The configured directory path is null or empty.</para>
        /// </exception>
        public static DirectoryInfo GetDirectoryInfo(this ImporterDirectory directory)
        {
            // A new ConfigurationManager is built on every call. The importer's settings supply
            // all four paths.
            var configManager = new LifeNetSettings.ConfigurationManager();
            IImportingSettings importingConfig = configManager.GetConfiguration(ApplicationContext.ImportingService).FeatureSpecificSettings.ImportingSettings;

            string directoryPath;
            switch (directory)
            {
                case ImporterDirectory.Import:
                    directoryPath = importingConfig.ImportDir;
                    break;
                case ImporterDirectory.FailedImport:
                    directoryPath = importingConfig.FailedImportDir;
                    break;
                case ImporterDirectory.SdkIntegration:
                    directoryPath = importingConfig.SDKIntegrationFolder;
                    break;
                case ImporterDirectory.DatabaseImport:
                    directoryPath = importingConfig.DatabaseImportFolder;
                    break;
                // Any value outside the four named members, such as an integer cast to the enum,
                // ends up here.
                default:
                    throw new ArgumentOutOfRangeException("directory");
            }

            // An empty or null setting is rejected here, before DirectoryInfo would throw its own
            // argument exception.
            if (string.IsNullOrEmpty(directoryPath))
            {
                throw new SdkConfigurationException(NonLocalizableStrings.ImporterDirectoryPathIsMissingError);
            }

            var retVal = new DirectoryInfo(directoryPath);

            // if the directory doesn't actually exist on the file system we'll create it
            // before passing the corresponding DirectoryInfo object out.
            if (retVal.Exists == false)
            {
                // Create also makes missing parent folders and does nothing if the folder already
                // exists by now.
                retVal.Create();

                // Refresh to fixup any caching that might otherwise use Create time.
                retVal.Refresh();
            }

            return retVal;
        }

        /// <summary>
        /// Gets the number of top-level items in the specified directory.
        /// </summary>
        /// <param name="directory">
        /// One of the <see cref="ImporterDirectory"/> enumeration's members.
        /// </param>
        /// <returns>The count of items.</returns>
        public static int GetItemsCount(this ImporterDirectory directory) 
        {
            var dir = directory.GetDirectoryInfo();
            // Counts only top-level files and subfolders, e.g. 3 files and 2 folders give 5. A
            // missing folder is created above and then counts 0.
            return dir.Exists ? dir.GetFiles().Length + dir.GetDirectories().Length : 0;
        } 
    }
}
