/*
 * Converts a file or directory to an ILNCaseFile with the managed
 * LifeNetTrueCPRToDevObj.Converter, which is used as a PDOConverter. Each call creates the
 * converter in a using block and loads the path with Convert or ConvertFile depending on the
 * Directory attribute. CreateCaseFile then builds the result from that converter before it is
 * disposed.
 */
using ObroRo.ConverterBase;
using System;
using System.IO;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ImportingService.Common.Converters
{
    /// <summary>
    /// Provides encapsulation of ObroRo.LifeNetToolBox.TrueCPRToDevObj component
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "This refactored code was written before we had Visual Studio static code metrics. Cannot fix since it would cause code duplication.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors",
        Justification = "By design. Derives from the sealed class because of a specific functionality requirement.")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable",
        Justification = "This is created locally in the method as illustrated below. However, the if construct blocks out this from being disposed properly")]
    internal sealed class TrueCPRConverter : Converter
    {
        /// <summary>
        /// No fields are kept, so each call works only with the converter it creates itself.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "The variable is checked for null in the ConvertDevicePath private method and other methods.")]
        public override ILNCaseFile Convert(FileSystemInfo path)
        {
            // A null path throws before the converter is constructed.
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            // The using block disposes the converter on every exit path, including exceptions
            // thrown by Convert or ConvertFile.
            using (PDOConverter converter = new LifeNetTrueCPRToDevObj.Converter())
            {
                if (FileSystemHelper.IsDirectory(path))
                {
                    converter.Convert(path.FullName);
                }
                else
                {
                    converter.ConvertFile(path.FullName);
                }

                // CreateCaseFile must run inside the block, while the converter it reads from has
                // not yet been disposed.
                return PDOConverter.CreateCaseFile(converter);
            }
        }
    }
}
