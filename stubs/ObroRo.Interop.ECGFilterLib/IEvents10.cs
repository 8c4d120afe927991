// Stands in for the interface IEvents10 of ObroRo.Interop.ECGFilterLib, the interop assembly of the suite's native ECG
// filters (not available here).
namespace ObroRo.Interop.ECGFilterLib
{
    public interface IEvents10 : IEvents
    {
    }
}
