using System;
using System.Globalization;
using System.IO;
using ObroRo.ImportingService.Common.Converters;
using ObroRo.ImportingService.Common.Resources;
using LifeNetTrueCPRToDevObj;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.Data;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetAudioToDevObj;
using ObroRo.LifeNetWaveformXmlToDevObj;

namespace ObroRo.ImportingService.Common
{
  public static class ConverterSelector
  {
    /// <summary>
    /// Create a converter for a filesysteminfo (works for both 
    /// files and folders)
    /// </summary>
    /// <param name="fileSystemObject">A file or a folder</param>
    /// <param name="isSysalio">true when the fileSystemObject is from
    /// produced by PC Offline</param>
    public static Converters.IConverter CreateConverter(
      FileSystemInfo fileSystemObject,
      out bool isSysalio,
      TimeZoneInfo timeZone = null
      )
    {
      // The out flag starts false so every path assigns it, including the exception path; only the
      // SYSALIO branch sets it to true.
      InputDataType dataType = DataTypeHelper.GetDataType(fileSystemObject);
      isSysalio = false;
      switch (dataType)
      {
        case InputDataType.Scp:
          return new LP12Converter();

        case InputDataType.ScpLP500:
          return new LP500Converter();

        case InputDataType.Coff:
          return new CoffConverter();

        case InputDataType.Sysalio:
          isSysalio = true;
          return new SYSALIOConverter();

        case InputDataType.Pdo:
          return new DeviceEpisodeConverter();

        case InputDataType.TrueCPR:
          return new TrueCPRConverter();

        case InputDataType.TrueCPRZip:
          return new FileConverter<LifeNetTrueCPRToDevObj.ZipConverter>();

        case InputDataType.WaveformXml:
          return new FileConverter<ObroRo.LifeNetWaveformXmlToDevObj.Converter>();

        case InputDataType.WaveformZip:
          return new FileConverter<ObroRo.LifeNetWaveformXmlToDevObj.ZipConverter>();

        // These three types must match the list AudioConverter accepts, or its constructor throws
        // ArgumentOutOfRangeException.
        case InputDataType.AudioLao:
        case InputDataType.AudioMp3:
        case InputDataType.AudioWav:
          return new AudioConverter(dataType);

        // Only this converter receives the time zone; the other types ignore it, so their dates
        // are not localized.
        case InputDataType.LpCr2Xml:
          return new LpCr2Converter(timeZone);

        // Any type without a converter, including unrecognized input, ends here with a localized
        // error naming the file and the upper-cased type.
        default:
          throw new Exceptions.ImportingServiceException(string.Format(CultureInfo.CurrentCulture, LocalizableStrings.CannotFindConverter,
                                       fileSystemObject.Name, dataType.ToString().ToUpper(CultureInfo.CurrentCulture)));
      }
    }

    /// <summary>
    /// Convert a file or a folder to a case file
    /// </summary>
    /// <param name="data">A file or folder</param>
    /// <param name="timeZone">timezone for dates to be localized to</param>
    /// <returns>A lifenet case file</returns>
    public static ILNCaseFile Convert(FileSystemInfo data, TimeZoneInfo timeZone = null)
    {
      // The SYSALIO flag is discarded; callers that need it use the overload below.
      bool isSysalio;
      return Convert(data, out isSysalio, timeZone);
    }

    public static ILNCaseFile Convert(
      FileSystemInfo data,
      out bool isSysalio,
      TimeZoneInfo timeZone = null
      )
    {
      // The converter is disposed once Convert returns or throws, so the case file has to be fully
      // built before the using block exits.
      using (var converter = CreateConverter(data, out isSysalio, timeZone))
      {
        return converter.Convert(data);
      }
    }
  }
}
