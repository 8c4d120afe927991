/*
 * Loads a single file into a device episode COM object and writes it back out with SaveAs under a
 * random name from the temporary file service. It then builds the ILNCaseFile from the loaded
 * episode through PDOConverter.CreateCaseFile. Only files are accepted: a null path or anything
 * IsFile rejects throws before any COM object is created. The wrapper is disposed in a finally
 * block, so it is released whether Load, SaveAs or CreateCaseFile succeeds or throws.
 */
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ComHelpers;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.ConverterBase;
using ObroRo.ImportingService.Common.Resources;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;
using System;
using System.Globalization;
using System.IO;

namespace ObroRo.ImportingService.Common.Converters
{
    /// <summary>
    /// Converts a case file to an episode file
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "This refactored code was written before we had Visual Studio static code metrics. Cannot fix since it would cause code duplication.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors",
        Justification = "By design. Derives from the sealed class because of a specific functionality requirement.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "This class is disposed in derived class.")]
    internal class DeviceEpisodeConverter : Converter
    {
        /// <summary>
        /// The order of the steps is fixed: the episode must be loaded before SaveAs can write it,
        /// and both must finish before CreateCaseFile reads from it.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
        Justification = "The variable is checked for null at the beginning of the method")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "The object is disposed as shown below. However being disposed within a using in an if blox inhibits it from being disposed properly.")]
        public override ILNCaseFile Convert(FileSystemInfo path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            // Unlike the converters that branch between Convert and ConvertFile, this one throws
            // ArgumentException for a directory. The message is formatted with the FileSystemInfo
            // itself rather than its name.
            if (!FileSystemHelper.IsFile(path))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                    NonLocalizableStrings.FileExpected, path), "path");
            }

            // Instantiates the device episode COM object
            DisposableCom<IDeviceEpisode> device = new DisposableCom<IDeviceEpisode>(new DeviceEpisodeClass());

            // The return value is computed before the finally block runs, so the case file is
            // created from an episode that is still alive and is disposed only afterwards.
            try
            {
                // Loads the file path
                device.Value.Load(path.FullName);

                // IDeviceEpisode.SaveAs(string path, bool compile). Creates a temporary file on system.
                device.Value.SaveAs(ApplicationWideServices.Lookup<ITempFileService>().TempFileManager.GetRandomFileName(), false);

                return PDOConverter.CreateCaseFile(device.Value);
            }
            finally
            {
                if (device != null)
                {
                    device.Dispose();
                }
            }
        }
    }
}
