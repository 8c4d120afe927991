using ObroRo.ConverterBase;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.LifeNetLpCr2ToDevObj;
using ObroRo.Interop.LifenetInterfaceDefs;
using System;
using System.IO;
using TimeZoneInfo = System.TimeZoneInfo;

namespace ObroRo.ImportingService.Common.Converters
{
    /// <summary>
    /// Provides encapsulation of ObroRo.LifeNetLpCr2ToDevObj.Converter.
    /// </summary>
    internal sealed class LpCr2Converter : Converter
    {
        /// <summary>
        /// This is handed to every converter this instance creates. Null is not checked here.
        /// </summary>
        private readonly TimeZoneInfo _timeZone;

        /// <summary>
        /// Initializes a new instance of the <see cref="LpCr2Converter"/> class.
        /// </summary>
        /// <param name="timeZone">The time zone to be attached to the converted objects.</param>
        public LpCr2Converter(TimeZoneInfo timeZone)
        {
            _timeZone = timeZone;
        }

        /// <summary>
        /// Provides encapsulation method to perform the object conversion.
        /// </summary>
        /// <param name="path">The path to be converted.</param>
        /// <returns>The case file converted.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "The variable is checked for null in the ConvertDevicePath private method and other methods.")]
        public override ILNCaseFile Convert(FileSystemInfo path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            // The schemas path is read from the configuration service on each call, so
            // IConfigurationService must be registered before the first conversion.
            var configService = ApplicationWideServices.Lookup<IConfigurationService>();
            var featureInfo = configService.Configuration.FeatureSpecificSettings.FeatureInfo;

            // A directory goes to Convert and a file to ConvertFile. CreateCaseFile then runs
            // inside the using block, so it completes before the converter is disposed.
            using (PDOConverter converter = new LifeNetLpCr2ToDevObj.Converter(featureInfo.ConverterSchemasPath, _timeZone))
            {
                if (FileSystemHelper.IsDirectory(path))
                {
                    converter.Convert(path.FullName);
                }
                else
                {
                    converter.ConvertFile(path.FullName);
                }

                return PDOConverter.CreateCaseFile(converter);
            }
        }
    }
}
