/*
 * Produces an ILNCaseFile from a file or directory using the COM converter class resolved from
 * ObroRo.Interop.LifeNetLP500ToDevObj. Convert validates the path, creates a converter wrapped in
 * DisposableCom, and picks Convert or ConvertFile depending on whether the path is a directory.
 * PDOConverter.CreateCaseFile then builds the case file from that same converter before the using
 * block releases it.
 */
using ObroRo.ConverterBase;
using ObroRo.CSS.ToolBox;
using System;
using System.IO;
using ObroRo.Interop.LifeNetLP500ToDevObj;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CSS.ToolBox.ComHelpers;

namespace ObroRo.ImportingService.Common.Converters
{
    /// <summary>
    /// Provides encapsulation of ObroRo.Interop.LifeNetLP500ToDevObj component.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "This refactored code was written before we had Visual Studio static code metrics. Cannot fix since it would cause code duplication.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors",
        Justification = "By design. Derives from the sealed class because of a specific functionality requirement.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable",
        Justification = "Disposed in the body of the method that instantiates this class")]
    internal sealed class LP500Converter : Converter
    {
        /// <summary>
        /// Every call creates and disposes its own COM converter, so the sealed class holds no
        /// state across calls.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "The variable is checked for null in the ConvertDevicePath private method and other methods.")]
        public override ILNCaseFile Convert(FileSystemInfo path)
        {
            // The argument is checked before the COM object is created, so a null path allocates
            // nothing.
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            // ConverterClass resolves through the ObroRo.Interop.LifeNetLP500ToDevObj using
            // directive. The identical line in LP12Converter and CoffConverter builds a different
            // COM class.
            using (DisposableCom<ObroRo.Interop.LifenetInterfaceDefs.IConverter> converter = new DisposableCom<ObroRo.Interop.LifenetInterfaceDefs.IConverter>(new ConverterClass()))
            {
                // Directories are passed whole to Convert; any item without the Directory
                // attribute goes through ConvertFile.
                if (FileSystemHelper.IsDirectory(path))
                {
                    converter.Value.Convert(path.FullName);
                }
                else
                {
                    converter.Value.ConvertFile(path.FullName);
                }
                // The result is taken before the using block ends; once the block exits, the
                // converter it reads from is disposed.
                return PDOConverter.CreateCaseFile(converter.Value);
            }
        }
    }
}
