/*
 * Declares the COM contract for a location record owned by a device patient record. It holds a
 * transmission time, a MAC address, a description and a location type, all read-write, plus a
 * read-only parent link and a calculated IsFilled flag. The interface is IUnknown-based with a
 * fixed Guid, so COM clients bind to its member order, and members must not be reordered.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.Attributes;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    [Guid("F90A8D73-1061-4008-B005-ECDDD3451742")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ILocationInfoEntity : IWritableEntity
    {
        /// <summary>
        /// ParentDevicePatientRecord has no setter, so this parameter is the only member here that
        /// supplies a parent, in this case for the copy.
        /// </summary>
        ILocationInfoEntity CreateCopy(IDevicePatientRecordEntity parent);

        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        IDevicePatientRecordEntity ParentDevicePatientRecord { get; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.LocationInfoEntityTransmissionTime)]
        ComNullableDateTime TransmissionTime { get; set; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.LocationInfoEntityMACAddress)]
        string MACAddress { get; set; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.LocationInfoEntityDescription)]
        string Description { get; set; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.LocationInfoEntityType)]
        LocationType Type { get; set; }

        [EntityProperty(EntityPropertyCategory.Calculated)]
        bool IsFilled { get; }
    }
}
