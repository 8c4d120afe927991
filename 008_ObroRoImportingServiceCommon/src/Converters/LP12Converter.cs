/*
 * Wraps the COM converter class resolved from ObroRo.Interop.LifeNetLP12ToDevObj behind the
 * Converter base, so callers get an ILNCaseFile from either a file or a directory. Each Convert
 * call builds its own COM converter inside a DisposableCom wrapper. It loads the path with Convert
 * for directories or ConvertFile for everything else, then has PDOConverter.CreateCaseFile build
 * the result. The class keeps no fields, so separate calls never share a converter.
 */
using ObroRo.ConverterBase;
using ObroRo.Interop.LifeNetLP12ToDevObj;
using ObroRo.CSS.ToolBox;
using ObroRo.Interop.LifenetInterfaceDefs;
using System;
using System.IO;
using ObroRo.CSS.ToolBox.ComHelpers;

namespace ObroRo.ImportingService.Common.Converters
{
    /// <summary>
    /// Provides encapsulation of ObroRo.Interop.LifeNetLP12ToDevObj component.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "This refactored code was written before we had Visual Studio static code metrics. Cannot fix since it would cause code duplication.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors",
        Justification = "By design. Derives from the sealed class because of a specific functionality requirement.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable",
        Justification = "This is disposed in the body of the method that instantiates this type")]
    internal class LP12Converter : Converter
    {
        /// <summary>
        /// Provides encapsulation method to perform the object conversion.
        /// </summary>
        /// <param name="path">The path to be converted.</param>
        /// <returns>The case file converted.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "The variable is checked for null in the ConvertDevicePath private method and other methods.")]
        public override ILNCaseFile Convert(FileSystemInfo path)
        {
            // Null is refused up front, before any COM object is created. Without this check,
            // FileSystemHelper.IsDirectory would throw its own ArgumentNullException under a
            // different parameter name.
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            // ConverterClass here resolves through the ObroRo.Interop.LifeNetLP12ToDevObj using
            // directive. The identical line in LP500Converter and CoffConverter builds a different
            // COM class.
            using (DisposableCom<ObroRo.Interop.LifenetInterfaceDefs.IConverter> converter = new DisposableCom<ObroRo.Interop.LifenetInterfaceDefs.IConverter>(new ConverterClass()))
            {
                // IsDirectory tests the Directory attribute bit, so any item without that bit
                // takes the ConvertFile branch.
                if (FileSystemHelper.IsDirectory(path))
                {
                    converter.Value.Convert(path.FullName);
                }
                else
                {
                    converter.Value.ConvertFile(path.FullName);
                }
                // CreateCaseFile runs inside the using block because the wrapper, and with it the
                // COM converter, is disposed as soon as the block exits.
                return PDOConverter.CreateCaseFile(converter.Value);
            }
        }
    }
}
