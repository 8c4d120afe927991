using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DownloadWizard.Abstract;

namespace ObroRo.SDK.Types
{
  /// <summary>
  ///   Provides functionality for translating between the <see cref="SdkDefaultDevice" /> and
  ///   <see cref="LNDefaultDevice" />.
  /// </summary>
  internal static class SdkDefaultDeviceExtensions
  {
    /// <summary>
    ///   Translates the specified imported type into its original type.
    /// </summary>
    /// <param name="x">
    ///   The x.
    /// </param>
    /// <returns>
    ///   The <see cref="LNDefaultDevice" />.
    /// </returns>
    internal static LNDefaultDevice ToOriginalType(this SdkDefaultDevice x)
    {
      // A plain enum cast. Correctness depends on both enums keeping the same underlying numbers,
      // and an unmatched number passes through unchecked.
      return (LNDefaultDevice)x;
    }

    /// <summary>
    ///   Translates the specified original type into its imported type.
    /// </summary>
    /// <param name="x">
    ///   The x.
    /// </param>
    /// <returns>
    ///   The <see cref="SdkDefaultDevice" />.
    /// </returns>
    internal static SdkDefaultDevice ToImportedType(this LNDefaultDevice x)
    {
      // Same numeric cast in the other direction, also with no validation of the value.
      return (SdkDefaultDevice)x;
    }
  }
}
