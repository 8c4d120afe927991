/*
 * Declares the COM-visible root entity of a case, tying together device identity, status flags,
 * patient and incident data, and the child collections of device patient records, events, comments
 * and attachments. Each member carries an EntityProperty or EntityCollectionProperty attribute.
 * That attribute classifies the member as primary, calculated, persistently cached, child entity
 * or collection data. Unlike the child entities, a case also carries a revision and is
 * IDisposable, so code holding a case should dispose of it.
 */
using System;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.Attributes;

using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Abstract {

    [Guid("329845E3-961F-4647-8076-B53CFBABC9E6")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICaseEntity : IWritableEntity, IWritableEntityEvents, IEntityWithId, IEntityWithRevision, IDisposable
    {

        /// <summary>
        /// Get-only and tagged PersistentlyCached, like DeviceId, IsCPR, the two cached times and
        /// HasCPRReport, so callers cannot set these through this interface.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.PersistentlyCached)]
        DeviceModel DeviceModel { get; }
        
        [EntityProperty(EntityPropertyCategory.Calculated)]
        String DeviceModelString { get; }

        [EntityProperty(EntityPropertyCategory.PersistentlyCached)]
        String DeviceId { get; }

        [EntityProperty(EntityPropertyCategory.ChildEntity)]
        IPatientEntity Patient { get; set; }
        
        [EntityProperty(EntityPropertyCategory.ChildEntity)]
        IIncidentEntity Incident { get; set; }
        
        [EntityProperty(EntityPropertyCategory.Primary)]
        String Notes { get; set; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        CaseStatus Status { get; set; }
    
        [EntityProperty(EntityPropertyCategory.Primary)]
        Boolean NeedsAssistance { get; set; }
        
        [EntityProperty(EntityPropertyCategory.Calculated)]
        String StatusString { get; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        Boolean IsFromLNRS { get; set; }

        [EntityProperty(EntityPropertyCategory.PersistentlyCached)]
        Boolean IsCPR { get; }
        
        /// <summary>
        /// LabeledField ties Site to the CaseSite configurable label in addition to its Primary
        /// category.
        /// </summary>
        [LabeledField(Entities.ConfigurationEntities.Enumerations.FieldLabel.CaseSite)]
        [EntityProperty(EntityPropertyCategory.Primary)]
        String Site { get; set; }

        [EntityProperty(EntityPropertyCategory.PersistentlyCached)]
        ComNullableDateTime FirstPowerOnAdjustedTime { get; }

        [EntityProperty(EntityPropertyCategory.PersistentlyCached)]
        ComNullableDateTime FirstCallReceiptTime { get; }

        /// <summary>
        /// Exposed as a method rather than as a tagged property, so unlike the cached times above
        /// it carries no EntityProperty category.
        /// </summary>
        ComNullableDateTime GetAdjustedStartTime();

        /// <summary>
        /// EntityCollectionProperty records the element entity type of each list, here
        /// IDevicePatientRecordEntity.
        /// </summary>
        [EntityCollectionProperty(typeof(IDevicePatientRecordEntity))]
        IDevicePatientRecordList DevicePatientRecords { get; set; }
        
        [EntityCollectionProperty(typeof(ICaseEventEntity))]
        ICaseEventList Events { get; set; }
           
        [EntityCollectionProperty(typeof(ICaseCommentEntity))]
        ICaseCommentList Comments { get; set; }
    
        [EntityCollectionProperty(typeof(ICaseAttachmentEntity))]
        ICaseAttachmentList Attachments { get; set; }
    
        [EntityProperty(EntityPropertyCategory.ChildEntity)]
        ICardiacEntity Cardiac { get; set; }
        
        [EntityProperty(EntityPropertyCategory.ChildEntity)]
        IOutcomeEntity Outcome { get; set; }

        [EntityProperty(EntityPropertyCategory.PersistentlyCached)]
        bool HasCPRReport { get; }

        /// <summary>
        /// Unlike the child entities' CreateCopy methods, which take a parent case, this one takes
        /// an IEntityTreeManager, so a copied case is placed into a tree manager rather than under
        /// another entity.
        /// </summary>
        ICaseEntity CreateCopy(IEntityTreeManager entityTreeManagerForCopy);

        String FormatRecordIds();
    }

}
