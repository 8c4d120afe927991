/*
 * Converts the data model's ComNullableDateTime into the SDK struct by way of a DateTime?, so an
 * empty value stays empty.
 */
namespace ObroRo.SDK.Types
{
  using System;

  using ObroRo.CodeStatDataModel.Utils;

  internal static class SdkComNullableDateTimeExtensions
  {
    internal static SdkComNullableDateTime ToImportedType(this ComNullableDateTime val)
    {
      return new SdkComNullableDateTime(val.HasValue ? (DateTime?)val.Value : (DateTime?)null);
    }
  }
}
