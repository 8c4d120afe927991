using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils.Attributes;
using ReferenceId = ObroRo.CodeStatDataModel.Entities.Structures.ReferencingEntityId;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
   /// <summary>
   ///    A collection of DevicePatientRecord data in the database
   /// </summary>
   [Guid("366CE66E-FE09-455F-85B2-CF828A978A09")]
   [ComVisible(true)]
   [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   public interface IDevicePatientRecordList : ITrackableCollection<IDevicePatientRecordEntity>
   {
      /// <summary>
      /// Redeclared with DISPID_NEWENUM (-4) so COM automation clients can walk the collection with
      /// For Each. The new modifier hides the inherited enumerator so this one is the one COM sees.
      /// </summary>
      [DispId(-4)]
      new IEnumerator GetEnumerator();

      /// <summary>
      /// Case that owns every record in this list.
      /// </summary>
      [EntityProperty(EntityPropertyCategory.ParentEntity)]
      ICaseEntity ParentCase { get; }

      /// <summary>
      ///    The DevicePatientRecord at the specified index.
      /// </summary>
      /// <param name="index">Index to specify which DevicePatientRecord to return.</param>
      /// <returns>The DevicePatientRecord at the specified index.</returns>
      [DispId(0)]
      IDevicePatientRecordEntity this[int index] { get; }

      /// <summary>
      ///    The number of DevicePatientRecords contained in this collection.
      /// </summary>
      [DispId(1)]
      int Count { get; }

      /// <summary>
      ///    Returns the DevicePatientRecord for the provided unique record identifier.
      /// </summary>
      /// <param name="devicePatientRecordId">The DevicePatientRecord record identifier.</param>
      /// <returns>The unique DevicePatientRecord.</returns>
      IDevicePatientRecordEntity ById(ReferenceId devicePatientRecordId);

      /// <summary>
      ///    Create a new DevicePatientRecord entity.
      /// </summary>
      IDevicePatientRecordEntity CreateNew();

      /// <summary>
      ///    Inserts a copy of a DevicePatientRecord.
      /// </summary>
      IDevicePatientRecordEntity AddCopy(IDevicePatientRecordEntity entity);

      /// <summary>
      ///    Marks the DevicePatientRecord as deleted
      /// </summary>
      /// <param name="item">The DevicePatientRecord to delete.</param>
      void Delete(IDevicePatientRecordEntity item);

      /// <summary>
      /// Reorders the records in place. It takes no comparer, so the order is set by the
      /// implementation.
      /// </summary>
      void Sort();

	   /// <summary>
	   /// List-level counterpart of CreateCopy: builds copies of the records for the given case.
	   /// </summary>
	   IDevicePatientRecordList CopyItems(ICaseEntity parentCaseForCopy);
   }

   /// <summary>
   ///    A single DevicePatientRecord.
   /// </summary>
   [Guid("8A4209FF-1C2E-4A83-B574-8F86DA254834")]
   [ComVisible(true)]
   [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   public interface IDevicePatientRecordEntity : IWritableEntity, IWritableEntityEvents, IEntityWithId
   {
      /// <summary>
      /// Copies this record for the given case. AddCopy on the list instead takes an existing
      /// record and inserts the copy into that list.
      /// </summary>
      IDevicePatientRecordEntity CreateCopy(ICaseEntity parentCaseForCopy);

      /// <summary>
      /// Read-only here. A record is placed under another case through CreateCopy or CopyItems.
      /// </summary>
      [EntityProperty(EntityPropertyCategory.ParentEntity)]
      ICaseEntity ParentCase { get; }

      /// <summary>
      ///    LIFENET's Device Patient Record identifier.
      /// </summary>
      [EntityProperty(EntityPropertyCategory.Primary)]
      string DPRId { get; set; }

      /// <summary>
      ///    The unique identifier for this record.
      /// </summary>
      [EntityProperty(EntityPropertyCategory.Primary)]
      [LabeledField(Entities.ConfigurationEntities.Enumerations.FieldLabel.DevicePatientRecordRecordId)]
      IPermanentId RecordId { get; set; }

      /// <summary>
      ///    Model of the device that recorded this data.
      /// </summary>
      [EntityProperty(EntityPropertyCategory.Primary)]
      [LabeledField(Entities.ConfigurationEntities.Enumerations.FieldLabel.DevicePatientRecordDeviceModel)]
      DeviceModel DeviceModel { get; set; }

      /// <summary>
      /// Calculated and read-only, with no setter. Change DeviceModel instead.
      /// </summary>
      [EntityProperty(EntityPropertyCategory.Calculated)]
      string DeviceModelString { get; }

      /// <summary>
      ///    LIFENET device identifier for the device that recorded this data, if known.
      /// </summary>
      [EntityProperty(EntityPropertyCategory.Primary)]
      [LabeledField(Entities.ConfigurationEntities.Enumerations.FieldLabel.DevicePatientRecordDeviceId)]
      string DeviceId { get; set; }

      /// <summary>
      ///    Serial Number of the device that recorded this data.
      /// </summary>
      [EntityProperty(EntityPropertyCategory.Primary)]
      [LabeledField(Entities.ConfigurationEntities.Enumerations.FieldLabel.DevicePatientRecordDeviceSerialNumber)]
      string DeviceSerialNumber { get; set; }

      /// <summary>
      ///    The type of time adjustment applied to this record.
      /// </summary>
      [EntityProperty(EntityPropertyCategory.Primary)]
      [LabeledField(Entities.ConfigurationEntities.Enumerations.FieldLabel.DevicePatientRecordTimeAdjustmentType)]
      TimeAdjustmentType TimeAdjustmentType { get; set; }

      /// <summary>
      ///    The time adjustment factor, in days, calculated by the configured time
      ///    synchronization service.
      /// </summary>
      [LabeledField(Entities.ConfigurationEntities.Enumerations.FieldLabel.DevicePatientRecordSystemTimeAdjustment)]
      [EntityProperty(EntityPropertyCategory.Primary)]
      double SystemTimeAdjustmentInDays { get; set; }

      /// <summary>
      ///    The time adjustment factor, in days, entered by the user explicitly.
      /// </summary>
      [LabeledField(Entities.ConfigurationEntities.Enumerations.FieldLabel.DevicePatientRecordUserTimeAdjustment)]
      [EntityProperty(EntityPropertyCategory.Primary)]
      double UserTimeAdjustmentInDays { get; set; }

      /// <summary>
      ///    The time adjustment factor, in days, that is being applied to this record
      /// </summary>
      [EntityProperty(EntityPropertyCategory.Calculated)]
      double ActualTimeAdjustmentInDays { get; }

      /// <summary>
      ///    The device-local time when this device power on occurred
      /// </summary>
      [EntityProperty(EntityPropertyCategory.Primary)]
      DateTime PowerOnDeviceTime { get; set; }

      /// <summary>
      ///    The device-local time when this device power on occurred with the applicable time adjustment applied.
      /// </summary>
      [EntityProperty(EntityPropertyCategory.Calculated)]
      DateTime PowerOnAdjustedTime { get; set; }

      /// <summary>
      ///    Length of time, in days, this device was powered on during the incident.
      /// </summary>
      [EntityProperty(EntityPropertyCategory.Primary)]
      double DurationInDays { get; set; }

      /// <summary>
      /// In days like DurationInDays, so short spans are small fractions: 90 seconds is 90 / 86400
      /// ≈ 0.00104 days.
      /// </summary>
      [EntityProperty(EntityPropertyCategory.Primary)]
      double PacingDurationInDays { get; set; }

      /// <summary>
      ///    List of reports generated from this device record.
      /// </summary>
      [EntityCollectionProperty(typeof(IReportEntity))]
      IReportList Reports { get; set; }

      /// <summary>
      /// Tagged PartialEntity, unlike the ParentEntity and ChildEntity properties elsewhere in the
      /// model.
      /// </summary>
      [EntityProperty(EntityPropertyCategory.PartialEntity)]
      ILocationInfoEntity LocationInfo { get; set; }

      /// <summary>
      /// Partial entity, like LocationInfo.
      /// </summary>
      [EntityProperty(EntityPropertyCategory.PartialEntity)]
      IAssociatedDeviceEntity AssociatedDevice { get; set; }
   }
}
