/*
 * Casts SdkEventType to and from the interop EventType by underlying value; the class and both
 * methods are internal.
 */
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.SDK.Types
{
    internal static class SdkEventTypeExtensions
    {
        // NOTE: The SdkEventType and EventType enumerations are auto-generated

        internal static EventType ToOriginalType(this SdkEventType x)
        {
            // Undefined values are not rejected.
            return (EventType)x;
        }

        internal static SdkEventType ToImportedType(this EventType x)
        {
            return (SdkEventType)x;
        }
    }
}
