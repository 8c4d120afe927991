// Stand-in for ObroRo.Interop.LifeNetExporters (interop of the native case exporters, not available here):
// an exporter created from a preset: started once, given the cases one by one, finished once.
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.LifeNetExporters
{
    public interface IExporterPreset
    {
        /// <summary>Begins an export; multipleCases tells whether more than one case follows.</summary>
        void Start(bool multipleCases);

        /// <summary>Exports one case file; false asks the caller to stop.</summary>
        bool Export(ILNCaseFile caseFile);

        /// <summary>Ends the export.</summary>
        void Finish();
    }
}
