// Stand-in for ObroRo.Interop.LifeNetExporters (interop of the native case exporters, not available here):
// the coclass interface of the export preset list; it enumerates the presets (IExporterPresetSettings).
using System.Collections;

namespace ObroRo.Interop.LifeNetExporters
{
    public interface ExporterPresetsSettings : IEnumerable
    {
    }
}
