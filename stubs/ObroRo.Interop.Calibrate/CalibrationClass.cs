// Stand-in for ObroRo.Interop.Calibrate (interop of the native screen calibration dialog, not available here):
// the creatable calibration object. The native dialog can't be had, so Calibrate shows nothing and leaves the
// stored calibration as it is.
namespace ObroRo.Interop.Calibrate
{
    public class CalibrationClass : Calibration
    {
        public void Calibrate()
        {
        }
    }
}
