/*
 * Casts SdkReportType to and from the interop ReportType by underlying value; the class and both
 * methods are internal.
 */
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.SDK.Types
{
    internal static class SdkReportTypeExtensions
    {
        // NOTE: The SdkReportType and ReportType enumerations are auto-generated

        internal static ReportType ToOriginalType(this SdkReportType x)
        {
            // No range check is made.
            return (ReportType)x;
        }

        internal static SdkReportType ToImportedType(this ReportType x)
        {
            return (SdkReportType)x;
        }
    }
}
