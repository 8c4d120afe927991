// Stands in for the interface IViewerPrintOut of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IViewerPrintOut
    {
        int BeginPrinting(int hDC, int top, int left, int bottom, int right);
        void PrintPage(int hDC, int nPage);
        void EndPrinting(int hDC);
    }
}
