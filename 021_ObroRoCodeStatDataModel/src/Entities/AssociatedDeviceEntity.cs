using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.CodeStatDataModel.Entities
{
    /// <summary>
    /// Entity class for the Associated Device in the CODE-STAT Data Model.
    /// </summary>
    [Guid("BE316CA2-5339-4AAE-B225-D6D7B4D90AFD")]
    [ProgId(Interface.ComProgIdPrefix + "AssociatedDeviceEntity")]
    [ComDefaultInterface(typeof(IAssociatedDeviceEntity))]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class AssociatedDeviceEntity : CodeStatDataModel.Abstract.WritableEntity, IAssociatedDeviceEntity
    {
        /// <summary>
        /// Associated device's model
        /// </summary>
        private DeviceModel _deviceModel;

        /// <summary>
        /// The serial number of the associated hardware device
        /// </summary>
        private string _serialNumber = string.Empty;

        /// <summary>
        /// device ID (as distinct from serial number)
        /// </summary>
        private string _deviceId = string.Empty;

        /// <summary>
        /// parent must not be null, because its tree manager is read before the body runs.
        /// </summary>
        public AssociatedDeviceEntity(IDevicePatientRecordEntity parent)
            : base(parent.EntityTreeManager)
        {
            ParentDevicePatientRecord = parent;
        }

        public AssociatedDeviceEntity(IDevicePatientRecordEntity parent, System.Data.IDataRecord dataRecord) : this(parent)
        {
            if (dataRecord == null) { throw new ArgumentNullException("dataRecord"); }

            // A null model column becomes DeviceModel.Unspecified, which ToLocalizedString shows
            // as an empty string. Null text columns become empty strings.
            _deviceModel = DataFieldHelper.GetNullableDataField(dataRecord["AssociatedDeviceModelID"], DeviceModel.Unspecified);
            _serialNumber = DataFieldHelper.GetNullableDataField(dataRecord["AssociatedDeviceSerialNumber"], string.Empty);
            _deviceId = DataFieldHelper.GetNullableDataField(dataRecord["AssociatedDeviceID"], string.Empty);
        }

        public IAssociatedDeviceEntity CreateCopy(IDevicePatientRecordEntity parent)
        {
            // The copy is attached to the given parent, not to this entity's parent. Only model,
            // serial number and device ID are carried over.
            var copy = new AssociatedDeviceEntity(parent)
            {
                DeviceModel = DeviceModel,
                SerialNumber = SerialNumber,
                DeviceId = DeviceId,
            };

            // Marked dirty so the copy counts as changed, whatever values the initializer set.
            copy.MarkAsDirty();

            return copy;
        }

        /// <summary>
        /// A reference to the containing device record.
        /// </summary>
        public IDevicePatientRecordEntity ParentDevicePatientRecord { get; private set; }

        /// <summary>
        /// The device model as reported by the device
        /// </summary>
        public DeviceModel DeviceModel {
            get { return _deviceModel; }
            set { ChangePrimaryProperty(ref _deviceModel, value); }
        }

        /// <summary>
        /// The serial number as reported by the device
        /// </summary>
        public string SerialNumber
        {
            get { return _serialNumber; }
            set { ChangePrimaryProperty(ref _serialNumber, value); }
        }

        /// <summary>
        /// Device ID as reported on the devices configuration screen
        /// </summary>
        public string DeviceId {
            get { return _deviceId; }
            set { ChangePrimaryProperty(ref _deviceId, value); }
        }
    }
}
