// Stand-in for ObroRo.Interop.Calibrate (interop of the native screen calibration dialog, not available here):
// the calibration interface.
namespace ObroRo.Interop.Calibrate
{
    public interface Calibration
    {
        /// <summary>Lets the user calibrate the screen's physical scale.</summary>
        void Calibrate();
    }
}
