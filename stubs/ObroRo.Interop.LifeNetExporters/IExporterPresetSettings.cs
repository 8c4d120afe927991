// Stand-in for ObroRo.Interop.LifeNetExporters (interop of the native case exporters, not available here):
// one export preset of the preset list; it creates the exporter that the preset configures.
namespace ObroRo.Interop.LifeNetExporters
{
    public interface IExporterPresetSettings
    {
        /// <summary>The preset's name as shown to the user.</summary>
        string Name { get; }

        /// <summary>Creates the exporter configured by this preset.</summary>
        IExporterPreset CreatePreset();
    }
}
