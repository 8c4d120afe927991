/*
 * A generic converter that creates a fresh instance of the PDOConverter subtype T on each call. It
 * converts one file with that instance and builds the ILNCaseFile from it. Directories are refused
 * with a ConverterException whose message carries only the item's Name, not its full path. The
 * instance is disposed in finally, after CreateCaseFile has finished reading from it.
 */
using ObroRo.ConverterBase;
using ObroRo.ImportingService.Common.Resources;
using ObroRo.Interop.LifenetInterfaceDefs;
using System;
using System.Globalization;
using System.IO;

namespace ObroRo.ImportingService.Common.Converters
{
    /// <summary>
    /// Provides encapsulation of converter components.
    /// </summary>
    /// <typeparam name="T">A type of converter to be used.</typeparam>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "This refactored code was written before we had Visual Studio static code metrics. Cannot fix since it would cause code duplication.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors",
        Justification = "By design. Derives from the sealed class because of a specific functionality requirement.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable",
        Justification = "Type is disposed in the methods where it is created. However if statentes omits from being properly called.")]
    internal sealed class FileConverter<T> : Converter where T : PDOConverter, new()
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "The variable is checked for null in the methods where it is referenced.")]
        public override ILNCaseFile Convert(FileSystemInfo path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            if (!FileSystemHelper.IsFile(path))
            {
                throw new ConverterException(string.Format(CultureInfo.InvariantCulture,
                    NonLocalizableStrings.FileExpected, path.Name));
            }

            // The new() constraint lets Activator.CreateInstance<T> use T's parameterless
            // constructor. The cast to PDOConverter always succeeds because T is constrained to
            // derive from it.
            var convInstance = (PDOConverter)Activator.CreateInstance<T>();

            try
            {
                // Only ConvertFile is used here, since directories were already rejected above.
                // CreateCaseFile must run before the finally block disposes convInstance.
                convInstance.ConvertFile(path.FullName);
                return PDOConverter.CreateCaseFile(convInstance);
            }
            finally
            {
                if (convInstance != null)
                {
                    convInstance.Dispose();
                }
            }
        }
    }
}
