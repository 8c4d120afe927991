// Stand-in for ObroRo.Interop.LifeNetExporters (interop of the native case exporters, not available here):
// the creatable export preset list. The native exporters the presets would create can't be had, so no preset is
// installed and the list is empty.
using System.Collections;

namespace ObroRo.Interop.LifeNetExporters
{
    public class ExporterPresetsSettingsClass : ExporterPresetsSettings
    {
        public IEnumerator GetEnumerator()
        {
            yield break;
        }
    }
}
