/*
 * Keeps the CPR annotations of one report consistent as a user adds, removes or moves compression
 * (C) marks, ventilation (V) marks and CPR Start/Stop events on a waveform. CPR periods are
 * rebuilt on each query from the report's active Start and Stop events, taken in the order the
 * event set returns them. C-mark edits then move, merge, split, create or delete those boundary
 * events. These decisions use a pause threshold and a boundary offset read once in the
 * constructor. Most changes run inside entity-tree editing scopes, and new Stop events may raise
 * ReasonForCPRPauseRequested so a subscriber can ask for a pause reason.
 */
namespace ObroRo.CodeStat.UI.Controls.BusinessLogic
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;

  using CSS.ToolBox.ServiceLocator.Abstract;

  using CodeStatDataModel.BusinessLogic;
  using CodeStatDataModel.BusinessLogic.WaveformParser;
  using CodeStatDataModel.Entities.Abstract;
  using CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
  using CodeStatDataModel.Entities.Enumerations;
  using CodeStatDataModel.Utils;
  using CodeStatDataModel.Utils.ReferenceManager.COMAdapters;

  using Interop.LifenetInterfaceDefs;

  using Resources;

  using LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract;

  public sealed class WaveformAnnotationHelper : IDisposable
  {
    /// <summary>
    /// Longest gap that still counts as a close pause; read in seconds from the SAC settings and
    /// compared with distances between C marks and period boundaries.
    /// </summary>
    private readonly TimeSpan _cprPauseThreshold;

    /// <summary>
    /// Distance by which a Start is placed before a compression and a Stop after one; for example
    /// with 1 s, a lone C mark at 100 s gets a period from 99 s to 101 s.
    /// </summary>
    private readonly TimeSpan _boundaryEventOffset;

    /// <summary>
    /// When false, RequestCPRPauseReasonIfRequired never raises ReasonForCPRPauseRequested.
    /// </summary>
    private readonly bool _requestReasonForCPRPause;

    private readonly IReportEventSetEx _reportEventSet;

    private readonly IDeviceEpisodeReference _deviceEpisodeRef;

    /// <summary>
    /// Built from the episode reference's value; DeleteCaseEvent checks its signal validity before
    /// merging periods.
    /// </summary>
    private readonly LeadWaveform _impedanceWaveform;

    /// <summary>
    /// Extra margin in TryAddCPRPeriodBreak so that the created Stop and Start end up more than 10
    /// ms apart.
    /// </summary>
    private static readonly TimeSpan TimeEpsilon = TimeSpan.FromMilliseconds(10);

    public WaveformAnnotationHelper(IReportEventSetEx reportEventSet)
    {
      if (reportEventSet == null)
      {
        throw new ArgumentNullException("reportEventSet");
      }

      _reportEventSet = reportEventSet;
      // The reference is held for the helper's lifetime and released in Dispose.
      _deviceEpisodeRef = _reportEventSet.ReportEntity.CreateDeviceEpisodeReference();
      _impedanceWaveform = new LeadWaveform(_deviceEpisodeRef.Value, LeadId.Impedance);

      // Settings are looked up from the application-wide service locator once, so later
      // configuration changes do not reach an existing helper.
      ICprAnalysisSettings cprAnalysisSettings =
        CSS.ToolBox.ServiceLocator.ApplicationWideServices.Lookup<IConfigurationService>()
        .Configuration.FeatureSpecificSettings.CPRAnalysisSettings;

      _cprPauseThreshold = TimeSpan.FromSeconds(cprAnalysisSettings.SacSettings.CPRPauseThresholdSec);
      _boundaryEventOffset = TimeSpan.FromSeconds(cprAnalysisSettings.SacSettings.CompressionsBoundaryOffsetTime);
      _requestReasonForCPRPause = cprAnalysisSettings.CprConfiguration.RequestReasonForCPRPause;
    }

    /// <summary>
    /// Raised for an active Stop event when the configuration asks for a pause reason; the event
    /// args carry that Stop event.
    /// </summary>
    public event EventHandler<ReasonForCPRPauseRequestedEventArgs> ReasonForCPRPauseRequested;

    private void InvokeReasonForCPRPauseRequested(ICaseEventEntity eventEntity)
    {
      // Copying the delegate first keeps the null check and the call on the same handler list even
      // if a subscriber detaches in between.
      var handler = ReasonForCPRPauseRequested;
      if (handler != null)
      {
        handler(this, new ReasonForCPRPauseRequestedEventArgs(eventEntity));
      }
    }

    /// <summary>
    /// Raised after an Initial Rhythm annotation is created or its edit completes, and only when
    /// the Initial Rhythm field is not hidden.
    /// </summary>
    public event EventHandler InitialRhythmAnnotationRequested;

    private void InvokeInitialRhythmAnnotationRequested()
    {
      var handler = InitialRhythmAnnotationRequested;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }

    public IReportEntity ReportEntity
    {
      get { return _reportEventSet.ReportEntity; }
    }

    public LeadWaveform ImpedanceWaveform
    {
      get { return _impedanceWaveform; }
    }

    /// <summary>
    /// Releases the device episode reference created in the constructor; nothing else is released
    /// here.
    /// </summary>
    public void Dispose()
    {
      _deviceEpisodeRef.Dispose();
    }

    /// <summary>
    /// Adds a compression mark and, only if it was new, adjusts the surrounding CPR periods through
    /// HandleCEventCreated.
    /// </summary>
    public void CreateCEvent(DateTime deviceTime)
    {
      bool created = ReportEntity.CPRData.AddCompression(deviceTime);
      if (!created)
      {
        // ignore this context as event already exists
        return;
      }

      HandleCEventCreated(deviceTime);
    }

    /// <summary>
    /// V marks are stored by sample number and, unlike C marks, do not move or create CPR period
    /// boundaries.
    /// </summary>
    public void CreateVEvent(int sampleNumber)
    {
      ReportEntity.CPRData.CVDACResult.CPRSamplePoints.AddEventV(sampleNumber);
    }

    /// <summary>
    /// Removing a compression can shrink, split or remove the period it lay in; a time with no
    /// compression changes nothing.
    /// </summary>
    public void DeleteCEvent(DateTime deviceTime)
    {
      bool deleted = ReportEntity.CPRData.RemoveCompression(deviceTime);
      if (!deleted)
      {
        //// ignore this context as event doesn't exist
        return;
      }

      HandleCEventDeleted(deviceTime);
    }

    public void DeleteVEvent(int sampleNumber)
    {
      ReportEntity.CPRData.CVDACResult.CPRSamplePoints.RemoveVEvent(sampleNumber);
    }

    /// <summary>
    /// Events outside the set or inactive are deleted without touching periods. For an active Start
    /// or Stop, deletion prefers joining the periods on either side, which needs no inactive events
    /// after it, a neighbour period on the right side, a device time and a valid impedance signal
    /// at that time.
    /// </summary>
    public void DeleteCaseEvent(ICaseEventEntity eventToDelete)
    {
      if (!_reportEventSet.Contains(eventToDelete) || !_reportEventSet.IsActive(eventToDelete))
      {
        DeleteEventInternal(eventToDelete);
        return;
      }

      // Inactive events following the deleted event block merging in both the Start and the Stop
      // case.
      bool hasSubsequentInactiveEvent = _reportEventSet.SelectSubsequentInactiveEvents(eventToDelete).Count > 0;

      switch (eventToDelete.GetCPRMeaning())
      {
        case EventCPRMeaning.Start:
          {
            CPRPeriodInfo leftPeriod, rightPeriod;
            // rightPeriod is the period this Start opens, leftPeriod the one before it.
            FindCPRPeriodsByStartCPREvent(eventToDelete, out leftPeriod, out rightPeriod);

            if ((!hasSubsequentInactiveEvent) && (leftPeriod != null) && (eventToDelete.DeviceTime.HasValue))
            {
              DateTime deviceTime = eventToDelete.DeviceTime.Value;
              if (_impedanceWaveform.IsSignalValid(deviceTime))
              {
                // Merging removes the previous period's Stop and this Start, leaving one period
                // from the earlier Start to this period's Stop.
                MergeCPRPeriods(leftPeriod, rightPeriod);
                break;
              }
            }

            // When no merge happens, the Stop of the period being opened loses its pause reason
            // and source display strings before its Start goes away.
            if (rightPeriod != null)
            {
              if (rightPeriod.StopEvent != null)
              {
                ClearEventCPRSpecificValues(rightPeriod.StopEvent);
              }
            }
            DeleteEventInternal(eventToDelete);
            break;
          }
        case EventCPRMeaning.Stop:
          {
            CPRPeriodInfo leftPeriod, rightPeriod;
            // leftPeriod is the period this Stop closes, rightPeriod the one after it.
            FindCPRPeriodsByStopCPREvent(eventToDelete, out leftPeriod, out rightPeriod);

            if ((!hasSubsequentInactiveEvent) && (rightPeriod != null) && (eventToDelete.DeviceTime.HasValue))
            {
              DateTime deviceTime = eventToDelete.DeviceTime.Value;
              if (_impedanceWaveform.IsSignalValid(deviceTime))
              {
                // Merging deletes this Stop and the next period's Start, so the two periods become
                // one.
                MergeCPRPeriods(leftPeriod, rightPeriod);
                break;
              }
            }

            // Unlike the Start case, the following Stop is cleared here only when no inactive
            // events follow the deleted Stop.
            if ((rightPeriod != null) && (rightPeriod.StopEvent != null) && (!hasSubsequentInactiveEvent))
            {
              ClearEventCPRSpecificValues(rightPeriod.StopEvent);
            }
            DeleteEventInternal(eventToDelete);
            break;
          }
        default:
          DeleteEventInternal(eventToDelete);
          return;
      }
    }

    /// <summary>
    /// Creates the CPR text event and then reacts to its meaning, which may raise the pause-reason
    /// or initial-rhythm events to subscribers.
    /// </summary>
    public ICaseEventEntity CreateCPRAnnotation(DateTime deviceTime, EventCPRMeaning cprMeaning)
    {
      ICaseEventEntity result = CreateCPRAnnotationInternal(deviceTime, cprMeaning);
      HandleCPRAnnotationCreated(result);
      return result;
    }

    /// <summary>
    /// The text goes into the String0500 value of a new report-bound eIEAnnotationText event; no
    /// CPR period logic runs for it.
    /// </summary>
    public ICaseEventEntity CreateUserAnnotation(DateTime deviceTime, string annotationText)
    {
      ICaseEventList events = ReportEntity.ParentDevicePatientRecord.ParentCase.Events;

      using (events.ParentCase.EntityTreeManager.StartEditing())
      {
        ICaseEventEntity result = events.CreateNewReportBound(EventType.eIEAnnotationText, ReportEntity, deviceTime);

        IEventValueEntity eventValue = result.Values.GetByTypeOrCreateNew(EventValue.String0500);
        eventValue.ValueString = annotationText;
        return result;
      }
    }

    /// <summary>
    /// For an active Start the counterpart is the next active boundary event; for an active Stop it
    /// is the Stop of the following period. Inactive events and other meanings get no counterpart.
    /// </summary>
    public EventEditingContext StartEventEditing(ICaseEventEntity editingEvent)
    {
      ICaseEventEntity counterpartEvent = null;

      if (_reportEventSet.IsActive(editingEvent))
      {
        switch (editingEvent.GetCPRMeaning())
        {
          case EventCPRMeaning.Start:
            counterpartEvent = FindFollowingStopCPRByStartCPREvent(editingEvent);
            break;

          case EventCPRMeaning.Stop:
            CPRPeriodInfo leftPeriod, rightPeriod;
            FindCPRPeriodsByStopCPREvent(editingEvent, out leftPeriod, out rightPeriod);

            if (rightPeriod != null)
            {
              counterpartEvent = rightPeriod.StopEvent;
            }

            break;
        }
      }

      var result = new EventEditingContext(this, editingEvent, counterpartEvent);
      // The handler captures the returned context, so completion is compared against the state
      // recorded in that same context.
      result.EditingCompleted += (sender, e) => EventEditingCompleted(result);
      return result;
    }

    /// <summary>
    /// Inserts a pause into the period containing position, using the nearest compressions inside
    /// that period. Returns false when no period contains the position or none of the three cases
    /// below fits.
    /// </summary>
    public bool TryAddCPRPeriodBreak(DateTime position)
    {
      CPRPeriodInfo periodContainingPosition = FindCPRPeriod(position);
      if (periodContainingPosition == null)
      {
        return false;
      }

      DateTime? leftCTime, rightCTime;
      FindNearbyCompressions(position, periodContainingPosition, out leftCTime, out rightCTime);

      // With both neighbours the gap must exceed two offsets plus TimeEpsilon. With a 1 s offset
      // and compressions at 10 s and 13 s, the 3 s gap exceeds 2.01 s, so a Stop goes at 11 s and
      // a Start at 12 s.
      if ((leftCTime.HasValue) && (rightCTime.HasValue)
        && (rightCTime.Value - leftCTime.Value) > _boundaryEventOffset + _boundaryEventOffset + TimeEpsilon)
      {
        SplitPeriod(
          periodContainingPosition,
          leftCTime.Value + _boundaryEventOffset,
          rightCTime.Value - _boundaryEventOffset);
        return true;
      }

      // No compression before the position, in a period with no Start: only a new Start is placed
      // one offset before the right compression.
      if ((!leftCTime.HasValue) && (rightCTime.HasValue) && (periodContainingPosition.StartEvent == null))
      {
        SplitPeriod(periodContainingPosition, null, rightCTime.Value - _boundaryEventOffset);
        return true;
      }

      // No compression after the position, in a period with no Stop: only a Stop is placed one
      // offset after the left compression.
      if ((!rightCTime.HasValue) && (leftCTime.HasValue) && (periodContainingPosition.StopEvent == null))
      {
        SplitPeriod(periodContainingPosition, leftCTime.Value + _boundaryEventOffset, null);
        return true;
      }

      return false;
    }

    /// <summary>
    /// Decides how a new C mark at deviceTime reshapes periods: it can stretch or merge the
    /// containing period, extend a close neighbour period, join two neighbours, or create a new
    /// period around itself.
    /// </summary>
    private void HandleCEventCreated(DateTime deviceTime)
    {
      // Search for existing CPR periods close enough to the new manually created CPR event.
      CPRPeriodInfo leftPeriodFound, containingPeriod, rightPeriodFound;
      FindSurroundingCPRPeriods(deviceTime, out leftPeriodFound, out containingPeriod, out rightPeriodFound);

      // Search for C events close enough to the new manually created CPR event.
      DateTime? leftCDeviceTime, rightCDeviceTime;
      FindNearbyCompressions(deviceTime, out leftCDeviceTime, out rightCDeviceTime);

      // Calculate distances between the new event and existing events.
      TimeSpan distanceToLeftC = leftCDeviceTime != null
        ? deviceTime - leftCDeviceTime.Value
        : TimeSpan.MaxValue;

      TimeSpan distanceToRightC = rightCDeviceTime != null
        ? rightCDeviceTime.Value - deviceTime
        : TimeSpan.MaxValue;

      // Check if a CPR C event that can serve as a boundary (break left) is directly next to the new event.
      bool suitableCToLeftIsClose =
        (leftCDeviceTime != null) &&
        ((leftPeriodFound == null) || (leftPeriodFound.GetPointPositionInfo(leftCDeviceTime.Value) == PointPosition.AfterPeriodEnd));

      // Check if a CPR C event that can serve as a boundary (break right) is directly next to the new event.
      bool suitableCToRightIsClose =
        (rightCDeviceTime != null) &&
        ((rightPeriodFound == null) || (rightPeriodFound.GetPointPositionInfo(rightCDeviceTime.Value) == PointPosition.BeforePeriodStart));

      // Boundary distances add the offset, measuring roughly to the compression the boundary sits
      // beside. Example: offset 1 s, threshold 10 s, new C at 100 s, left period Stop at 95 s: 100
      // - 95 + 1 = 6 s, below 10 s, so the left pause counts as close.
      var distanceToLeftStopEvent = leftPeriodFound != null && leftPeriodFound.PeriodStop != null
        ? deviceTime - leftPeriodFound.PeriodStop.Value + _boundaryEventOffset
        : TimeSpan.MaxValue;

      var distanceToRightStartEvent = rightPeriodFound != null && rightPeriodFound.PeriodStart != null
        ? rightPeriodFound.PeriodStart.Value - deviceTime + _boundaryEventOffset
        : TimeSpan.MaxValue;

      // Check if there is a suitable CPR pause on the left that can be merged with the new event.
      bool leftPauseIsClose =
        (leftPeriodFound != null) &&
        (distanceToLeftC < _cprPauseThreshold || distanceToLeftStopEvent < _cprPauseThreshold);

      // Check if there is a suitable CPR pause on the right that can be merged with the new event.
      bool rightPauseIsClose =
        (rightPeriodFound != null) &&
        (distanceToRightC < _cprPauseThreshold || distanceToRightStartEvent < _cprPauseThreshold);

      // A suitable neighbouring compression lies between the new mark and the neighbour period, or
      // exists with no neighbour period at all; on a side that has one, the period's boundaries
      // are not changed.
      if (containingPeriod != null)
      {
        // A new event may be located inside an existing CPR period.
        // In this case it's possible to either stretch or break an existing CPR period.

        if (!suitableCToLeftIsClose)
        {
          if (leftPauseIsClose)
          {
            // MergeCPRPeriods throws unless leftPeriodFound has a Stop and containingPeriod has a
            // Start.
            MergeCPRPeriods(leftPeriodFound, containingPeriod);
          }
          else
          {
            // Any C-event should split a CPR pause if it exists.
            // Manual CPR events may split a CPR pause too.
            if (leftPeriodFound != null)
            {
              // Removes inactive events after the left period's Stop before the containing
              // period's Start is replaced.
              if (leftPeriodFound.StopEvent != null)
              {
                DeleteInactiveEvents(leftPeriodFound.StopEvent);
              }
            }

            // Update CPR period if the new C event is not close enough to the left boundary.
            MoveCPRPeriodStart(containingPeriod, deviceTime - _boundaryEventOffset);
          }
        }

        if (!suitableCToRightIsClose)
        {
          if (rightPauseIsClose)
          {
            MergeCPRPeriods(containingPeriod, rightPeriodFound);
          }
          else
          {
            // Update CPR period if the new C event is not close enough to the right boundary.
            MoveCPRPeriodStop(containingPeriod, deviceTime + _boundaryEventOffset);
          }
        }
      }
      else
      {
        // A new event is not located inside a CPR period.
        // In this case it's possible to either stretch or break an existing CPR period,
        // merge CPR periods on the left or on the right,
        // or create a new CPR period from scrath.
        bool canStretchLeft = !suitableCToLeftIsClose && leftPauseIsClose;
        // Stretching a side needs that side's neighbour period to be close while no suitable
        // compression sits between the mark and that period.
        bool canStretchRight = !suitableCToRightIsClose && rightPauseIsClose;

        if (canStretchLeft && canStretchRight)
        {
          // Example with threshold 10 s and offset 1 s: periods ending at 95 s and starting at 104
          // s and a new mark at 100 s give distances of 6 s and 5 s, so both join into one period.
          MergeCPRPeriods(leftPeriodFound, rightPeriodFound);
          return;
        }

        if (canStretchLeft)
        {
          // With the earlier example (offset 1 s, left Stop at 95 s, mark at 100 s), the left
          // period's Stop moves to 101 s.
          MoveCPRPeriodStop(leftPeriodFound, deviceTime + _boundaryEventOffset);
          return;
        }

        if (canStretchRight)
        {
          if (leftPeriodFound != null)
          {
            // A new C event should split a CPR pause if it exists.
            if (leftPeriodFound.StopEvent != null)
            {
              DeleteInactiveEvents(leftPeriodFound.StopEvent);
            }
          }

          MoveCPRPeriodStart(rightPeriodFound, deviceTime - _boundaryEventOffset);
          return;
        }

        // A new period is created only when neither side has a suitable compression; if one side
        // has one and no stretch applied, nothing changes.
        if (!suitableCToLeftIsClose && !suitableCToRightIsClose)
        {
          if (leftPeriodFound != null)
          {
            // A new C event should split a CPR pause if it exists.
            if (leftPeriodFound.StopEvent != null)
            {
              DeleteInactiveEvents(leftPeriodFound.StopEvent);
            }
          }

          // The new period spans one offset on each side of the mark, and a pause reason is
          // requested for its Stop.
          CreatePeriod(deviceTime - _boundaryEventOffset, deviceTime + _boundaryEventOffset);
        }
      }
    }

    /// <summary>
    /// Reacts to a removed C mark using its nearest remaining neighbours inside the same period.
    /// Example: threshold 10 s, offset 1 s, neighbours at 45 s and 58 s: the 13 s gap exceeds 10 s,
    /// so a Stop at 46 s and a Start at 57 s split the period; a gap of 10 s or less leaves it
    /// whole.
    /// </summary>
    private void HandleCEventDeleted(DateTime deviceTime)
    {
      CPRPeriodInfo periodContainingPosition = FindCPRPeriod(deviceTime);
      if (periodContainingPosition == null)
      {
        return;
      }

      DateTime? leftCTime, rightCTime;
      FindNearbyCompressions(deviceTime, periodContainingPosition, out leftCTime, out rightCTime);

      if ((leftCTime.HasValue) && (rightCTime.HasValue))
      {
        bool isPausePersists = (rightCTime.Value - leftCTime.Value) > _cprPauseThreshold;
        if (isPausePersists)
        {
          SplitPeriod(
            periodContainingPosition,
            leftCTime.Value + _boundaryEventOffset,
            rightCTime.Value - _boundaryEventOffset);
        }
      }
      else if (rightCTime.HasValue)
      {
        // Only a later compression remains in the period, so its start moves to one offset before
        // it.
        MoveCPRPeriodStart(periodContainingPosition, rightCTime.Value - _boundaryEventOffset);
      }
      else if (leftCTime.HasValue)
      {
        MoveCPRPeriodStop(periodContainingPosition, leftCTime.Value + _boundaryEventOffset);
      }
      else
      {
        // No compression remains inside the period, so both boundary events are removed.
        DeleteCPRPeriod(periodContainingPosition);
      }
    }

    /// <summary>
    /// Inactive annotations are ignored. A new Start clears the strings of the next boundary event;
    /// a new Stop may request a pause reason and clears the strings of the inactive events
    /// following it.
    /// </summary>
    private void HandleCPRAnnotationCreated(ICaseEventEntity createdAnnotation)
    {
      if (!_reportEventSet.IsActive(createdAnnotation))
      {
        return;
      }

      switch (createdAnnotation.GetCPRMeaning())
      {
        case EventCPRMeaning.Start:
          {
            var stopCprEvent = FindFollowingStopCPRByStartCPREvent(createdAnnotation);
            if (stopCprEvent != null)
            {
              ClearEventCPRSpecificValues(stopCprEvent);
            }

            break;
          }
        case EventCPRMeaning.Stop:
          RequestCPRPauseReasonIfRequired(createdAnnotation);
          foreach (var subsequentInactiveEvent in _reportEventSet.SelectSubsequentInactiveEvents(createdAnnotation))
          {
            ClearEventCPRSpecificValues(subsequentInactiveEvent);
          }
          break;
        case EventCPRMeaning.InitialRhythm:
          // Show Initial Rhythm selection dialog only if Initial Rhythm is a visible field
          var initialRhythmFieldDefinition = createdAnnotation.ParentCase.RepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(
            DataEntryField.InitialRhythm);
          if (!initialRhythmFieldDefinition.IsHidden)
          {
            InvokeInitialRhythmAnnotationRequested();
          }
          break;
        default:
          // ignore non-CPR event
          break;
      }
    }

    /// <summary>
    /// Drops the CalculatedEvent value from the event and, if its single bound report has CPR data,
    /// flags that data as having altered auto-created events.
    /// </summary>
    private static void HandleAutoCreatedEventAltered(ICaseEventEntity eventEntity)
    {
      eventEntity.Values.Erase(v => v.Type == EventValue.CalculatedEvent);

      var report = eventEntity.GetSingleBoundReport();
      if (report != null)
      {
        if (report.HasCPRData)
        {
          report.CPRData.AreAutoCreatedEventsAltered = true;
        }
      }
    }

    /// <summary>
    /// Nothing happens when the device time and CPR meaning are unchanged. Otherwise the
    /// auto-created flag is handled, the recorded Stop of the affected period is cleared, and CPR
    /// text events are processed as if newly created.
    /// </summary>
    private void EventEditingCompleted(EventEditingContext context)
    {
      EventCPRMeaning eventCPRMeaning = context.EventEntity.GetCPRMeaning();

      // The cast lets the recorded time be compared with the entity's device time.
      if (((ComNullableDateTime)context.InitialDeviceTime == context.EventEntity.DeviceTime)
        && (context.InitialCPRMeaning == eventCPRMeaning))
      {
        return;
      }

      if (context.InitialIsAutoCreated)
      {
        HandleAutoCreatedEventAltered(context.EventEntity);
      }

      if (context.InitialStopCPREventOfAffectedPeriod != null)
      {
        ClearEventCPRSpecificValues(context.InitialStopCPREventOfAffectedPeriod);
      }

      // Only CPR annotation events go through the create handler; other edited events stop after
      // the steps above.
      if (context.EventEntity.Type == EventType.eIECPRAnnotationText)
      {
        HandleCPRAnnotationCreated(context.EventEntity);
      }
    }

    /// <summary>
    /// Replaces the period's Start with a new one at newTime, after removing inactive events
    /// following either boundary; the period's Stop then has its CPR strings cleared.
    /// </summary>
    private void MoveCPRPeriodStart(CPRPeriodInfo cprPeriod, DateTime newTime)
    {
      using (ReportEntity.EntityTreeManager.StartEditing())
      {
        DeleteInactiveEvents(cprPeriod);

        if (cprPeriod.StartEvent != null)
        {
          DeleteEventInternal(cprPeriod.StartEvent);
        }
        cprPeriod.StartEvent = CreateCPRAnnotationInternal(newTime, EventCPRMeaning.Start);

        if (cprPeriod.StopEvent != null)
        {
          ClearEventCPRSpecificValues(cprPeriod.StopEvent);
        }
      }
    }

    /// <summary>
    /// Like moving the start, but for the Stop; the new Stop does not trigger a pause-reason
    /// request here.
    /// </summary>
    private void MoveCPRPeriodStop(CPRPeriodInfo cprPeriod, DateTime newTime)
    {
      using (ReportEntity.EntityTreeManager.StartEditing())
      {
        DeleteInactiveEvents(cprPeriod);

        if (cprPeriod.StopEvent != null)
        {
          DeleteEventInternal(cprPeriod.StopEvent);
        }
        cprPeriod.StopEvent = CreateCPRAnnotationInternal(newTime, EventCPRMeaning.Stop);
      }
    }

    /// <summary>
    /// The pause-reason request is made outside the editing scope, after both boundaries exist.
    /// </summary>
    private void CreatePeriod(DateTime startTime, DateTime stopTime)
    {
      ICaseEventEntity cprPauseEvent;

      using (ReportEntity.EntityTreeManager.StartEditing())
      {
        CreateCPRAnnotationInternal(startTime, EventCPRMeaning.Start);
        cprPauseEvent = CreateCPRAnnotationInternal(stopTime, EventCPRMeaning.Stop);
      }

      RequestCPRPauseReasonIfRequired(cprPauseEvent);
    }

    /// <summary>
    /// Joins two adjacent periods by deleting the left Stop and the right Start, after deleting
    /// inactive events following each. Throws InvalidOperationException when either boundary is
    /// missing. The period objects are updated to match.
    /// </summary>
    private void MergeCPRPeriods(CPRPeriodInfo leftPeriod, CPRPeriodInfo rightPeriod)
    {
      if (leftPeriod.StopEvent == null || rightPeriod.StartEvent == null)
      {
        throw new InvalidOperationException();
      }

      using (ReportEntity.EntityTreeManager.StartEditing())
      {
        DeleteInactiveEvents(leftPeriod.StopEvent);
        DeleteInactiveEvents(rightPeriod.StartEvent);
        DeleteEventInternal(leftPeriod.StopEvent);
        leftPeriod.StopEvent = null;
        DeleteEventInternal(rightPeriod.StartEvent);
        rightPeriod.StartEvent = null;

        if (rightPeriod.StopEvent != null)
        {
          ClearEventCPRSpecificValues(rightPeriod.StopEvent);
        }
      }
    }

    /// <summary>
    /// Inserts a pause into a period: a Stop at pauseStartTime and a Start at pauseStopTime, either
    /// optional. The period's existing boundaries are kept; its Stop only has its CPR strings
    /// cleared.
    /// </summary>
    private void SplitPeriod(CPRPeriodInfo cprPeriod, DateTime? pauseStartTime, DateTime? pauseStopTime)
    {
      ICaseEventEntity cprPauseEvent;

      using (ReportEntity.EntityTreeManager.StartEditing())
      {
        DeleteInactiveEvents(cprPeriod);

        if (cprPeriod.StopEvent != null)
        {
          ClearEventCPRSpecificValues(cprPeriod.StopEvent);
        }

        cprPauseEvent = pauseStartTime.HasValue
          ? CreateCPRAnnotationInternal(pauseStartTime.Value, EventCPRMeaning.Stop)
          : null;
      }

      if (cprPauseEvent != null)
      {
        // Asked only for the newly created Stop, after its editing scope ends.
        RequestCPRPauseReasonIfRequired(cprPauseEvent);
      }

      if (pauseStopTime != null)
      {
        CreateCPRAnnotationInternal(pauseStopTime.Value, EventCPRMeaning.Start);
      }
    }

    /// <summary>
    /// Deletes both boundaries and the inactive events after them; compressions are not touched.
    /// </summary>
    private void DeleteCPRPeriod(CPRPeriodInfo cprPeriod)
    {
      using (ReportEntity.EntityTreeManager.StartEditing())
      {
        DeleteInactiveEvents(cprPeriod);

        if (cprPeriod.StartEvent != null)
        {
          DeleteEventInternal(cprPeriod.StartEvent);
          cprPeriod.StartEvent = null;
        }
        if (cprPeriod.StopEvent != null)
        {
          DeleteEventInternal(cprPeriod.StopEvent);
          cprPeriod.StopEvent = null;
        }
      }
    }

    /// <summary>
    /// Each call to the event overload opens its own editing scope inside this one.
    /// </summary>
    private void DeleteInactiveEvents(CPRPeriodInfo cprPeriod)
    {
      using (ReportEntity.EntityTreeManager.StartEditing())
      {
        if (cprPeriod.StartEvent != null)
        {
          DeleteInactiveEvents(cprPeriod.StartEvent);
        }
        if (cprPeriod.StopEvent != null)
        {
          DeleteInactiveEvents(cprPeriod.StopEvent);
        }
      }
    }

    /// <summary>
    /// Deletes every inactive event that the event set lists after the given event.
    /// </summary>
    private void DeleteInactiveEvents(ICaseEventEntity eventEntity)
    {
      var inactiveEvents = _reportEventSet.SelectSubsequentInactiveEvents(eventEntity);

      using (eventEntity.EntityTreeManager.StartEditing())
      {
        foreach (var inactiveEvent in inactiveEvents)
        {
          DeleteEventInternal(inactiveEvent);
        }
      }
    }

    /// <summary>
    /// The CalculatedEvent flag is read after Delete, from the same entity object; deleting an
    /// auto-created event marks the report as altered.
    /// </summary>
    private static void DeleteEventInternal(ICaseEventEntity eventEntity)
    {
      eventEntity.ParentCase.Events.Delete(eventEntity);

      if (eventEntity.GetBooleanEventValueOrDefault(EventValue.CalculatedEvent, false))
      {
        HandleAutoCreatedEventAltered(eventEntity);
      }
    }

    /// <summary>
    /// Only the two source display strings and the pause-reason string are blanked; values that do
    /// not exist are not created.
    /// </summary>
    private static void ClearEventCPRSpecificValues(ICaseEventEntity eventEntity)
    {
      using (eventEntity.EntityTreeManager.StartEditing())
      {
        ClearEventStringValue(eventEntity, EventValue.CPRCustomSourceDisplay);
        ClearEventStringValue(eventEntity, EventValue.CPRAlgorithmSourceDisplay);
        ClearEventStringValue(eventEntity, EventValue.CPREventPauseReason);
      }
    }

    private static void ClearEventStringValue(
      ICaseEventEntity eventEntity, EventValue eventValue)
    {
      IEventValueEntity valueEntity = eventEntity.Values.ByType(eventValue);
      if (valueEntity != null)
      {
        valueEntity.ValueString = string.Empty;
      }
    }

    /// <summary>
    /// A CPR annotation is a report-bound eIECPRAnnotationText event whose String0500 holds the
    /// alias of its CPR meaning.
    /// </summary>
    private ICaseEventEntity CreateCPRAnnotationInternal(DateTime eventDeviceTime, EventCPRMeaning cprMeaning)
    {
      ICaseEntity parentCase = ReportEntity.ParentDevicePatientRecord.ParentCase;

      ICaseEventEntity eventEntity;

      using (parentCase.EntityTreeManager.StartEditing())
      {
        eventEntity = parentCase.Events.CreateNewReportBound(
          EventType.eIECPRAnnotationText, ReportEntity, eventDeviceTime);


        IEventValueEntity eventValueEntity = eventEntity.Values.GetByTypeOrCreateNew(
          EventValue.String0500);
        eventValueEntity.ValueString = cprMeaning.GetAlias();

        // Returning inside the using block still disposes the editing scope.
        return eventEntity;
      }
    }

    /// <summary>
    /// Throws ArgumentException naming the actual meaning unless the event is a Stop. Raises the
    /// request only if the setting is on and the event is active.
    /// </summary>
    private void RequestCPRPauseReasonIfRequired(ICaseEventEntity stopCprEvent)
    {
      if (stopCprEvent.GetCPRMeaning() != EventCPRMeaning.Stop)
      {
        string message = string.Format(
          CultureInfo.InvariantCulture,
          NonLocalizableBusinessLogicStrings.InvalidEventCPRMeaningErrorFormatString,
          stopCprEvent.GetCPRMeaning(),
          EventCPRMeaning.Stop);
        throw new ArgumentException(message);
      }

      if (_requestReasonForCPRPause && _reportEventSet.IsActive(stopCprEvent))
      {
        InvokeReasonForCPRPauseRequested(stopCprEvent);
      }
    }

    /// <summary>
    /// Keeps the last compression before deviceTime and stops at the first one after it, so the
    /// results are the nearest neighbours when Compressions is in ascending time order. A
    /// compression at exactly deviceTime is skipped, and either result may be null.
    /// </summary>
    private void FindNearbyCompressions(
      DateTime deviceTime, out DateTime? leftCDeviceTime, out DateTime? rightCDeviceTime)
    {
      leftCDeviceTime = null;
      rightCDeviceTime = null;

      var allCompressions = ReportEntity.CPRData.Compressions;
      foreach (var compression in allCompressions)
      {
        DateTime eventDeviceTime = compression.DeviceTime;
        if (eventDeviceTime < deviceTime)
        {
          leftCDeviceTime = eventDeviceTime;
        }
        else if (eventDeviceTime > deviceTime)
        {
          rightCDeviceTime = eventDeviceTime;
          break;
        }
      }
    }

    /// <summary>
    /// Same search, but a neighbour outside the period's boundaries is discarded; a null boundary
    /// sets no limit on that side.
    /// </summary>
    private void FindNearbyCompressions(
      DateTime position, CPRPeriodInfo searchInterval, out DateTime? leftCTime, out DateTime? rightCTime)
    {
      DateTime? leftBoundary = searchInterval.PeriodStart;
      DateTime? rightBoundary = searchInterval.PeriodStop;

      FindNearbyCompressions(position, out leftCTime, out rightCTime);

      if (leftBoundary != null && leftCTime != null && leftCTime.Value < leftBoundary.Value)
      {
        leftCTime = null;
      }
      if (rightBoundary != null && rightCTime != null && rightCTime.Value > rightBoundary.Value)
      {
        rightCTime = null;
      }
    }

    /// <summary>
    /// Keeps only Start and Stop among the active CPR-meaning events, in the order the event set
    /// returns them.
    /// </summary>
    private IEnumerable<ICaseEventEntity> GetActiveBoundaryEvents()
    {
      return _reportEventSet
        .SelectActiveEventsWithCPRMeaning()
        .Select(e => new { e, meaning = e.GetCPRMeaning() })
        .Where(a => (a.meaning == EventCPRMeaning.Start) || (a.meaning == EventCPRMeaning.Stop))
        .Select(a => a.e);
    }

    /// <summary>
    /// Pairs each Stop with the event just before it, so the sequence Start, Stop, Start gives one
    /// closed period and one open-ended period; a leading Stop gives a period with no Start.
    /// Periods are rebuilt on each enumeration, so each query sees the current events.
    /// </summary>
    private IEnumerable<CPRPeriodInfo> SelectCPRPeriods()
    {
      IEnumerable<ICaseEventEntity> boundaryEvents = GetActiveBoundaryEvents();

      ICaseEventEntity lastStartEvent = null;
      foreach (ICaseEventEntity e in boundaryEvents)
      {
        if (e.GetCPRMeaning() == EventCPRMeaning.Stop)
        {
          yield return new CPRPeriodInfo(lastStartEvent, e);
        }

        lastStartEvent = e;
      }

      if (lastStartEvent != null && lastStartEvent.GetCPRMeaning() == EventCPRMeaning.Start)
      {
        yield return new CPRPeriodInfo(lastStartEvent, null);
      }
    }

    private CPRPeriodInfo FindCPRPeriod(DateTime position)
    {
      // SingleOrDefault throws InvalidOperationException when more than one period contains the
      // position.
      return SelectCPRPeriods().SingleOrDefault(p => p != null && p.Contains(position));
    }

    private void FindSurroundingCPRPeriods(
      DateTime position, out CPRPeriodInfo leftPeriod, out CPRPeriodInfo containingPeriod, out CPRPeriodInfo rightPeriod)
    {
      leftPeriod = null;
      containingPeriod = null;
      rightPeriod = null;

      // Periods are visited in order: each one ending before the position becomes leftPeriod, a
      // containing one becomes containingPeriod, and the first one starting after the position
      // ends the loop as rightPeriod.
      foreach (var p in SelectCPRPeriods())
      {
        switch (p.GetPointPositionInfo(position))
        {
          case PointPosition.AfterPeriodEnd:
            leftPeriod = p;
            continue;

          case PointPosition.InsidePeriod:
            containingPeriod = p;
            continue;

          case PointPosition.BeforePeriodStart:
            rightPeriod = p;
            break;

          default:
            // Not reached for the three values GetPointPositionInfo returns.
            throw new ArgumentOutOfRangeException();
        }

        break;
      }
    }

    private void FindCPRPeriodsByStartCPREvent(ICaseEventEntity startEvent, out CPRPeriodInfo leftPeriod, out CPRPeriodInfo rightPeriod)
    {
      if (startEvent.GetCPRMeaning() != EventCPRMeaning.Start)
      {
        throw new InvalidOperationException();
      }

      // Walking backward to the period this Start opens, the next item is the period before it.
      // The event must open one of the periods, because neighbours[0] is read without a check.
      var neighbours = SelectCPRPeriods()
        .Reverse() // Start enumeration from the end to return its result faster.
        .SkipWhile(p => p.StartEvent != startEvent)
        .Take(2)
        .ToArray();

      rightPeriod = neighbours[0];
      leftPeriod = neighbours.Length > 1 ? neighbours[1] : null;
    }

    /// <summary>
    /// Returns the active boundary event directly after the given Start, whatever its meaning, or
    /// null when the Start is last or not among the active boundary events.
    /// </summary>
    private ICaseEventEntity FindFollowingStopCPRByStartCPREvent(ICaseEventEntity startEvent)
    {
      if (startEvent.GetCPRMeaning() != EventCPRMeaning.Start)
      {
        throw new InvalidOperationException();
      }

      using (var boundaryEvents = GetActiveBoundaryEvents().GetEnumerator())
      {
        while (boundaryEvents.MoveNext())
        {
          if (boundaryEvents.Current == startEvent)
          {
            return boundaryEvents.MoveNext() ? boundaryEvents.Current : null;
          }
        }
      }

      return null;
    }

    private void FindCPRPeriodsByStopCPREvent(ICaseEventEntity stopEvent, out CPRPeriodInfo leftPeriod, out CPRPeriodInfo rightPeriod)
    {
      if (stopEvent.GetCPRMeaning() != EventCPRMeaning.Stop)
      {
        throw new InvalidOperationException();
      }

      // Walking forward to the period this Stop closes, the next item is the period after it; the
      // Stop must close one of the periods.
      var neighbours = SelectCPRPeriods()
        .SkipWhile(p => p.StopEvent != stopEvent)
        .Take(2)
        .ToArray();

      leftPeriod = neighbours[0];
      rightPeriod = neighbours.Length > 1 ? neighbours[1] : null;
    }

    private enum PointPosition
    {
      BeforePeriodStart = 1,
      InsidePeriod = 2,
      AfterPeriodEnd = 3,
    }

    /// <summary>
    /// Period view over its two boundary events; either may be null, meaning the period is open on
    /// that side. Setting StartEvent or StopEvent changes only this object, not the events.
    /// </summary>
    private class CPRPeriodInfo
    {
      public CPRPeriodInfo(ICaseEventEntity startEvent, ICaseEventEntity stopEvent)
      {
        StartEvent = startEvent;
        StopEvent = stopEvent;
      }

      public DateTime? PeriodStart
      {
        get { return StartEvent != null ? (DateTime?)StartEvent.DeviceTime : null; }
      }

      public DateTime? PeriodStop
      {
        get { return StopEvent != null ? (DateTime?)StopEvent.DeviceTime : null; }
      }

      public ICaseEventEntity StartEvent { get; set; }

      public ICaseEventEntity StopEvent { get; set; }

      /// <summary>
      /// Boundaries are inclusive: a position equal to the start or stop counts as inside. A null
      /// boundary never excludes a position.
      /// </summary>
      public PointPosition GetPointPositionInfo(DateTime position)
      {
        DateTime? leftBoundary = PeriodStart;
        DateTime? rightBoundary = PeriodStop;

        if (leftBoundary != null && leftBoundary.Value > position)
        {
          return PointPosition.BeforePeriodStart;
        }

        if (rightBoundary != null && rightBoundary.Value < position)
        {
          return PointPosition.AfterPeriodEnd;
        }

        return PointPosition.InsidePeriod;
      }

      public bool Contains(DateTime position)
      {
        return GetPointPositionInfo(position) == PointPosition.InsidePeriod;
      }
    }

    /// <summary>
    /// Returns the Stop of the last period ending before the position when no period contains the
    /// position; otherwise null.
    /// </summary>
    public ICaseEventEntity GetStopCPREventByPositionInsideCPRPause(DateTime positionDeviceTime)
    {
      CPRPeriodInfo left, inside, right;
      FindSurroundingCPRPeriods(positionDeviceTime, out left, out inside, out right);
      // If a CPR period contains the position or there is no CPR period before it
      // then the position can't be inside a CPR pause.
      return inside != null || left == null ? null : left.StopEvent;
    }
  }
}
