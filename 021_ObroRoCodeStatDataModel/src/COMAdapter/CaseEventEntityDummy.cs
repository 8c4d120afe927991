/*
 * Declares a COM-registrable class for ICaseEventEntity in which every member is abstract, so it
 * holds no state and no behaviour. Any instance must come from a derived class that supplies all
 * of these members. The labelled groups mark which inherited interface each block of members
 * belongs to. The class gives COM a fixed class id, a ProgId and a default interface.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Entities.Templates.Abstract;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.COMAdapter
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients see no generated class interface. They reach the
    /// object only through the interfaces it implements, and ICaseEventEntity is the default one.
    /// Changing the Guid or the ProgId changes how COM finds this class.
    /// </summary>
    [ComVisible( true )]
    [ClassInterface( ClassInterfaceType.None )]
    [ComDefaultInterface( typeof ( ICaseEventEntity ) )]
    [Guid( "9ECBD9DD-4415-4425-B244-CFEB0F29DD5E" )]
    [ProgId( "RS10v1CsDataModel.CaseEventEntityDummy" )]
    public abstract class CaseEventEntityDummy : ICaseEventEntity
    {
		//IWritableEntity
		public abstract IRepositorySession RepositorySession { get; }

		//IChangeableEvents
		public abstract event EventHandler<ChangedEventArgs> ChangedDirect;
		
		//IWritableEntityEvents
		public abstract event EventHandler<ChangedEventArgs> Changed;
		
		//IChangeable
		public abstract bool IsChanged();
		public abstract void MarkAsSaved();

		/// <summary>
		/// These dirty-state members sit under the IChangeable label above, beside IsChanged and
		/// MarkAsSaved.
		/// </summary>
		public abstract long InternalRevision { get; }
		public abstract bool IsEntityDirty( bool ignorePersistentCache );
		public abstract void MarkAsDirty();
		public abstract void MarkPersistentCacheAsDirty();

		//IEntity
		public abstract IEntityTreeManager EntityTreeManager { get; }
		/// <summary>
		/// Id is declared with a setter. SetPersistentId and GenerateNewId are separate members
		/// that a derived class must also supply.
		/// </summary>
		public abstract EntityId Id { get; set; }
		public abstract void SetPersistentId( int persistentId );
		public abstract void GenerateNewId();
		/// <summary>
		/// CreateCopy takes the case that will own the copy, so a copy is always built against an
		/// explicit parent case.
		/// </summary>
		public abstract ICaseEventEntity CreateCopy( ICaseEntity parentCaseForCopy );
		
		//ICaseEvent
		public abstract EventType Type { get; }
        public abstract ComNullableDateTime DeviceTime { get; set; }
        public abstract int DeviceEventId {get; set;}
        public abstract ComNullableDateTime AdjustedTime {get; set;}
		public abstract bool IncludeWaveform { get; set; }
		public abstract string Note { get; set; }
		public abstract IEventValueList Values { get; set; }
		public abstract IEventVitalList Vitals { get; set; }
        public abstract ReferencingEntityId DevicePatientRecordId { get; set; }
		public abstract bool IsPrimaryEventOfReport( IReportEntity report );
        public abstract bool IsBoundToReport( IReportEntity report );
        public abstract string ProviderId { get; set; }
        public abstract IReportBindingList ReportBindings { get; set; }
		public abstract IReportEntity GetSingleBoundReport();
        public abstract string GetLabel();
        public abstract string GetLabelExtension();
        public abstract string GetFullSingleLineLabel();
        public abstract IEventEntityTemplate Template { get; }
		public abstract ICaseEntity ParentCase { get; }
        public abstract EventCPRMeaning GetCPRMeaning();
        public abstract bool CanDisableCPRMeaning();
		public abstract IDevicePatientRecordEntity FindOwningDevicePatientRecord();
        public abstract void DisableCPRMeaning(bool disable);        
        /// <summary>
        /// Each OrDefault accessor takes a fallback of its own return type. The formatted variants
        /// return strings for both event values and vitals.
        /// </summary>
        public abstract string GetStringEventValueOrDefault(EventValue valueType,string defaultValue);
        public abstract bool GetBooleanEventValueOrDefault(EventValue valueType,bool defaultValue);
        public abstract int  GetInt32EventValueOrDefault(EventValue valueType,int defaultValue);
        public abstract string GetFormattedEventValueOrDefault(EventValue valueType, string defaultValue);
        public abstract string GetFormattedEventVitalOrDefault(EventValue vitalType, string defaultValue);
		public abstract bool IsHidden { get; }
        
		/// <summary>
		/// Disposed and IsDisposed are declared after the ICaseEvent block and carry no group
		/// label.
		/// </summary>
		public abstract event EventHandler Disposed;
		public abstract bool IsDisposed { get; }
    }
}
