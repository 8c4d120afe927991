/*
 * Converts between the SDK TrueCPR default-patient enum and LNDefaultPatient by numeric cast, so
 * values pass unchecked and an unmatched number carries over without throwing.
 */
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard.Abstract;

namespace ObroRo.SDK.Types
{
  internal static class SdkTrueCPRDefaultPatientExtensions
  {
    internal static LNDefaultPatient ToOriginalType(this SdkTrueCPRDefaultPatient x)
    {
      return (LNDefaultPatient)x;
    }

    internal static SdkTrueCPRDefaultPatient ToImportedType(this LNDefaultPatient x)
    {
      return (SdkTrueCPRDefaultPatient)x;
    }
  }
}
