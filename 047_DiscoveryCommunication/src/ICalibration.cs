/*
 * COM-visible calibration operations on a device. GetData returns a generic list, which COM cannot
 * marshal, so it is hidden from COM; GetCalibrationData offers sample data through
 * ICalibrationDataList instead. Sample counts are a byte, so they range from 0 to 255.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Discovery.Communication.Entities;

namespace Discovery.Communication
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("E8DBDAF8-74FA-431F-96A4-9FF7414D0877")]
    [ComVisible(true)]
    public interface ICalibration
    {        
        [ComVisible(false)]
        IList<CalibrationData> GetData(byte sampleCount);

        ICalibrationDataList GetCalibrationData(byte sampleCount);

        void SetCoilScalingCoefficients(CoilScalingCoefficients constants);

        void SetForceSensorCoefficients(ForceSensorCoefficients constants);

        CoilScalingCoefficients GetCoilScalingCoefficients();

        ForceSensorCoefficients GetForceSensorCoefficients();
    }
}
