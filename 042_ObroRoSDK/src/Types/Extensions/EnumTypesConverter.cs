/*
 * Converts between the SDK's public enumerations and the internal data-model, interop and settings
 * enumerations, with one extension method per direction for each pair. Each method is a switch
 * that maps the listed members one to one and throws ArgumentOutOfRangeException naming the
 * parameter for any other value. A member added on either side without a matching case therefore
 * fails at conversion time instead of passing through. Overloads share the names ToImportedType
 * and ToInternalType and are chosen by the receiver's type. The integer-to-timeout conversion is
 * the only method that falls back to a value instead of throwing.
 */
namespace ObroRo.SDK.Types.Extensions
{
  using System;
  using System.Drawing.Imaging;

  using ObroRo.CodeStatDataModel.BusinessLogic.RegionAllocation;
  using ObroRo.Interop.LifenetInterfaceDefs;
  using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard.Abstract;

  /// <summary>
  /// Because the class is static and internal, its extension methods are visible only inside this
  /// assembly, and only where this namespace is imported.
  /// </summary>
  internal static class EnumTypesConverter
  {
    /// <summary>
    /// Undefined maps to Unknown, so an unassigned region still converts. Any value outside the six
    /// listed members, such as an integer cast to RegionId, throws.
    /// </summary>
    public static SdkLifepakReportChannels ToImportedType(this RegionId regionId)
    {
      switch (regionId)
      {
        case RegionId.Channel1:
          return SdkLifepakReportChannels.Channel1;
        case RegionId.Channel2:
          return SdkLifepakReportChannels.Channel2;
        case RegionId.Channel3:
          return SdkLifepakReportChannels.Channel3;
        case RegionId.CompressionDepth:
          return SdkLifepakReportChannels.CompressionDepth;
        case RegionId.Impedance:
          return SdkLifepakReportChannels.Impedance;
        case RegionId.Undefined:
          return SdkLifepakReportChannels.Unknown;
        default:
          throw new ArgumentOutOfRangeException("regionId");
      }
    }

    /// <summary>
    /// This is the inverse of the region mapping above over the same six pairs, so converting
    /// Channel2 to RegionId and back yields Channel2.
    /// </summary>
    public static RegionId ToInternalType(this SdkLifepakReportChannels sdkLifepakReportChannels)
    {
      switch (sdkLifepakReportChannels)
      {
        case SdkLifepakReportChannels.Channel1:
          return RegionId.Channel1;
        case SdkLifepakReportChannels.Channel2:
          return RegionId.Channel2;
        case SdkLifepakReportChannels.Channel3:
          return RegionId.Channel3;
        case SdkLifepakReportChannels.CompressionDepth:
          return RegionId.CompressionDepth;
        case SdkLifepakReportChannels.Impedance:
          return RegionId.Impedance;
        case SdkLifepakReportChannels.Unknown:
          return RegionId.Undefined;
        default:
          throw new ArgumentOutOfRangeException("sdkLifepakReportChannels");
      }
    }

    /// <summary>
    /// Names change as well as types: Depth becomes CompressionDepth, Rate becomes CompressionRate,
    /// and Invalid is exposed as Unknown.
    /// </summary>
    public static SdkTrueCPRChannels ToImportedType(this TrueCPRChannel trueCprChannel)
    {
      switch (trueCprChannel)
      {
        case TrueCPRChannel.Depth:
          return SdkTrueCPRChannels.CompressionDepth;
        case TrueCPRChannel.Rate:
          return SdkTrueCPRChannels.CompressionRate;
        case TrueCPRChannel.Invalid:
          return SdkTrueCPRChannels.Unknown;
        default:
          throw new ArgumentOutOfRangeException("trueCprChannel");
      }
    }

    /// <summary>
    /// This reverses the TrueCPR channel mapping, sending Unknown back to Invalid, so Invalid and
    /// Unknown round-trip to each other.
    /// </summary>
    public static TrueCPRChannel ToInternalType(this SdkTrueCPRChannels sdkTrueCprChannels)
    {
      switch (sdkTrueCprChannels)
      {
        case SdkTrueCPRChannels.CompressionDepth:
          return TrueCPRChannel.Depth;
        case SdkTrueCPRChannels.CompressionRate:
          return TrueCPRChannel.Rate;
        case SdkTrueCPRChannels.Unknown:
          return TrueCPRChannel.Invalid;
        default:
          throw new ArgumentOutOfRangeException("sdkTrueCprChannels");
      }
    }

    /// <summary>
    /// The four formats map between members of the same name. Any other internal format value
    /// throws.
    /// </summary>
    public static SdkTwelveLeadFormat ToImportedType(this TwelveLeadFormat twelveLeadFormat)
    {
      switch (twelveLeadFormat)
      {
        case TwelveLeadFormat.TwelveLeadFormat12Channel:
          return SdkTwelveLeadFormat.TwelveLeadFormat12Channel;
        case TwelveLeadFormat.TwelveLeadFormat3Channel:
          return SdkTwelveLeadFormat.TwelveLeadFormat3Channel;
        case TwelveLeadFormat.TwelveLeadFormat4Channel:
          return SdkTwelveLeadFormat.TwelveLeadFormat4Channel;
        case TwelveLeadFormat.TwelveLeadMeasurementMatrix:
          return SdkTwelveLeadFormat.TwelveLeadMeasurementMatrix;
        default:
          throw new ArgumentOutOfRangeException("twelveLeadFormat");
      }
    }

    /// <summary>
    /// This mirrors the format mapping with the same four pairs, so a round trip returns the
    /// starting member.
    /// </summary>
    public static TwelveLeadFormat ToInternalType(this SdkTwelveLeadFormat sdkTwelveLeadFormat)
    {
      switch (sdkTwelveLeadFormat)
      {
        case SdkTwelveLeadFormat.TwelveLeadFormat12Channel:
          return TwelveLeadFormat.TwelveLeadFormat12Channel;
        case SdkTwelveLeadFormat.TwelveLeadFormat3Channel:
          return TwelveLeadFormat.TwelveLeadFormat3Channel;
        case SdkTwelveLeadFormat.TwelveLeadFormat4Channel:
          return TwelveLeadFormat.TwelveLeadFormat4Channel;
        case SdkTwelveLeadFormat.TwelveLeadMeasurementMatrix:
          return TwelveLeadFormat.TwelveLeadMeasurementMatrix;
        default:
          throw new ArgumentOutOfRangeException("sdkTwelveLeadFormat");
      }
    }

    /// <summary>
    /// Only the two diagnostic filter IDs are accepted here. A frequency-response or
    /// device-settings ID, which ToCodeSummaryFilter accepts, throws, so callers must pick the
    /// method that matches the target SDK enum.
    /// </summary>
    public static SdkTwelveLeadFilter ToTwelveLeadFilter(this Filter_ID filterId)
    {
      switch (filterId)
      {
        case Filter_ID.FILTER_12_LEAD_DIAGNOSTIC:
          return SdkTwelveLeadFilter.Diagnostic;
        case Filter_ID.FILTER_12_LEAD_MODIFIED_DIAGNOSTIC:
          return SdkTwelveLeadFilter.ModifiedDiagnostic;
        default:
          throw new ArgumentOutOfRangeException("filterId");
      }
    }

    /// <summary>
    /// Five filter IDs are covered: the two diagnostic ones as in ToTwelveLeadFilter, plus FR_1,
    /// FR_2 and device settings. Example: FILTER_12_LEAD_FR_2 yields FrequencyResponse2 here but
    /// throws in ToTwelveLeadFilter.
    /// </summary>
    public static SdkCodeSummaryFilter ToCodeSummaryFilter(this Filter_ID filterId)
    {
      switch (filterId)
      {
        case Filter_ID.FILTER_12_LEAD_DIAGNOSTIC:
          return SdkCodeSummaryFilter.Diagnostic;
        case Filter_ID.FILTER_12_LEAD_MODIFIED_DIAGNOSTIC:
          return SdkCodeSummaryFilter.ModifiedDiagnostic;
        case Filter_ID.FILTER_12_LEAD_FR_1:
          return SdkCodeSummaryFilter.FrequencyResponse1;
        case Filter_ID.FILTER_12_LEAD_FR_2:
          return SdkCodeSummaryFilter.FrequencyResponse2;
        case Filter_ID.FILTER_12_LEAD_DEVICE_SETTINGS:
          return SdkCodeSummaryFilter.DeviceDefault;
        default:
          throw new ArgumentOutOfRangeException("filterId");
      }
    }

    /// <summary>
    /// Both SDK filter enums convert back to the same Filter_ID type. This overload can only
    /// produce the two diagnostic IDs.
    /// </summary>
    public static Filter_ID ToInternalType(this SdkTwelveLeadFilter twelveLeadFilter)
    {
      switch (twelveLeadFilter)
      {
        case SdkTwelveLeadFilter.Diagnostic:
          return Filter_ID.FILTER_12_LEAD_DIAGNOSTIC;
        case SdkTwelveLeadFilter.ModifiedDiagnostic:
          return Filter_ID.FILTER_12_LEAD_MODIFIED_DIAGNOSTIC;
        default:
          throw new ArgumentOutOfRangeException("twelveLeadFilter");
      }
    }

    /// <summary>
    /// This reverses ToCodeSummaryFilter and can produce any of its five IDs. The exception's
    /// parameter name is twelveLeadFilter, as written.
    /// </summary>
    public static Filter_ID ToInternalType(this SdkCodeSummaryFilter twelveLeadFilter)
    {
      switch (twelveLeadFilter)
      {
        case SdkCodeSummaryFilter.Diagnostic:
          return Filter_ID.FILTER_12_LEAD_DIAGNOSTIC;
        case SdkCodeSummaryFilter.ModifiedDiagnostic:
          return Filter_ID.FILTER_12_LEAD_MODIFIED_DIAGNOSTIC;
        case SdkCodeSummaryFilter.FrequencyResponse1:
          return Filter_ID.FILTER_12_LEAD_FR_1;
        case SdkCodeSummaryFilter.FrequencyResponse2:
          return Filter_ID.FILTER_12_LEAD_FR_2;
        case SdkCodeSummaryFilter.DeviceDefault:
          return Filter_ID.FILTER_12_LEAD_DEVICE_SETTINGS;
        default:
          throw new ArgumentOutOfRangeException("twelveLeadFilter");
      }
    }

    /// <summary>
    /// Only the two listed sweep speeds convert. Any other SweepSpeed value throws.
    /// </summary>
    public static SdkSweepSpeed ToImportedType(this SweepSpeed sweepSpeed)
    {
      switch (sweepSpeed)
      {
        case SweepSpeed.SWEEP_25mmPerSec:
          return SdkSweepSpeed.MmPerSecond25;
        case SweepSpeed.SWEEP_50mmPerSec:
          return SdkSweepSpeed.MmPerSecond50;
        default:
          throw new ArgumentOutOfRangeException("sweepSpeed");
      }
    }

    /// <summary>
    /// This reverses the sweep-speed mapping over the same two pairs.
    /// </summary>
    public static SweepSpeed ToInternalType(this SdkSweepSpeed sdkSweepSpeed)
    {
      switch (sdkSweepSpeed)
      {
        case SdkSweepSpeed.MmPerSecond25:
          return SweepSpeed.SWEEP_25mmPerSec;
        case SdkSweepSpeed.MmPerSecond50:
          return SweepSpeed.SWEEP_50mmPerSec;
        default:
          throw new ArgumentOutOfRangeException("sdkSweepSpeed");
      }
    }

    /// <summary>
    /// Seven incident and patient fields map under new names, for example Pat1stName to
    /// PatientFirstName and PatLoc to PatientLocation. Any other IncidentDataEnum value throws.
    /// </summary>
    public static SdkDeviceDataFields ToImportedType(this IncidentDataEnum incidentDataEnum)
    {
      switch (incidentDataEnum)
      {
        case IncidentDataEnum.IncID:
          return SdkDeviceDataFields.IncidentId;
        case IncidentDataEnum.PatID:
          return SdkDeviceDataFields.PatientId;
        case IncidentDataEnum.Pat1stName:
          return SdkDeviceDataFields.PatientFirstName;
        case IncidentDataEnum.PatLastName:
          return SdkDeviceDataFields.PatientLastName;
        case IncidentDataEnum.PatAge:
          return SdkDeviceDataFields.PatientAge;
        case IncidentDataEnum.PatSex:
          return SdkDeviceDataFields.PatientSex;
        case IncidentDataEnum.PatLoc:
          return SdkDeviceDataFields.PatientLocation;
        default:
          throw new ArgumentOutOfRangeException("incidentDataEnum");
      }
    }

    /// <summary>
    /// The cases are listed in a different order from the forward mapping but pair the same seven
    /// members, so each field round-trips.
    /// </summary>
    public static IncidentDataEnum ToInternalType(this SdkDeviceDataFields sdkDeviceDataFields)
    {
      switch (sdkDeviceDataFields)
      {
        case SdkDeviceDataFields.PatientAge:
          return IncidentDataEnum.PatAge;
        case SdkDeviceDataFields.PatientLocation:
          return IncidentDataEnum.PatLoc;
        case SdkDeviceDataFields.PatientFirstName:
          return IncidentDataEnum.Pat1stName;
        case SdkDeviceDataFields.PatientLastName:
          return IncidentDataEnum.PatLastName;
        case SdkDeviceDataFields.PatientId:
          return IncidentDataEnum.PatID;
        case SdkDeviceDataFields.IncidentId:
          return IncidentDataEnum.IncID;
        case SdkDeviceDataFields.PatientSex:
          return IncidentDataEnum.PatSex;
        default:
          throw new ArgumentOutOfRangeException("sdkDeviceDataFields");
      }
    }

    /// <summary>
    /// The three default-patient choices map case by case and anything else throws.
    /// SdkTrueCPRDefaultPatientExtensions, by contrast, converts the same internal enum with a
    /// numeric cast.
    /// </summary>
    public static SdkLifepakDefaultPatient ToImportedLifepakDefaultPateint(this LNDefaultPatient lifepakDefaultPatient)
    {
      switch (lifepakDefaultPatient)
      {
        case LNDefaultPatient.LNDefaultPatientAll:
          return SdkLifepakDefaultPatient.All;
        case LNDefaultPatient.LNDefaultPatientMostRecent:
          return SdkLifepakDefaultPatient.MostRecent;
        case LNDefaultPatient.LNDefaultPatientNone:
          return SdkLifepakDefaultPatient.None;
        default:
          throw new ArgumentOutOfRangeException("lifepakDefaultPatient");
      }
    }

    /// <summary>
    /// This reverses the default-patient mapping for the three listed members.
    /// </summary>
    public static LNDefaultPatient ToInternalType(this SdkLifepakDefaultPatient sdkDefaultPatient)
    {
      switch (sdkDefaultPatient)
      {
        case SdkLifepakDefaultPatient.All:
          return LNDefaultPatient.LNDefaultPatientAll;
        case SdkLifepakDefaultPatient.MostRecent:
          return LNDefaultPatient.LNDefaultPatientMostRecent;
        case SdkLifepakDefaultPatient.None:
          return LNDefaultPatient.LNDefaultPatientNone;
        default:
          throw new ArgumentOutOfRangeException("sdkDefaultPatient");
      }
    }

    /// <summary>
    /// Seven lead types map across. The internal names mix prefixes (SP02 and COMPRESSION_RATE lack
    /// LEADTYPE_), and LEADTYPE_DEPTH becomes CompressionDepth.
    /// </summary>
    public static SdkLeadType ToImportedType(this Lead_Type leadType)
    {
      switch (leadType)
      {
        case Lead_Type.LEADTYPE_ECG:
          return SdkLeadType.ECG;
        case Lead_Type.LEADTYPE_IMPEDANCE:
          return SdkLeadType.Impedance;
        case Lead_Type.LEADTYPE_CO2:
          return SdkLeadType.CO2;
        case Lead_Type.LEADTYPE_IP:
          return SdkLeadType.IP;
        case Lead_Type.SP02:
          return SdkLeadType.SP02;
        case Lead_Type.LEADTYPE_DEPTH:
          return SdkLeadType.CompressionDepth;
        case Lead_Type.COMPRESSION_RATE:
          return SdkLeadType.CompressionRate;
        default:
          throw new ArgumentOutOfRangeException("leadType");
      }
    }

    /// <summary>
    /// This reverses the lead-type mapping over the same seven pairs, so each member round-trips.
    /// </summary>
    public static Lead_Type ToInternalType(this SdkLeadType sdkLeadType)
    {
      switch (sdkLeadType)
      {
        case SdkLeadType.ECG:
          return Lead_Type.LEADTYPE_ECG;
        case SdkLeadType.Impedance:
          return Lead_Type.LEADTYPE_IMPEDANCE;
        case SdkLeadType.CO2:
          return Lead_Type.LEADTYPE_CO2;
        case SdkLeadType.IP:
          return Lead_Type.LEADTYPE_IP;
        case SdkLeadType.SP02:
          return Lead_Type.SP02;
        case SdkLeadType.CompressionDepth:
          return Lead_Type.LEADTYPE_DEPTH;
        case SdkLeadType.CompressionRate:
          return Lead_Type.COMPRESSION_RATE;
        default:
          throw new ArgumentOutOfRangeException("sdkLeadType");
      }
    }

    /// <summary>
    /// As an extension on int, this method appears on every int wherever the namespace is imported.
    /// 100 gives Standard and 250 gives Extended. Any other value, such as 0 or 200, gives Unknown
    /// instead of throwing.
    /// </summary>
    public static SdkConnectionTimeout ToImportedType(this int value)
    {
      switch (value)
      {
        case 100:
          return SdkConnectionTimeout.Standard;
        case 250:
          return SdkConnectionTimeout.Extended;
        default:
          return SdkConnectionTimeout.Unknown;
      }
    }

    /// <summary>
    /// Standard gives 100 and Extended gives 250, but Unknown has no integer and throws. So 200
    /// converted to a timeout and back throws rather than returning 200.
    /// </summary>
    public static int ToInternalType(this SdkConnectionTimeout connectionTimeout)
    {
      switch (connectionTimeout)
      {
        case SdkConnectionTimeout.Standard:
          return 100;
        case SdkConnectionTimeout.Extended:
          return 250;
        default:
          throw new ArgumentOutOfRangeException("connectionTimeout");
      }
    }

    /// <summary>
    /// This conversion is one-way, to a System.Drawing.Imaging ImageFormat. Only these six formats
    /// are supported, and any other value throws.
    /// </summary>
    public static ImageFormat ToImageFormat(this SdkImageFormat sdkImageFormat)
    {
      switch (sdkImageFormat)
      {
        case SdkImageFormat.Jpeg:
          return ImageFormat.Jpeg;
        case SdkImageFormat.Png:
          return ImageFormat.Png;
        case SdkImageFormat.Bmp:
          return ImageFormat.Bmp;
        case SdkImageFormat.Gif:
          return ImageFormat.Gif;
        case SdkImageFormat.Tiff:
          return ImageFormat.Tiff;
        case SdkImageFormat.Emf:
          return ImageFormat.Emf;
        default:
          throw new ArgumentOutOfRangeException("sdkImageFormat");
      }
    }
  }
}
