/*
 * Extends the CPR statistics contract with the device model, given both as an enum and as a
 * string.
 */
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.ReportsDataModel.Entities.Abstract {
    public interface IDeviceCPRStatisticsEntity :ICPRStatisticsEntity{
        DeviceModel DeviceModel { get; }

        string DeviceModelString { get; }
    }
}
