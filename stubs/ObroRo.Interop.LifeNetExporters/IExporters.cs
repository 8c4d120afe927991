// Stand-in for ObroRo.Interop.LifeNetExporters (interop of the native case exporters, not available here):
// the exporters interface.
namespace ObroRo.Interop.LifeNetExporters
{
    public interface IExporters
    {
        /// <summary>Opens the exporter set-up dialog, where export presets are edited.</summary>
        void Setup();
    }
}
