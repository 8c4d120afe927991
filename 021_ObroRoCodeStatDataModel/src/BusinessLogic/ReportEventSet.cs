/*
 * Keeps a live view of the case events that are bound to one report, and raises ItemAdded and
 * ItemDeleted whenever that view changes. The constructor reaches the case's event list through
 * the report's parent record and subscribes to its add and delete notifications. It records every
 * case event in _allEvents and attaches a Changed handler to each, so an event that is not yet
 * bound can still become bound later. _boundEvents is the subset for which IsBoundToReport returns
 * true for this report, and enumeration, Count and Contains read only that subset. Dispose
 * detaches all of these handlers from the shared case entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.BusinessLogic
{
	/// <summary>
	/// The COM attributes expose the class with IReportEventSet as its default interface and
	/// generate no class interface of its own.
	/// </summary>
	[Guid("CAD789AF-69D5-4bef-A353-2D683F16770B")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IReportEventSet))]
	[ComVisible(true)]
	public class ReportEventSet : IReportEventSet, IEnumerable<ICaseEventEntity>, System.Collections.IEnumerable, IReportEventSetEvents, IDisposable
	{
		private readonly IReportEntity _reportEntity;
		private readonly ICaseEventList _eventListEntity;
		private readonly HashSet<ICaseEventEntity> _boundEvents;
		/// <summary>
		/// Holds every event in the case, bound or not, so each one keeps a Changed subscription
		/// and can be checked again when its binding changes.
		/// </summary>
		private readonly HashSet<ICaseEventEntity> _allEvents;

		#region constructor
		protected ReportEventSet(IReportEntity report)
		{
			DebugHelper.TrackInstanceCreated(this);
			try
			{
				#region argument checking
				if (report == null)
				{
					throw new ArgumentNullException("report");
				}
				#endregion argument checking

				_reportEntity = report;

				// get event list entity
				_eventListEntity = _reportEntity.ParentDevicePatientRecord.ParentCase.Events;

				// subscribe to events
				_eventListEntity.ItemAdded += AllCaseEvents_OnItemAdded;
				_eventListEntity.ItemDeleted += AllCaseEvents_OnItemDeleted;

				// build list of all case event entities, including those not bound to the report
				// they may be added later and need to be subscribed to
				_allEvents = new HashSet<ICaseEventEntity>(_eventListEntity);

				// The starting bound subset is taken once here; after this, only the add, delete
				// and Changed handlers keep it current.
				_boundEvents = new HashSet<ICaseEventEntity>(
					_allEvents.Where(e => e.IsBoundToReport(_reportEntity)));

				foreach (var eventEntity in _allEvents)
				{
					eventEntity.Changed += AnyEvent_OnChanged;
				}
			}
			catch
			{
				// If any step above throws, Dispose detaches the handlers that were already
				// attached, and then the original exception is rethrown.
				DebugHelper.LogExceptions(Dispose);
				throw;
			}
		}

		protected bool IsDisposed { get; private set; }

		#endregion constructor

		#region IDisposable

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (IsDisposed)
			{
				return;
			}

			if (disposing)
			{
				// unsubscribe from events
				if (_allEvents != null)
				{
					foreach (var eventEntity in _allEvents)
					{
						eventEntity.Changed -= AnyEvent_OnChanged;
					}
				}

				if (_eventListEntity != null)
				{
					_eventListEntity.ItemAdded -= AllCaseEvents_OnItemAdded;
					_eventListEntity.ItemDeleted -= AllCaseEvents_OnItemDeleted;
				}

				if (_allEvents != null)
				{
					_allEvents.Clear();
				}

				if (_boundEvents != null)
				{
					_boundEvents.Clear();
				}

				DebugHelper.TrackInstanceDisposed(this);
			}

			// The flag is set even when disposing is false, so any later call returns at once.
			IsDisposed = true;
		}

		#endregion IDisposable

		#region event handling

		/// <summary>
		/// method gets executed when a case event is deleted
		/// </summary>
		private void AllCaseEvents_OnItemDeleted(object sender, ItemDeletedEventArgs<ICaseEventEntity> e)
		{
			RemoveEvent(e.DeletedItem);
		}

		/// <summary>
		/// method gets executed when a case event is added
		/// </summary>
		private void AllCaseEvents_OnItemAdded(object sender, ItemAddedEventArgs<ICaseEventEntity> e)
		{
			AddEvent(e.AddedItem);
		}

		private void AnyEvent_OnChanged(object sender, ChangedEventArgs e)
		{
			var eventEntity = (ICaseEventEntity)sender;
			// Events are raised only when the binding state changes. If an event was in
			// _boundEvents and IsBoundToReport now returns false, it is removed and ItemDeleted
			// fires; if the state is the same as before, nothing is raised.
			bool wasBound = _boundEvents.Contains(eventEntity);
			bool shouldBeBound = eventEntity.IsBoundToReport(_reportEntity);

			if (wasBound && !shouldBeBound)
			{
				// it just became unbound
				if (_boundEvents.Remove(eventEntity))
				{
					InvokeItemDeleted(eventEntity);
				}
			}
			else if (!wasBound && shouldBeBound)
			{
				// it just became bound
				_boundEvents.Add(eventEntity);
				InvokeItemAdded(eventEntity);
			}
		}

		private void AddEvent(ICaseEventEntity eventEntity)
		{
			// An event that is already tracked is rejected, so a repeated add notification throws
			// instead of attaching a second Changed handler.
			if (_allEvents.Contains(eventEntity))
			{
				throw new ArgumentOutOfRangeException("eventEntity");
			}

			_allEvents.Add(eventEntity);
			eventEntity.Changed += AnyEvent_OnChanged;

			if (eventEntity.IsBoundToReport(_reportEntity))
			{
				_boundEvents.Add(eventEntity);
				InvokeItemAdded(eventEntity);
			}
		}

		private void RemoveEvent(ICaseEventEntity eventEntity)
		{
			// The handler is detached before the membership check, so it is removed even when the
			// method then throws for an unknown event.
			eventEntity.Changed -= AnyEvent_OnChanged;

			if (!_allEvents.Remove(eventEntity))
			{
				throw new ArgumentOutOfRangeException("eventEntity");
			}

			// ItemDeleted is raised only if the event had been bound to the report; removing an
			// unbound event stays silent.
			if (_boundEvents.Remove(eventEntity))
			{
				InvokeItemDeleted(eventEntity);
			}
		}

		public IEnumerator<ICaseEventEntity> GetEnumerator()
		{
			return _boundEvents.GetEnumerator();
		}

		public int Count
		{
			get { return _boundEvents.Count; }
		}

		public IReportEntity ReportEntity
		{
			get { return _reportEntity; }
		}

		public bool Contains(ICaseEventEntity item)
		{
			return _boundEvents.Contains(item);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		System.Collections.IEnumerator IReportEventSet.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion event handling

		#region IReportEventSetEvents Members

		public event EventHandler<ItemAddedEventArgs<ICaseEventEntity>> ItemAdded;

		protected virtual void InvokeItemAdded(ICaseEventEntity addedItem)
		{
			// Copying the delegate to a local means that a handler unsubscribing between the null
			// check and the call cannot cause a null invocation.
			var tmp = ItemAdded;
			if (tmp != null)
			{
				tmp(this, new ItemAddedEventArgs<ICaseEventEntity>(addedItem));
			}
		}

		public event EventHandler<ItemDeletedEventArgs<ICaseEventEntity>> ItemDeleted;

		protected virtual void InvokeItemDeleted(ICaseEventEntity deletedItem)
		{
			var tmp = ItemDeleted;
			if (tmp != null)
			{
				tmp(this, new ItemDeletedEventArgs<ICaseEventEntity>(deletedItem));
			}
		}

		#endregion
	}
}
