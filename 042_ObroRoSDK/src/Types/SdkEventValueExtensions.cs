namespace ObroRo.SDK.Types
{
  using ObroRo.Interop.LifenetInterfaceDefs;

  /// <summary>
  /// Provides sources extensions for <see cref="SdkEventValue"/> and <see cref="EventValue"/>
  /// </summary>
  internal static class SdkEventValueExtensions
  {
    internal static EventValue ToOriginalType(this SdkEventValue x)
    {
      // Cast by underlying number, so SdkEventValue and EventValue must keep matching values.
      return (EventValue)x;
    }

    internal static SdkEventValue ToImportedType(this EventValue x)
    {
      return (SdkEventValue)x;
    }
  }
}
