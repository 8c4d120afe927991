/*
 * Records and checks data corrections on a device episode through its ConverterVersion string,
 * which holds the converter version followed by appended correction marks. An episode counts as
 * corrected when its mark is present. For the LP12-to-DevObj converter only, it also counts as
 * corrected when its version is at least the given one.
 */
using System;
using System.Globalization;
using ObroRo.CodeStat.CprAnalysis;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.IncomingDataProcessor.DataCorrection
{
    internal class ConverterInfo
    {
        public const string ImpedanceSampleRateCorrectedMark = "/IMPR";
        public const string ImpedanceScaleCorrectedMark = "/ISC";
        public const string PowerOnEventSampleNumberCorrectedMark = "/POSNC";
        public const string ImpedanceInterpolatedMark = "/IGI";
        public const string ImpedanceInterpolationIsNotNeededMark = "/XIGI";
        private const string LP12ToDevObjConverterId = "LifeNetLP12ToDevObj";


        public static bool IsPDOAlreadyCorrected(IDeviceEpisode deviceEpisode, string correctionMark)
        {
            // No parsed version can exceed this, so only the mark, or version parts equal to
            // int.MaxValue, make the result true.
            var infinitlyNewVersion = new Version(int.MaxValue, int.MaxValue, int.MaxValue); 
            return IsPDOAlreadyCorrected(deviceEpisode, infinitlyNewVersion, correctionMark);
        }


        public static bool IsPDOAlreadyCorrected(IDeviceEpisode deviceEpisode, Version newConverterVersion, string correctionMark)
        {
            var converterVersion = deviceEpisode.ConverterVersion ?? String.Empty;
            int correctionTypeIndex = converterVersion.IndexOf(correctionMark);
            if (correctionTypeIndex != -1)
            {
                return true;
            }

            // Everything from the first '/' on is marks, so it is cut off before parsing; for
            // example, "3.2.8/IMPR" becomes "3.2.8".
            int otherCorrectionStartIndex = converterVersion.IndexOf('/');
            if(otherCorrectionStartIndex != -1)
            {
                converterVersion = converterVersion.Substring(0, otherCorrectionStartIndex);
            }

            if (deviceEpisode.ConverterID == LP12ToDevObjConverterId)
            {
                try
                {
                    string[] versionElements = converterVersion.Split(new char[] {'.'});
                    // Fewer than two parts, such as an empty string, returns false. A missing
                    // third part counts as release 0.
                    if (versionElements.Length >= 2)
                    {
                        int major = int.Parse(versionElements[0], CultureInfo.InvariantCulture);
                        int minor = int.Parse(versionElements[1], CultureInfo.InvariantCulture);
                        int release = versionElements.Length > 2 ? int.Parse(versionElements[2], CultureInfo.InvariantCulture) : 0;

                        // Compared against 3.2.7, versions 3.2.8 and 4.0 give true, while 3.2.6
                        // and 3.1.9 give false.
                        return (major > newConverterVersion.Major)
                               || (major == newConverterVersion.Major && minor > newConverterVersion.Minor)
                               || (major == newConverterVersion.Major && minor == newConverterVersion.Minor && release >= newConverterVersion.Build);
                    }
                }
                catch (Exception e)
                {
                    // A non-numeric part makes int.Parse throw. The error is logged and the method
                    // falls through to false.
                    var loggingService = ApplicationWideServices.Lookup<IEventLoggingService>();
                    loggingService.EventLogger.LogError(e, LogCategory.UserError);
                }
            }

            return false;
        }

        public static void MarkPDOAsCorrected(IDeviceEpisode deviceEpisode, string correctionMark)
        {
            // Appending to a null ConverterVersion yields just the mark.
            deviceEpisode.ConverterVersion += correctionMark;
        }
    }
}
