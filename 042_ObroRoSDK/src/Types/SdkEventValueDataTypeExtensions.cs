namespace ObroRo.SDK.Types
{
  using ObroRo.CodeStatDataModel.Entities.Enumerations;

  /// <summary>
  /// Provides sources extensions for <see cref="SdkEventValueDataType"/> and <see cref="EventValueDataType"/>
  /// </summary>
  internal static class SdkEventValueDataTypeExtensions
  {
    internal static EventValueDataType ToOriginalType(this SdkEventValueDataType x)
    {
      // Numeric cast with no range check. Both data-type enums must stay numerically aligned for
      // conversions to hold.
      return (EventValueDataType)x;
    }

    internal static SdkEventValueDataType ToImportedType(this EventValueDataType x)
    {
      return (SdkEventValueDataType)x;
    }
  }
}
