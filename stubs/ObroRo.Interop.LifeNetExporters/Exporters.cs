// Stand-in for ObroRo.Interop.LifeNetExporters (interop of the native case exporters, not available here):
// the creatable exporters object. The native set-up dialog can't be had, so Setup shows nothing and changes no preset.
namespace ObroRo.Interop.LifeNetExporters
{
    public class Exporters : IExporters
    {
        public void Setup()
        {
        }
    }
}
