using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.ImportingService.Common.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;
using System;
using System.Globalization;
using System.IO;

namespace ObroRo.ImportingService.Common.Converters
{
    /// <summary>
    /// This class loads a case file from a temporary copy of the given file.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "This refactored code was written before we had Visual Studio static code metrics. Cannot fix since it would cause code duplication.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors",
        Justification = "By design. Derives from the sealed class because of a specific functionality requirement.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "This class is disposed in derived class.")]
    public class SYSALIOConverter : Converter
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "The variable is checked for null at the beginning of the methods.")]
        public override ILNCaseFile Convert(FileSystemInfo path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            // Only single files are accepted. A directory throws ArgumentException before any
            // temporary copy is made.
            if (!FileSystemHelper.IsFile(path))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.FileExpected,
                    path.FullName), "path");
            }

            // Looks up the temporary file service
            ITempFileService tempFileService = ApplicationWideServices.Lookup<ITempFileService>();

            // Copies the file to temporary folder
            string pcrFilePath = tempFileService.TempFileManager.CopyToTempStorage(path.FullName, false).FullName;

            // The required outgoing type for this converter is an interface that will load the file container in the path
            ILNCaseFile caseFile = new CaseFileClass();

            // Loads the file, where PCR is a SYSALIO XML file.
            caseFile.Load(pcrFilePath, true);

            // The case file is loaded from the temporary copy, not from path, and is returned
            // undisposed, so the caller owns it. ITempFileService must be registered with
            // ApplicationWideServices before Convert runs.
            return caseFile;
        }
    }
}
