/*
 * Maps each pair of id scope and persistent database id to a runtime entity id, so that the same
 * pair always gets the same runtime id while it is mapped, and translates runtime ids back.
 * GetEntityId adds entries, OnEntityIdReleased removes them and OnEntityIdChanged moves an entry
 * when an entity's id changes, all under one lock around the shared two-way map. The manager also
 * reports its state: two lock counters decide whether runtime initialization is allowed and
 * whether editing is in progress, and their change events are passed on as its own events. It also
 * holds the repository session, the event manager and the writable and lock-acquired flags.
 */
using System;
using System.Globalization;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.CSS.ToolBox.Collections;
using ObroRo.CSS.ToolBox.Events;
using ObroRo.CSS.ToolBox.ReferenceCounting;

namespace ObroRo.CodeStatDataModel.Entities.EntityTreeManager
{
	public class GenericEntityTreeManager : IEntityTreeManager, IEntityTreeStateController
	{
		/// <summary>
		/// Key of the map; two entries are equal only if both the scope and the persistent id
		/// match, so the same persistent id in two scopes gets two runtime ids.
		/// </summary>
		private struct EntityIdMapEntry : IEquatable<EntityIdMapEntry>
		{
			#region Public and internal methods and properties

			public override bool Equals(object obj)
			{
				return obj is EntityIdMapEntry && Equals((EntityIdMapEntry)obj);
			}

			public bool Equals(EntityIdMapEntry other)
			{
				return
					Equals(other.EntityIdScopeId, this.EntityIdScopeId) &&
					other.PersistentId == PersistentId;
			}

			public override int GetHashCode()
			{
				unchecked
				{
					// A null scope hashes as 0; unchecked lets the multiply by 397 wrap instead of
					// throwing on overflow.
					return ((this.EntityIdScopeId != null ? this.EntityIdScopeId.GetHashCode() : 0) * 397) ^ PersistentId;
				}
			}

			#endregion

			#region Public and internal fields and constants

			public EntityIdScopeId EntityIdScopeId;
			public int PersistentId;

			#endregion
		}

		private readonly IRepositorySession _repositorySession;

		private readonly EntityEventManager _eventManager;

		/// <summary>
		/// Initialization is allowed only while the first counter is not locked; editing is in
		/// progress while the second one is locked.
		/// </summary>
		private readonly LockCounter _runtimeInitializationSuspendedCounter;
		private readonly LockCounter _editIsInProgressCounter;

		/// <summary>
		/// Lets a runtime id be found from a scope and persistent id pair and the reverse; all
		/// reads and writes go through _runtimeIdToPersistentIdmapSyncRoot.
		/// </summary>
		private readonly BiDictionary<long, EntityIdMapEntry> _runtimeIdToPersistentIdmap;
		private readonly object _runtimeIdToPersistentIdmapSyncRoot;
			
		private bool _isOpenAsWritable;
		private bool _isLockAcquired;

		public event EventHandler<PropertyChangingNonCancelableEventArgs<bool>> IsInitializationAllowedChanging;

		public event EventHandler<PropertyChangedEventArgs<bool>> IsInitializationAllowedChanged;

		public event EventHandler<PropertyChangingNonCancelableEventArgs<bool>> IsEditingInProgressChanging;

		public event EventHandler<PropertyChangedEventArgs<bool>> IsEditingInProgressChanged;



		public GenericEntityTreeManager(IRepositorySession repositorySession, bool isOpenAsWritable)
		{
			if (repositorySession == null)
			{
				throw new ArgumentNullException("repositorySession");
			}

			_runtimeIdToPersistentIdmapSyncRoot = new object();
			_runtimeIdToPersistentIdmap = new BiDictionary<long, EntityIdMapEntry>();

			_repositorySession = repositorySession;
			_isOpenAsWritable = isOpenAsWritable;

			_runtimeInitializationSuspendedCounter = new LockCounter();
			_editIsInProgressCounter = new LockCounter();

			_eventManager = new EntityEventManager(this);

			_runtimeInitializationSuspendedCounter.IsLockedChanging += RuntimeInitializationSuspendedCounter_OnIsLockedChanging;
			_runtimeInitializationSuspendedCounter.IsLockedChanged += RuntimeInitializationSuspendedCounter_OnIsLockedChanged;

			_editIsInProgressCounter.IsLockedChanging += EditIsInProgressCounter_OnIsLockedChanging;
			_editIsInProgressCounter.IsLockedChanged += EditIsInProgressCounter_OnIsLockedChanged;
		}

		/// <summary>
		/// The counter tracks suspension, but the event reports whether initialization is allowed,
		/// so both values are negated: a lock going false to true is raised as allowed going true
		/// to false.
		/// </summary>
		private void RuntimeInitializationSuspendedCounter_OnIsLockedChanging(object sender, PropertyChangingNonCancelableEventArgs<bool> args)
		{
			var localRef = IsInitializationAllowedChanging;
			if (localRef != null)
			{
				localRef(this, new PropertyChangingNonCancelableEventArgs<bool>(!args.OldValue, !args.NewValue));
			}
		}

		private void RuntimeInitializationSuspendedCounter_OnIsLockedChanged(object sender, PropertyChangedEventArgs<bool> args)
		{
			var localRef = IsInitializationAllowedChanged;
			if (localRef != null)
			{
				localRef(this, new PropertyChangedEventArgs<bool>(!args.OldValue, !args.NewValue));
			}
		}


		/// <summary>
		/// Editing is in progress exactly while the counter is locked, so the values are passed on
		/// unchanged.
		/// </summary>
		private void EditIsInProgressCounter_OnIsLockedChanging(object sender, PropertyChangingNonCancelableEventArgs<bool> args)
		{
			var localRef = IsEditingInProgressChanging;
			if (localRef != null)
			{
				localRef(this, new PropertyChangingNonCancelableEventArgs<bool>(args.OldValue, args.NewValue));
			}
		}

		private void EditIsInProgressCounter_OnIsLockedChanged(object sender, PropertyChangedEventArgs<bool> args)
		{
			var localRef = IsEditingInProgressChanged;
			if (localRef != null)
			{
				localRef(this, new PropertyChangedEventArgs<bool>(args.OldValue, args.NewValue));
			}
		}


		#region IEntityTreeManager interface implementation

		public EntityId GetEntityId(EntityIdScopeId entityIdScopeId, int persistentId)
		{
			// An empty persistent id never enters the map and always yields EntityId.Empty.
			if (persistentId == Constants.EmptyPersistentEntityId)
			{
				return EntityId.Empty;
			}

			var entry = new EntityIdMapEntry { EntityIdScopeId = entityIdScopeId, PersistentId = persistentId };
			lock (_runtimeIdToPersistentIdmapSyncRoot)
			{
				long runtimeId;
				// A pair that is already mapped reuses its runtime id, so two lookups of scope S
				// and persistent id 5 return equal ids.
				if  (_runtimeIdToPersistentIdmap.TryGetFirstBySecond(entry, out runtimeId))
				{
					return new EntityId(persistentId, runtimeId);
				}

				// The first lookup of a pair creates a new runtime id and records it, all inside
				// the lock so two threads cannot both create one.
				var id = EntityId.GenerateNew(persistentId);
				_runtimeIdToPersistentIdmap.Add(id.Runtime, entry);

				return id;
			}
		}

		public int GetPersistentId(ReferencingEntityId id, bool throwIfNotFound = true)
		{
			if (id.IsEmpty())
			{
				return Constants.EmptyPersistentEntityId;
			}

			lock (_runtimeIdToPersistentIdmapSyncRoot)
			{
				EntityIdMapEntry entry;
				// Lookup is by runtime id only; the scope stored in the entry is not checked.
				if (!_runtimeIdToPersistentIdmap.TryGetSecondByFirst(id.Runtime, out entry))
				{
					if (throwIfNotFound)
					{
						throw new DataModelException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.PersistentIdNotFoundErrorFormatString, id.Runtime));
					}

					return Constants.EmptyPersistentEntityId;
				}

				return entry.PersistentId;
			}
		}



		public void OnEntityIdReleased(EntityId id)
		{
			if (id.IsPersistentIdEmpty())
			{
				// Id of the newly created data model objects are persistently empty until save
				return;
			}

			lock (_runtimeIdToPersistentIdmapSyncRoot)
			{
				// Releasing a runtime id that has a persistent id but no map entry throws.
				if (!_runtimeIdToPersistentIdmap.RemoveByFirst(id.Runtime))
				{
					throw new DataModelException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.PersistentIdNotFoundErrorFormatString, id.Runtime));	
				}
			}
		}

		public void OnEntityIdChanged(EntityIdScopeId entityIdScopeId, EntityId oldId, EntityId newId)
		{
			// When both ids have empty persistent ids, nothing was mapped and nothing has to be.
			if (oldId.IsPersistentIdEmpty() && newId.IsPersistentIdEmpty())
			{
				return;
			}

			lock (_runtimeIdToPersistentIdmapSyncRoot)
			{
				// Takes the same lock again, which a C# lock permits on the same thread. If
				// oldId's persistent id is empty, nothing is removed; if it is not in the map,
				// this throws before newId is added.
				OnEntityIdReleased(oldId);

				// For example, after a save the old id has an empty persistent id and the new one
				// has 42, so only the new entry is added.
				if (!newId.IsPersistentIdEmpty())
				{
					var entry = new EntityIdMapEntry { EntityIdScopeId = entityIdScopeId, PersistentId = newId.Persistent };
					_runtimeIdToPersistentIdmap.Add(newId.Runtime, entry);
				}
			}
		}

		/// <summary>
		/// These setters only store the flag; they raise no event and take no lock.
		/// </summary>
		public void SetIsOpenAsWritable(bool isWritable)
		{
			_isOpenAsWritable = isWritable;
		}

		public bool IsOpenAsWritable
		{
			get { return _isOpenAsWritable; }
		}

		public void SetIsLockAcquired(bool isLockAcquired)
		{
			_isLockAcquired = isLockAcquired;
		}

		public bool IsLockAcquired
		{
			get { return _isLockAcquired; }
		}

		public IEntityTreeStateController StateController
		{
			get { return this; }
		}

		#endregion

		#region IEntityTreeStateController interface implementation

		public bool IsInitializationAllowed
		{
			get { return !_runtimeInitializationSuspendedCounter.IsLocked; }
		}

		public bool IsEditingInProgress
		{
			get { return _editIsInProgressCounter.IsLocked; }
		}

		public IRepositorySession RepositorySession
		{
			get { return _repositorySession; }
		}

		public EntityEventManager EventManager
		{
			get { return _eventManager; }
		}

		/// <summary>
		/// Returns the counter's lock handle; IsInitializationAllowed reads false while the counter
		/// reports itself locked.
		/// </summary>
		public IDisposable SuspendRuntimeInitialization()
		{
			return _runtimeInitializationSuspendedCounter.Lock();
		}

		public IDisposable StartEditing()
		{
			return _editIsInProgressCounter.Lock();
		}

		#endregion
	}

}
