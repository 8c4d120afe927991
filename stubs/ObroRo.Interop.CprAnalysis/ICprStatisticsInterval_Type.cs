// Stand-in for ObroRo.Interop.CprAnalysis (interop of the native CPR analysis component): ICprStatisticsInterval_Type.
namespace ObroRo.Interop.CprAnalysis
{
    /// <summary>
    /// The kind of an interval; the values are those of the SDK's SdkCprStatisticsIntervalType, which is cast from it.
    /// </summary>
    public enum ICprStatisticsInterval_Type
    {
        Regular = 0,
        ExtraVeryFirst = 2,
        ExtraVeryLast = 3
    }
}
