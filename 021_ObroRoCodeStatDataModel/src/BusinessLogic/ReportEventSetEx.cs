namespace ObroRo.CodeStatDataModel.BusinessLogic
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Runtime.InteropServices;
  using ObroRo.CodeStatDataModel.Entities.Abstract;
  using ObroRo.CodeStatDataModel.Entities.Enumerations;
  using ObroRo.CodeStatDataModel.Events;
  using ObroRo.CodeStatDataModel.Resources;
  using ObroRo.CSS.ToolBox;
  using ObroRo.CSS.ToolBox.DebugUtils;

  /// <summary>
  /// An advanced version of <see cref="ReportEventSet"/> with additional
  /// features: Recognizes events marked as start, stop etc. Recognizes activity state
  /// of events and exposes a method to list events that were once marked as start and
  /// were replaced by other events with the same meaning.
  /// </summary>
  [Guid("CE0CEEF2-5C77-4916-B8FE-F1E72B85447D")]
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  [ComDefaultInterface(typeof(IReportEventSetEx))]
  public class ReportEventSetEx : ReportEventSet, IReportEventSetEx
  {
    // OPTIMIZATION: Access to and maintenance of bound event info is O(1).
    // OPTIMIZATION: We do not need to group by meaning or keep events sorted
    // by time.
    private readonly Dictionary<ICaseEventEntity, EventInfo> _boundCprEventInfos;

    /// <summary>
    /// Create a new instance of this class.
    /// </summary>
    /// <param name="report">The report that provides source data.</param>
    public ReportEventSetEx(IReportEntity report) : base(report)
    {
      try
      {
        // Every bound event starts out active. The refresh loop below then clears the flag on
        // events that repeat the meaning before them.
        _boundCprEventInfos = this.Where(e => EventCPRMeaningHelper.CanHaveCPRMeaning(e.Type))
          .ToDictionary(e => e, e => new EventInfo(e.GetCPRMeaning(), true));
        // Pairs each meaning with its complement and keeps one meaning per start/stop pair. The
        // XOR hash gives (Start, Stop) and (Stop, Start) the same hash, and the comparer treats
        // them as equal. One meaning per pair is enough because a refresh covers both halves of
        // its pair.
        var cprMeaningsInUse = Enum.GetValues(typeof(EventCPRMeaning))
          .Cast<EventCPRMeaning>()
          .Select(m => new Tuple<EventCPRMeaning, EventCPRMeaning>(m, m.GetComplementaryMeaning()))
          .Where(t => t.Item2 != EventCPRMeaning.None)
          .Distinct(new DelegateComparer<Tuple<EventCPRMeaning, EventCPRMeaning>>(
            (x, y) => x.Item1 == y.Item2 || x.Item2 == y.Item1,
            t => (int)t.Item1 ^ (int)t.Item2))
          .Select(tuple => tuple.Item1);

        foreach (var meaning in cprMeaningsInUse)
        {
          // The list of changed events is thrown away, so construction raises no activity
          // notifications.
          RefreshEventActivityFlags(meaning, new List<ICaseEventEntity>());
        }

        foreach (var e in _boundCprEventInfos.Keys)
        {
          e.Changed += BoundCPREvent_OnChanged;
        }
      }
      catch
      {
        // Releases what the base has acquired before the original exception is rethrown. The
        // dictionary may still be null at this point, which is why Dispose checks it.
        DebugHelper.LogExceptions(base.Dispose);
        throw;
      }
    }

    /// <summary>
    ///   Disposes all resources held for the object.
    /// </summary>
    /// <param name="disposing"><see langword="true"/> if called from
    ///   <see cref="IDisposable.Dispose()"/> method. <see langword="false"/> if called
    ///   from finalizer.</param>
    protected override void Dispose(bool disposing)
    {
      // Makes repeated Dispose calls a no-op.
      if (IsDisposed)
      {
        return;
      }

      // Unsubscribes only when disposing. The dictionary is null if the constructor failed before
      // assigning it.
      if (disposing && _boundCprEventInfos != null)
      {
        foreach (var e in _boundCprEventInfos.Keys)
        {
          e.Changed -= BoundCPREvent_OnChanged;
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    ///   Occurs when activity of an event changes.
    /// </summary>
    /// <remarks>
    /// An event is associated with some CPR ("chest compressions") meaning that
    /// indicates whether the event starts CPR, starts a rhythm, starts a pediatric
    /// rhythm etc.
    /// <para>
    /// Among events with the same CPR meaning, this class recognizes whether an event
    /// is active or not. Only the first of the consecutive events with a certain CPR
    /// meaning is active. Events are not considered consecutive, if there are events
    /// with complementary meaning, e.g. for case
    /// <code>
    /// Start(1) Start(2) Start(3) Stop Start(4) Start(5)
    /// </code>
    /// where <c>Start(1) to Start(5)</c> have CPR meaning <see cref="EventCPRMeaning.Start"/>
    /// and <c>Stop</c> has CPR meaning <see cref="EventCPRMeaning.Stop"/>, events
    /// <c>Start(1) to Start(3)</c> form one sequence while events
    /// <c>Start(4)</c> and <c>Start(5)</c> form another.
    /// </para>
    /// <para>
    /// By definition, the first event in a sequence is always active.
    /// </para>
    /// <para>
    /// When events change their activity states their CPR meaning is not changed.
    /// </para>
    /// For example, let a case be
    /// <code>
    /// Start(1) Start(2) Stop
    /// </code>
    /// Then event <c>Start(1)</c> is active and event <c>Start(2)</c> is not. If
    /// we add a new event then
    /// <code>
    /// Start(1) Start(2) Stop Start(3)
    /// </code>
    /// <c>Start(3)</c> is active and event <c>Start(2)</c> remains inactive. </remarks>
    public event EventHandler<EventActivityChangedEventArgs> EventActivityChanged;

    private void InvokeEventActivityChanged(IEnumerable<ICaseEventEntity> affectedEvents)
    {
      // Copying the handler to a local keeps an unsubscribe between the null check and the call
      // from causing a null call.
      var handler = EventActivityChanged;
      if (handler != null)
      {
        handler(this, new EventActivityChangedEventArgs(affectedEvents));
      }
    }

    /// <summary>
    ///   Occurs when CPR meaning of an event changes.
    /// </summary>
    /// <remarks>
    /// Note, that changing the CPR meaning of an event may affect the activity state
    /// of other events, which will raise the appropriate event.
    /// </remarks>
    public event EventHandler<EventCPRMeaningChangedEventArgs> EventCPRMeaningChanged;

    private void InvokeEventCPRMeaningChanged(ICaseEventEntity eventEntity, EventCPRMeaning oldMeaning,
      EventCPRMeaning newMeaning)
    {
      var handler = EventCPRMeaningChanged;
      if (handler != null)
      {
        handler(this, new EventCPRMeaningChangedEventArgs(eventEntity, oldMeaning,
          newMeaning));
      }
    }

    /// <inheritdoc />
    protected override void InvokeItemAdded(ICaseEventEntity addedItem)
    {
      if (EventCPRMeaningHelper.CanHaveCPRMeaning(addedItem.Type))
      {
        // Dictionary.Add throws if the same item is added twice.
        _boundCprEventInfos.Add(addedItem, new EventInfo(addedItem.GetCPRMeaning(), true));
        addedItem.Changed += BoundCPREvent_OnChanged;
        // The new item is passed so that its own flag change is not reported to listeners.
        RefreshEventActivityFlagsAndRaiseEvent(addedItem.GetCPRMeaning(), addedItem);
      }
      base.InvokeItemAdded(addedItem);
    }

    /// <inheritdoc />
    protected override void InvokeItemDeleted(ICaseEventEntity deletedItem)
    {
      if (EventCPRMeaningHelper.CanHaveCPRMeaning(deletedItem.Type))
      {
        deletedItem.Changed -= BoundCPREvent_OnChanged;
        _boundCprEventInfos.Remove(deletedItem);
        // The deleted item has already been unbound, so only the remaining events can be reported.
        RefreshEventActivityFlagsAndRaiseEvent(deletedItem.GetCPRMeaning());
      }
      base.InvokeItemDeleted(deletedItem);
    }

    private void BoundCPREvent_OnChanged(object sender, ChangedEventArgs e)
    {
      var eventEntity = (ICaseEventEntity)sender;

      // Ignores senders that are not bound, such as events whose Changed fires after they were
      // removed.
      if (!_boundCprEventInfos.ContainsKey(eventEntity))
      {
        return;
      }

      EventCPRMeaning oldMeaning = _boundCprEventInfos[eventEntity].CPRMeaning,
        newMeaning = eventEntity.GetCPRMeaning();

      if (newMeaning != oldMeaning)
      {
        _boundCprEventInfos[eventEntity].CPRMeaning = newMeaning;
      }

      var affectedEvents = new List<ICaseEventEntity>();
      try
      {
        // The old meaning is always refreshed, even when the meaning is unchanged, because another
        // change to the event may move it within its sequence. After a meaning change, the event
        // has left one sequence and joined another, so both pairs need refreshing.
        RefreshEventActivityFlags(oldMeaning, affectedEvents);
        if (newMeaning != oldMeaning)
        {
          RefreshEventActivityFlags(newMeaning, affectedEvents);
          InvokeEventCPRMeaningChanged(eventEntity, oldMeaning, newMeaning);
        }
      }
      finally
      {
        // Activity changes that were already applied are still reported if a refresh or a
        // meaning-changed handler throws.
        if (affectedEvents.Count > 0)
        {
          InvokeEventActivityChanged(affectedEvents);
        }
      }
    }

    private void RefreshEventActivityFlags(EventCPRMeaning meaning,
      List<ICaseEventEntity> affectedEvents)
    {
      if (!TryGetStartStopMeanings(meaning, out EventCPRMeaning periodStartMeaning,
        out EventCPRMeaning periodStopMeaning))
      {
        return;
      }

      // For pairs other than Start/Stop, a stop with no start before it is inactive. For example,
      // with the rhythm pair Stop(1) Start(2) Stop(3), Stop(1) is inactive, but with the CPR pair
      // Stop(1) would be active.
      var applyContinuityCriterionForStopMeaning = meaning != EventCPRMeaning.Start &&
        meaning != EventCPRMeaning.Stop;

      var boundEventsOrdered = _boundCprEventInfos
        .Where(pair => pair.Value.CPRMeaning == periodStartMeaning ||
          pair.Value.CPRMeaning == periodStopMeaning)
        .OrderBy(pair => pair.Key, EntityComparer.CaseEventComparer);

      EventCPRMeaning previousMeaning = EventCPRMeaning.None;
      foreach (var kvPair in boundEventsOrdered)
      {
        // A repeat of the previous meaning is inactive and leaves previousMeaning unchanged. Any
        // other event is active and starts a new sequence.
        if (kvPair.Value.CPRMeaning == previousMeaning ||
          (previousMeaning == EventCPRMeaning.None && applyContinuityCriterionForStopMeaning &&
            (kvPair.Value.CPRMeaning == periodStopMeaning)))
        {
          if (kvPair.Value.IsActive)
          {
            kvPair.Value.IsActive = false;
            affectedEvents.Add(kvPair.Key);
          }
        }
        else
        {
          if (!kvPair.Value.IsActive)
          {
            kvPair.Value.IsActive = true;
            affectedEvents.Add(kvPair.Key);
          }
          previousMeaning = kvPair.Value.CPRMeaning;
        }
      }
    }

    /// <summary>
    /// Returns false for a meaning with no start/stop complement, such as None. In that case a
    /// refresh does nothing.
    /// </summary>
    private static bool TryGetStartStopMeanings(EventCPRMeaning meaning,
      out EventCPRMeaning periodStartMeaning, out EventCPRMeaning periodStopMeaning)
    {
      var complementaryMeaning = meaning.GetComplementaryMeaning();
      if (meaning.IsPeriodStart() && complementaryMeaning.IsPeriodStop())
      {
        periodStartMeaning = meaning;
        periodStopMeaning = complementaryMeaning;
        return true;
      }

      if (meaning.IsPeriodStop() && complementaryMeaning.IsPeriodStart())
      {
        periodStartMeaning = complementaryMeaning;
        periodStopMeaning = meaning;
        return true;
      }

      periodStartMeaning = EventCPRMeaning.None;
      periodStopMeaning = EventCPRMeaning.None;
      return false;
    }

    private void RefreshEventActivityFlagsAndRaiseEvent(EventCPRMeaning meaning,
      ICaseEventEntity newEvent = null)
    {
      var affectedEvents = new List<ICaseEventEntity>();
      try
      {
        RefreshEventActivityFlags(meaning, affectedEvents);

        // No need to report that a newly created entity changed its activity.
        affectedEvents.Remove(newEvent);
      }
      finally
      {
        if (affectedEvents.Count > 0)
        {
          InvokeEventActivityChanged(affectedEvents);
        }
      }
    }

    /// <summary>
    /// Check if an event is active.
    /// </summary>
    /// <param name="eventEntity">The event to check.</param>
    /// <returns><c>true</c> if the event is considered active, <c>false</c> if it
    /// is not. The definition of "active" is that the event is the first of the
    /// consecutive CPR events with that meaning.</returns>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="eventEntity"/>
    /// is not part of this event set.</exception>
    public bool IsActive(ICaseEventEntity eventEntity)
    {
      if (!this.Contains(eventEntity))
      {
        throw new ArgumentOutOfRangeException(nameof(eventEntity));
      }

      // Events whose type cannot carry a CPR meaning are not tracked and always count as active.
      return !_boundCprEventInfos.TryGetValue(eventEntity, out var eventInfo) || eventInfo.IsActive;
    }

    /// <summary>
    /// Get all events in the case for which <see cref="IsActive"/> returns <c>true</c>.
    /// </summary>
    /// <returns>List of events that are active and have CPR meaning in temporal order.</returns>
    public List<ICaseEventEntity> SelectActiveEventsWithCPRMeaning()
    {
      // Bound events with meaning None can still be flagged active, so they are filtered out here.
      return _boundCprEventInfos
        .Where(pair => pair.Value.IsActive &&
          pair.Value.CPRMeaning != EventCPRMeaning.None)
        .Select(pair => pair.Key)
        .OrderBy(e => e, EntityComparer.CaseEventComparer)
        .ToList();
    }

    /// <summary>
    /// Get list of inactive events with same CPR meaning as specified active
    /// event that follow that event.
    /// </summary>
    /// <param name="activeEvent">Active event to select events after.</param>
    /// <returns>List of events in temporal order that have the same CPR
    /// meaning as the specified active event and are subsequent to that event
    /// and inactive.</returns>
    /// <exception cref="ArgumentException"><paramref name="activeEvent"/>
    /// is not an active event.</exception>
    /// <seealso cref="IsActive"/>
    public List<ICaseEventEntity> SelectSubsequentInactiveEvents(ICaseEventEntity activeEvent)
    {
      if (!IsActive(activeEvent))
      {
        throw new ArgumentException(NonLocalizableStrings.ActiveEventExpectedError,
          nameof(activeEvent));
      }

      var cprMeaning = activeEvent.GetCPRMeaning();
      // Same-meaning events in case order, taken from just after activeEvent up to the next active
      // one. For example, with Start(1) Start(2) Stop Start(3), Start(1) yields only Start(2),
      // because Start(3) is active.
      return _boundCprEventInfos
        .Where(pair => pair.Value.CPRMeaning == cprMeaning)
        .OrderBy(pair => pair.Key, EntityComparer.CaseEventComparer)
        .SkipWhile(pair => !ReferenceEquals(pair.Key, activeEvent))
        .Skip(1)   // Do not list current event itself.
        .TakeWhile(pair => !pair.Value.IsActive)
        .Select(pair => pair.Key)
        .ToList();
    }

    /// <summary>
    /// This class is mutable and is updated in place through the dictionary value, so the key's
    /// entry never needs replacing.
    /// </summary>
    private class EventInfo
    {
      public EventCPRMeaning CPRMeaning { get; set; }
      public bool IsActive { get; set; }

      public EventInfo(EventCPRMeaning cprMeaning, bool isActive)
      {
        CPRMeaning = cprMeaning;
        IsActive = isActive;
      }
    }
  }
}
