/*
 * Holds the location a device patient record was transmitted from: MAC address, description,
 * location type and transmission time. An instance starts empty, is loaded from a data record's
 * Location columns with nulls replaced by defaults, or is copied onto another parent with
 * CreateCopy. Setters go through the change helpers inherited from WritableEntity. IsFilled
 * reports whether both a time and a MAC address are present.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities
{
    [Guid("4EECEA17-C484-4E32-A138-573C529E09EE")]
    [ProgId(Interface.ComProgIdPrefix + "LocationInfoEntity")]
    [ComDefaultInterface(typeof(ILocationInfoEntity))]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class LocationInfoEntity : CodeStatDataModel.Abstract.WritableEntity, ILocationInfoEntity
    {
        /// <summary>
        /// The entity joins the parent's entity tree by taking its EntityTreeManager. A null parent
        /// fails when that property is read.
        /// </summary>
        public LocationInfoEntity(IDevicePatientRecordEntity parent) : base(parent.EntityTreeManager)
        {
            ParentDevicePatientRecord = parent;
        }

        public LocationInfoEntity(IDevicePatientRecordEntity parent, System.Data.IDataRecord dataRecord) : this(parent)
        {
            // The null check runs after the chained constructor, which has already attached the
            // parent.
            if (dataRecord == null) { throw new ArgumentNullException("dataRecord"); }

            // Fields are assigned directly, bypassing the change helpers that the setters use.
            _macAddress = DataFieldHelper.GetNullableDataField(dataRecord["LocationMACAddress"], string.Empty);
            // A null LocationDateTime leaves the time null, so IsFilled is false for that record.
            _transmissionTime = DataFieldHelper.GetNullableDataField<DateTime?>(dataRecord["LocationDateTime"], null);
            _description = DataFieldHelper.GetNullableDataField(dataRecord["LocationDescription"], string.Empty);
            // A null LocationType column becomes NotSpecified.
            _type = DataFieldHelper.GetNullableDataField(dataRecord["LocationType"], LocationType.NotSpecified);
        }

        public ILocationInfoEntity CreateCopy(IDevicePatientRecordEntity parent)
        {
            // The copy belongs to the given parent, not to this entity's parent. Its values are
            // set through the public setters, and MarkAsDirty is then called explicitly.
            var copy = new LocationInfoEntity(parent)
                {
                    TransmissionTime = TransmissionTime,
                    MACAddress = MACAddress,
                    Description = Description,
                    Type = Type
                };

            copy.MarkAsDirty();

            return copy;
        }

        /// <summary>
        /// UI-friendly accessor for transmission time
        /// </summary>
        public ComNullableDateTime TransmissionTime
        {
            // The DateTime? field is exposed as ComNullableDateTime through a conversion between
            // the two types. The setter uses the nullable variant of the change helper.
            get { return _transmissionTime; }
            
            set { ChangeNullablePrimaryProperty(ref _transmissionTime, value); }
        }

        /// <summary>
        /// Locations MAC Address
        /// </summary>
        public string MACAddress
        {
            get { return _macAddress; }

            set { ChangePrimaryProperty(ref _macAddress, value); }
        }

        /// <summary>
        /// Locations Description
        /// </summary>
        public string Description
        {
            get { return _description; }

            set { ChangePrimaryProperty(ref _description, value); }
        }

        /// <summary>
        /// Location Type
        /// </summary>
        public LocationType Type
        {
            get { return _type; }

            set { ChangePrimaryProperty(ref _type, value); }
        }
        
        /// <summary>
        /// True if there is a valid location info waypoint. TransmissionTime and MAC are mandatory.
        /// </summary>
        public bool IsFilled => TransmissionTime.HasValue && !string.IsNullOrEmpty(MACAddress);

        /// <summary>
        /// Assigned only in the constructor and fixed for the entity's lifetime.
        /// </summary>
        public IDevicePatientRecordEntity ParentDevicePatientRecord { get; private set; }
        
    #region private fields

        /// <summary>
        /// transmissionTime
        /// </summary>
        private DateTime? _transmissionTime;

        /// <summary>
        /// macAddress
        /// </summary>
        private string _macAddress = string.Empty;

        /// <summary>
        /// description
        /// </summary>
        private string _description = string.Empty;

        /// <summary>
        /// type
        /// </summary>
        private LocationType _type;

        #endregion
    }
}
