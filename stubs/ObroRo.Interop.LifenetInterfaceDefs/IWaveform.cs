// Stands in for the interface IWaveform of ObroRo.Interop.LifenetInterfaceDefs, the type library of the
// suite's native COM components (not available here).
namespace ObroRo.Interop.LifenetInterfaceDefs
{
    public interface IWaveform
    {
        short LeadID { get; set; }
        int SampleRate { get; set; }
        short SampleSize { get; set; }
        int CountsPerUnit { get; set; }
        int BaseLineCutoff { get; set; }
        int LowPassCutoff { get; set; }
        bool DataIsFiltered { get; set; }
        int StreamLength { get; set; }
        object Stream();
        void ResetStream();
        ISegments Segments();
    }
}
