using System;
using System.Runtime.InteropServices;

using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    /// <summary>
    /// Represents a device associated with a device patient record.
    /// </summary>
    [ComVisible(true), Guid("D92EE633-C6BC-4134-8759-9E9F4CFACB31"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAssociatedDeviceEntity : IWritableEntity
    {
        /// <summary>
        /// Creates a new <see cref="IAssociatedDeviceEntity"/> instance as a copy of this <see cref="IAssociatedDeviceEntity"/>.
        /// </summary>
        /// <param name="parent">
        /// The parent device patient record for the copy.
        /// </param>
        /// <returns>
        /// New <see cref="IAssociatedDeviceEntity"/> instance as a copy of this <see cref="IAssociatedDeviceEntity"/>.
        /// </returns>
        IAssociatedDeviceEntity CreateCopy(IDevicePatientRecordEntity parent);

        /// <summary>
        /// Gets the device patient record entity that this associated device entity belongs to.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        IDevicePatientRecordEntity ParentDevicePatientRecord { get; }

        /// <summary>
        /// Gets or sets the model of the associated device.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.AssociatedDeviceEntityDeviceModel)]
        DeviceModel DeviceModel { get; set; }

        /// <summary>
        /// Gets or sets the serial number of the associated device.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.AssociatedDeviceEntitySerialNumber)]
        string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the ID of the associated device.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.AssociatedDeviceEntityDeviceId)]
        string DeviceId { get; set; }
    }
}
