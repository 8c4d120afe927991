// Stand-in for ObroRo.Interop.LifeNetViewerConfig (interop of the native waveform viewer configuration, not available here):
// the measurement units a scale table is asked for.
namespace ObroRo.Interop.LifeNetViewerConfig
{
    public enum Units
    {
        UNITS_MMHG,
        UNITS_KPA,
        UNITS_PERCENT,
        UNITS_MM,
        UNITS_IN,
        UNITS_OHMS,
        /// <summary>mm/mV, the ECG gain unit.</summary>
        UNITS_MM_M
    }
}
