using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Entities.Templates.Abstract;
using ObroRo.ZalleNo.Helpers;
using ObroRo.Interop.LifenetInterfaceDefs;
using static ObroRo.CodeStatDataModel.Entities.Templates.EntityTemplates;
using System;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
   /// <summary>
   /// Represents a Case event.
   /// </summary>
   internal class XCaseEvent : XEvent
   {
      /// <summary>
      /// Constructs an object to represent a Case event.
      /// </summary>
      /// <param name="parentCase"></param>
      /// <param name="type"></param>
      public XCaseEvent(XCase parentCase, EventType type)
         : base(type)
      {
         // Both constructors reject a null parent, so ParentCase is never null.
         if (parentCase == null) throw new System.ArgumentNullException("parentCase");

         ParentCase = parentCase;
         IncludeWaveform = false;
         DeviceEventId = CodeStatDataModel.Constants.EmptyPersistentEntityId;
         Values = new XEventValueList(this);
         Vitals = new XVitalsList(this);
         Template = EventTemplates.ByType(Type);
         // Keep this after Values, Vitals and Template are assigned, because the serializer is
         // handed this event as it stands.
         _eventDataSerializer = CaseEventSerializer.CreateSerializer(this);

         // A new event starts with an empty time built from a fresh TimeStamp element.
         Time = new XOptionalTimeStamp(TimeStampElement);
      }

      /// <summary>
      /// Constructs an object to represent a Case event from its XML image.
      /// </summary>
      /// <param name="element"></param>
      /// <param name="parentCase"></param>
      public XCaseEvent(XElement element, XCase parentCase)
         : base(element)
      {
         if (parentCase == null) throw new System.ArgumentNullException("parentCase");

         ParentCase = parentCase;
         IncludeWaveform = false;
         DeviceEventId = CodeStatDataModel.Constants.EmptyPersistentEntityId;

         Id = EntityId.GenerateNew();       // we need IDs before serializing values/vitals
         // The TimeStamp element is required when loading from XML.
         Time = new XOptionalTimeStamp(XmlHelper.GetRequiredElement(element, TimeStampElement));
         Values = new XEventValueList(this);
         Vitals = new XVitalsList(this);
         Template = EventTemplates.ByType(Type);

         _eventDataSerializer = CaseEventSerializer.CreateSerializer(this);
         // Loading runs last so that Id, Time, Values, Vitals and Template all exist before the
         // event data is read into them.
         _eventDataSerializer.Load(element);
      }

      /// <summary>
      /// Parent Case
      /// </summary>
      internal XCase ParentCase { get; private set; }

      /// <summary>
      /// Case event template parameters
      /// </summary>
      internal IEventEntityTemplate Template { get; private set; }

      /// <summary>
      /// Determines whether to include waveform data with the event.
      /// </summary>
      public bool IncludeWaveform { get; set; }

      /// <summary>
      /// Value of Code Stat case event Id as it exists in device's .CPR file.
      /// </summary>
      /// <remarks>Used for updating existing entities in .CPR.</remarks>
      public int DeviceEventId { get; set; }

      /// <summary>
      /// Provider's ID.
      /// </summary>
      public string ProviderId { get; set; }

      /// <summary>
      /// Values of the event.
      /// </summary>
      public XEventValueList Values { get; private set; }
      /// <summary>
      /// Vitals of the event.
      /// </summary>
      public XVitalsList Vitals { get; private set; }

      /// <summary>
      /// Gets a list of the reports which include this event.
      /// </summary>
      public List<XReportKey> ReportKeys
      {
         // This returns the live list, so changes made by callers change this event.
         get { return _reportKeys; }
      }

      /// <summary>
      /// Gets the value of primary report key for current event.
      /// </summary>
      /// <returns>A value of report key that marks the report as primary one for this event, or (-1) if the event is not bound to any report.</returns>
      public int GetPrimaryReportKey()
      {
         // If more than one key is marked primary, the first one wins. An empty list gives -1.
         XReportKey primaryKey = _reportKeys.FirstOrDefault(x => x.IsPrimary);
         if (null != primaryKey)
            return primaryKey.Value;

         return -1;
      }

      /// <summary>
      /// Time of the event
      /// </summary>
      public XOptionalTimeStamp Time { get; private set; }

      #region Overrides

      public override XElement ToXmlElement()
      {
         XElement eventElem = base.ToXmlElement();
         // The event data goes inside the element built by the base class, after its note, time
         // and attributes.
         eventElem.Add(_eventDataSerializer.Serialize());

         return eventElem;
      }
      #endregion //Overrides

      #region Serialization

      /// <summary>
      /// Synchronizes the codestat-based information about event against a choosen event from SYSALIO database.
      /// </summary>
      /// <param name="caseEventEntity">IDosCaseEvent entity to synchronize state with.</param>
      /// <param name="reportKeys">List of report keys accessor on report records.</param>
      /// <param name="reportPrimaryEvents">List of primary events accessor on report records.</param>
      internal void Synchronize
      (
         ICaseEventEntity caseEventEntity,
         ReportData<int> reportKeys,
         ReportData<ReferencingEntityId> reportPrimaryEvents
      )
      {
         if (null == caseEventEntity) throw new System.ArgumentNullException("caseEventEntity");

         // The entity must also implement IEntityWithId, or this cast throws.
         Id = (ReferencingEntityId)((IEntityWithId)caseEventEntity).Id;   // the event id is cast to a ReferencingEntityId
         IncludeWaveform = caseEventEntity.IncludeWaveform;
         DeviceEventId = caseEventEntity.DeviceEventId;
         ProviderId = caseEventEntity.ProviderId;

         Note = caseEventEntity.Note;
         Time.DateTime = caseEventEntity.DeviceTime;

         // The device flag comes from the entity's template, not from the entity itself.
         IsDeviceEvent = caseEventEntity.Template.IsDeviceEvent;

         //synchronize values
         Values.Clear();
         foreach (IEventValueEntity valueEntity in caseEventEntity.Values)
         {
            XEventValue value = Values.CreateNew(valueEntity.Type);
            value.Synchronize(valueEntity);
         }

         //synchronize vitals
         Vitals.Clear();
         foreach (IEventVitalEntity vitalEntity in caseEventEntity.Vitals)
         {
            XVital vital = Vitals.CreateNew(vitalEntity.Type);
            vital.Synchronize(vitalEntity);
         }

         // extract event reports
         _reportKeys.Clear();
         foreach (ReferencingEntityId reportBinding in caseEventEntity.ReportBindings)
         {
            // A report is identified by the device patient record together with the binding.
            var reportId = new ReportExtendedId(caseEventEntity.DevicePatientRecordId, reportBinding);
            int reportKey = reportKeys[reportId];
            ReferencingEntityId primaryEvent = reportPrimaryEvents[reportId];

            // The key is primary when the report's primary event is this event's own id.
            XReportKey newKey = new XReportKey(reportKey, primaryEvent == ((IEntityWithId)caseEventEntity).Id);
            _reportKeys.Add(newKey);
         }
      }

      #endregion //Serialization

      #region Privates
      protected override bool IsTimeEmpty()
      {
         return Time.IsEmpty;
      }

      protected override XElement TimeToXmlElement()
      {
         return Time.ToXmlElement();
      }
      #endregion
      private readonly CaseEventSerializer _eventDataSerializer;

      private readonly List<XReportKey> _reportKeys = new List<XReportKey>();
   }
}
