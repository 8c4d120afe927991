// Stands in for the interface ITrueCPRData of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface ITrueCPRData
    {
        ushort LogStatus { get; set; }
        uint TotalLifetimeCompressions { get; set; }
        uint TotalLifetimeOperation { get; set; }
        short StatusFlagsRecordSize { get; set; }
        int StatusFlagsSampleRate { get; set; }
        int StatusFlagsStreamLength { get; set; }
        object StatusFlagsStream();
        ITrueCPRSummaries TrueCPRSummaries();
    }
}
