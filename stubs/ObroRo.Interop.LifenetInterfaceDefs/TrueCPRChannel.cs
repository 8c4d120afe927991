// Stands in for the enum TrueCPRChannel of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public enum TrueCPRChannel
    {
        Invalid = 0,
        Depth = 1,
        Rate = 2,
        Force = 3,
        RecoilIndication = 4,
        PauseIndication = 5,
        ChestHeight_Hmethod = 6,
        ChestHeightPeaks_Hmethod = 7,
        ChestHeightPeaksAmpRatio_Hmethod = 8,
        ChestHeight_Xdimension = 9,
        ChestHeightPeaks_Xdimension = 10,
        ChestHeightPeaksAmpRatio_Xdimension = 11
    }
}
