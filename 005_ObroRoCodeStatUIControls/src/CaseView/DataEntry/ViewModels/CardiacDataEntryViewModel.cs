/*
 * A view model for the cardiac section of a case's data entry form, reading from and writing to
 * one ICardiacEntity. Each enum-backed field has a fixed list of localized choices and a selected
 * item that converts to and from the entity's enum value. Text fields pass straight through to the
 * entity. Collapse, intervention and onset-of-symptoms times are held as cached date and time
 * pairs: they are loaded from the parent case's event collection, written back through
 * DateTimeHelper.SetDateTime when changed, and refreshed whenever that collection raises Changed.
 * The indexer adds date and time checks for these six properties and passes every other column to
 * the base class.
 */
namespace ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.ViewModels
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using CodeStat.UI.Controls.CaseView.Resources;
  using ObroRo.Common.Presentation.Core;
  using CSS.ToolBox;
  using CodeStatDataModel.Entities.Abstract;
  using CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
  using CodeStatDataModel.Entities.Enumerations;
  using CodeStatDataModel.Events;
  using Interop.LifenetInterfaceDefs;

  /// <summary>
  /// The constructor needs the full entity because it reads the repository session, the custom
  /// fields, the parent case's events and every cardiac property used below.
  /// </summary>
  public sealed class CardiacDataEntryViewModel : BaseDataEntryViewModel
  {
    /// <summary>
    /// Every property reads and writes through this entity, and the event times come from its
    /// ParentCase.Events.
    /// </summary>
    private readonly ICardiacEntity _cardiacEntity;
    /// <summary>
    /// The getters below pick their entry with First on these lists, so each list must hold every
    /// value the entity can have, or First throws InvalidOperationException; list order is the
    /// order the choices are offered in.
    /// </summary>
    private readonly IList<EnumLocalizer<CardiacConfirmedArrest>> _confirmedArrestValues = new List<EnumLocalizer<CardiacConfirmedArrest>>
    {
      new EnumLocalizer<CardiacConfirmedArrest>(CardiacConfirmedArrest.Unspecified, CardiacConfirmedArrest.Unspecified.ToLocalizedString()),
      new EnumLocalizer<CardiacConfirmedArrest>(CardiacConfirmedArrest.Yes, CardiacConfirmedArrest.Yes.ToLocalizedString()),
      new EnumLocalizer<CardiacConfirmedArrest>(CardiacConfirmedArrest.No, CardiacConfirmedArrest.No.ToLocalizedString()),
    };
    private readonly IList<EnumLocalizer<CardiacResuscitationAttempted>> _resuscitationAttemptedValues = new List<EnumLocalizer<CardiacResuscitationAttempted>>
    {
      new EnumLocalizer<CardiacResuscitationAttempted>(CardiacResuscitationAttempted.Unspecified, CardiacResuscitationAttempted.Unspecified.ToLocalizedString()),
      new EnumLocalizer<CardiacResuscitationAttempted>(CardiacResuscitationAttempted.Yes, CardiacResuscitationAttempted.Yes.ToLocalizedString()),
      new EnumLocalizer<CardiacResuscitationAttempted>(CardiacResuscitationAttempted.No, CardiacResuscitationAttempted.No.ToLocalizedString()),
    };
    private readonly IList<EnumLocalizer<CardiacEtiologyFlag>> _etiologyValues = new List<EnumLocalizer<CardiacEtiologyFlag>>
    {
      new EnumLocalizer<CardiacEtiologyFlag>(CardiacEtiologyFlag.Unspecified, CardiacEtiologyFlag.Unspecified.ToLocalizedString()),
      new EnumLocalizer<CardiacEtiologyFlag>(CardiacEtiologyFlag.Cardiac, CardiacEtiologyFlag.Cardiac.ToLocalizedString()),
      new EnumLocalizer<CardiacEtiologyFlag>(CardiacEtiologyFlag.NonCardiac, CardiacEtiologyFlag.NonCardiac.ToLocalizedString()),
    };
    private readonly IList<EnumLocalizer<CardiacBystanderCPR>> _bystanderCPRValues = new List<EnumLocalizer<CardiacBystanderCPR>>
    {
      new EnumLocalizer<CardiacBystanderCPR>(CardiacBystanderCPR.Unspecified, CardiacBystanderCPR.Unspecified.ToLocalizedString()),
      new EnumLocalizer<CardiacBystanderCPR>(CardiacBystanderCPR.Yes, CardiacBystanderCPR.Yes.ToLocalizedString()),
      new EnumLocalizer<CardiacBystanderCPR>(CardiacBystanderCPR.No, CardiacBystanderCPR.No.ToLocalizedString()),
    };
    private readonly IList<EnumLocalizer<CardiacROSC>> _roscValues = new List<EnumLocalizer<CardiacROSC>>
    {
      new EnumLocalizer<CardiacROSC>(CardiacROSC.Unspecified, CardiacROSC.Unspecified.ToLocalizedString()),
      new EnumLocalizer<CardiacROSC>(CardiacROSC.Yes, CardiacROSC.Yes.ToLocalizedString()),
      new EnumLocalizer<CardiacROSC>(CardiacROSC.No, CardiacROSC.No.ToLocalizedString()),
    };
    /// <summary>
    /// Unlike the other lists, this one has four entries and uses NonCardiac and OtherCardiac
    /// instead of a plain No.
    /// </summary>
    private readonly IList<EnumLocalizer<CardiacConfirmedMI>> _confirmedMIValues = new List<EnumLocalizer<CardiacConfirmedMI>>
    {
      new EnumLocalizer<CardiacConfirmedMI>(CardiacConfirmedMI.Unspecified, CardiacConfirmedMI.Unspecified.ToLocalizedString()),
      new EnumLocalizer<CardiacConfirmedMI>(CardiacConfirmedMI.Yes, CardiacConfirmedMI.Yes.ToLocalizedString()),
      new EnumLocalizer<CardiacConfirmedMI>(CardiacConfirmedMI.NonCardiac, CardiacConfirmedMI.NonCardiac.ToLocalizedString()),
      new EnumLocalizer<CardiacConfirmedMI>(CardiacConfirmedMI.OtherCardiac, CardiacConfirmedMI.OtherCardiac.ToLocalizedString()),
    };
    private readonly IList<EnumLocalizer<CardiacPossibleMI>> _possibleMIValues = new List<EnumLocalizer<CardiacPossibleMI>>
    {
      new EnumLocalizer<CardiacPossibleMI>(CardiacPossibleMI.Unspecified, CardiacPossibleMI.Unspecified.ToLocalizedString()),
      new EnumLocalizer<CardiacPossibleMI>(CardiacPossibleMI.Yes, CardiacPossibleMI.Yes.ToLocalizedString()),
      new EnumLocalizer<CardiacPossibleMI>(CardiacPossibleMI.No, CardiacPossibleMI.No.ToLocalizedString()),
    };
    private readonly IList<EnumLocalizer<CardiacSTElevation>> _stElevationValues = new List<EnumLocalizer<CardiacSTElevation>>
    {
      new EnumLocalizer<CardiacSTElevation>(CardiacSTElevation.Unspecified, CardiacSTElevation.Unspecified.ToLocalizedString()),
      new EnumLocalizer<CardiacSTElevation>(CardiacSTElevation.Yes, CardiacSTElevation.Yes.ToLocalizedString()),
      new EnumLocalizer<CardiacSTElevation>(CardiacSTElevation.No, CardiacSTElevation.No.ToLocalizedString()),
    };

    /// <summary>
    /// Both fields in each pair start from the same event DateTime?, and every setter passes both
    /// to DateTimeHelper.SetDateTime, so a date or a time can be edited alone while the other half
    /// is kept.
    /// </summary>
    private DateTime? _collapseDate,
                      _collapseTime,
                      _interventionDate,
                      _interventionTime,
                      _onsetOfSymptomsDate,
                      _onsetOfSymptomsTime;

    // ReSharper disable SuggestBaseTypeForParameter
    public CardiacDataEntryViewModel(ICardiacEntity cardiacEntity)
      : base(cardiacEntity.RepositorySession.ConfigurationAccessor,
             new[]
             {
               DataEntryField.CardiacMiscStatsGroup,
               DataEntryField.CardiacCaseLevelGroup,
               DataEntryField.CardiacCaseDetailsGroup
             },
             cardiacEntity.GetCustomField(CustomCardiacField.Field1),
             cardiacEntity.GetCustomField(CustomCardiacField.Field2),
             cardiacEntity.GetCustomField(CustomCardiacField.Field3))
    {
      // The section title shown for this view model.
      DisplayName = LocalizableCaseViewStrings.DataEntryCardiacSection;
      _cardiacEntity = cardiacEntity;

      // The three custom cardiac fields get metadata built from the same configuration accessor
      // that is passed to the base constructor.
      var configAccessor = _cardiacEntity.RepositorySession.ConfigurationAccessor;
      CustomDataEntryFieldMetadata = new List<DataEntryFieldMetadata>
                                     {
                                       new CustomDataEntryFieldMetadata(configAccessor, DataEntryField.CustomCardiacField1),
                                       new CustomDataEntryFieldMetadata(configAccessor, DataEntryField.CustomCardiacField2),
                                       new CustomDataEntryFieldMetadata(configAccessor, DataEntryField.CustomCardiacField3),
                                     };

      // The caches are filled before the subscription, so the first binding reads real event
      // values instead of nulls.
      UpdateEventTimes();
      // The handler is wrapped with AsWeakHandler(this) before it is attached to the parent case's
      // event collection.
      _cardiacEntity.ParentCase.Events.Changed += new EventHandler<ChangedEventArgs>(Events_OnChanged).AsWeakHandler(this);
    }

    /// <summary>
    /// This runs on any change to the case's events, not only ones made here, and overwrites all
    /// six cached values.
    /// </summary>
    private void Events_OnChanged(object sender, ChangedEventArgs e)
    {
      // All six names are raised after the refresh because the handler does not know which event
      // changed.
      UpdateEventTimes();
      NotifyPropertyChanged("CollapseDate");
      NotifyPropertyChanged("CollapseTime");
      NotifyPropertyChanged("InterventionDate");
      NotifyPropertyChanged("InterventionTime");
      NotifyPropertyChanged("OnsetOfSymptomsDate");
      NotifyPropertyChanged("OnsetOfSymptomsTime");
    }

    private void UpdateEventTimes()
    {
      // Both members of each pair get the same value by chained assignment; the getters return
      // these caches and do not query the events again.
      _collapseDate = _collapseTime = _cardiacEntity.ParentCase.Events.GetEventDateTime(EventType.Collapse);
      _interventionDate = _interventionTime = _cardiacEntity.ParentCase.Events.GetEventDateTime(EventType.CardiacIntervention);
      _onsetOfSymptomsDate = _onsetOfSymptomsTime = _cardiacEntity.ParentCase.Events.GetEventDateTime(EventType.Onset);
    }

    /// <summary>
    /// The returned object is the list itself, so the item the ConfirmedArrest getter returns is
    /// the very instance in this list, which lets a bound selector match it by reference.
    /// </summary>
    public IEnumerable<EnumLocalizer<CardiacConfirmedArrest>> ConfirmedArrestValues
    {
      get { return _confirmedArrestValues; }
    }

    public EnumLocalizer<CardiacConfirmedArrest> ConfirmedArrest
    {
      get
      {
        // Finds the choice whose Value equals the entity's current enum, so a change made directly
        // on the entity shows up the next time this is read.
        return _confirmedArrestValues.First(v => v.Value == _cardiacEntity.ConfirmedArrest);
      }
      set
      {
        // The setter compares enum values instead of localizer objects, so picking an equal choice
        // neither writes to the entity nor raises a notification.
        if (_cardiacEntity.ConfirmedArrest == value.Value)
        {
          return;
        }
        _cardiacEntity.ConfirmedArrest = value.Value;
        NotifyPropertyChanged("ConfirmedArrest");
      }
    }

    public IEnumerable<EnumLocalizer<CardiacResuscitationAttempted>> ResuscitationAttemptedValues
    {
      get { return _resuscitationAttemptedValues; }
    }

    public EnumLocalizer<CardiacResuscitationAttempted> ResuscitationAttempted
    {
      get
      {
        // Same lookup as ConfirmedArrest; an entity value that is missing from the list makes
        // First throw.
        return _resuscitationAttemptedValues.First(v => v.Value == _cardiacEntity.ResuscitationAttempted);
      }
      set
      {
        if (_cardiacEntity.ResuscitationAttempted == value.Value)
        {
          return;
        }
        _cardiacEntity.ResuscitationAttempted = value.Value;
        NotifyPropertyChanged("ResuscitationAttempted");
      }
    }

    public IEnumerable<EnumLocalizer<CardiacEtiologyFlag>> EtiologyValues
    {
      get { return _etiologyValues; }
    }

    public EnumLocalizer<CardiacEtiologyFlag> Etiology
    {
      get
      {
        // The entity property is EtiologyFlag, but the view model exposes it and raises its
        // notification under the name Etiology.
        return _etiologyValues.First(v => v.Value == _cardiacEntity.EtiologyFlag);
      }
      set
      {
        if (_cardiacEntity.EtiologyFlag == value.Value)
        {
          return;
        }
        _cardiacEntity.EtiologyFlag = value.Value;
        NotifyPropertyChanged("Etiology");
      }
    }

    public string ArrestWitnessedBy
    {
      get
      {
        return _cardiacEntity.ArrestWitnessedBy;
      }
      set
      {
        // String == compares by value, so null and an empty string count as different; replacing
        // null with "" writes to the entity and raises a notification.
        if (value == _cardiacEntity.ArrestWitnessedBy)
        {
          return;
        }
        _cardiacEntity.ArrestWitnessedBy = value;
        NotifyPropertyChanged("ArrestWitnessedBy");
      }
    }

    public string InitialRhythm
    {
      get
      {
        return _cardiacEntity.InitialRhythm;
      }
      set
      {
        // Same rule as ArrestWitnessedBy: the entity is written and a notification raised only
        // when the text differs.
        if (value == _cardiacEntity.InitialRhythm)
        {
          return;
        }
        _cardiacEntity.InitialRhythm = value;
        NotifyPropertyChanged("InitialRhythm");
      }
    }

    /// <summary>
    /// The bound name is Intervention, but the value lives in the entity's TypeOfIntervention, and
    /// the notification uses the bound name.
    /// </summary>
    public string Intervention
    {
      get
      {
        return _cardiacEntity.TypeOfIntervention;
      }
      set
      {
        if (value == _cardiacEntity.TypeOfIntervention)
        {
          return;
        }
        _cardiacEntity.TypeOfIntervention = value;
        NotifyPropertyChanged("Intervention");
      }
    }

    public IEnumerable<EnumLocalizer<CardiacBystanderCPR>> BystanderCPRValues
    {
      get { return _bystanderCPRValues; }
    }

    public EnumLocalizer<CardiacBystanderCPR> BystanderCPR
    {
      get
      {
        // Same lookup and early return as the other enum properties, against the bystander CPR
        // list.
        return _bystanderCPRValues.First(v => v.Value == _cardiacEntity.BystanderCPR);
      }
      set
      {
        if (_cardiacEntity.BystanderCPR == value.Value)
        {
          return;
        }
        _cardiacEntity.BystanderCPR = value.Value;
        NotifyPropertyChanged("BystanderCPR");
      }
    }

    public IEnumerable<EnumLocalizer<CardiacROSC>> ROSCValues
    {
      get { return _roscValues; }
    }

    public EnumLocalizer<CardiacROSC> ROSC
    {
      get
      {
        // Same lookup against the ROSC list.
        return _roscValues.First(v => v.Value == _cardiacEntity.ROSC);
      }
      set
      {
        if (_cardiacEntity.ROSC == value.Value)
        {
          return;
        }
        _cardiacEntity.ROSC = value.Value;
        NotifyPropertyChanged("ROSC");
      }
    }

    public IEnumerable<EnumLocalizer<CardiacConfirmedMI>> ConfirmedMIValues
    {
      get { return _confirmedMIValues; }
    }

    public EnumLocalizer<CardiacConfirmedMI> ConfirmedMI
    {
      get
      {
        // Lookup against the four-entry list, so OtherCardiac and NonCardiac must both stay in it.
        return _confirmedMIValues.First(v => v.Value == _cardiacEntity.ConfirmedMI);
      }
      set
      {
        if (_cardiacEntity.ConfirmedMI == value.Value)
        {
          return;
        }
        _cardiacEntity.ConfirmedMI = value.Value;
        NotifyPropertyChanged("ConfirmedMI");
      }
    }

    public IEnumerable<EnumLocalizer<CardiacPossibleMI>> PossibleMIValues
    {
      get { return _possibleMIValues; }
    }

    public EnumLocalizer<CardiacPossibleMI> PossibleMI
    {
      get
      {
        // Same lookup against the possible-MI list.
        return _possibleMIValues.First(v => v.Value == _cardiacEntity.PossibleMI);
      }
      set
      {
        if (_cardiacEntity.PossibleMI == value.Value)
        {
          return;
        }
        _cardiacEntity.PossibleMI = value.Value;
        NotifyPropertyChanged("PossibleMI");
      }
    }

    public IEnumerable<EnumLocalizer<CardiacSTElevation>> STElevationValues
    {
      get { return _stElevationValues; }
    }

    public EnumLocalizer<CardiacSTElevation> STElevation
    {
      get
      {
        // Same lookup against the ST elevation list; it is the last of the enum-backed fields.
        return _stElevationValues.First(v => v.Value == _cardiacEntity.STElevation);
      }
      set
      {
        if (_cardiacEntity.STElevation == value.Value)
        {
          return;
        }
        _cardiacEntity.STElevation = value.Value;
        NotifyPropertyChanged("STElevation");
      }
    }

    /// <summary>
    /// Unlike the enum and text properties, this returns the cached value rather than reading the
    /// entity or the events each time.
    /// </summary>
    public DateTime? CollapseDate
    {
      get { return _collapseDate; }
      set
      {
        // The event is written only when ChangeNullableProperty returns true, and both halves of
        // the pair are passed so the stored time is not dropped.
        if (ChangeNullableProperty("CollapseDate", ref _collapseDate, value))
        {
          DateTimeHelper.SetDateTime(_collapseDate, _collapseTime, _cardiacEntity.ParentCase.Events, EventType.Collapse);
        }
      }
    }

    public DateTime? CollapseTime
    {
      get { return _collapseTime; }
      set
      {
        // Mirrors CollapseDate: a time change sends the cached date together with the new time to
        // the Collapse event.
        if (ChangeNullableProperty("CollapseTime", ref _collapseTime, value))
        {
          DateTimeHelper.SetDateTime(_collapseDate, _collapseTime, _cardiacEntity.ParentCase.Events, EventType.Collapse);
        }
      }
    }

    public DateTime? InterventionDate
    {
      get { return _interventionDate; }
      set
      {
        if (ChangeNullableProperty("InterventionDate", ref _interventionDate, value))
        {
          // The intervention pair writes to the CardiacIntervention event type, not to a field on
          // the cardiac entity.
          DateTimeHelper.SetDateTime(_interventionDate, _interventionTime, _cardiacEntity.ParentCase.Events, EventType.CardiacIntervention);
        }
      }
    }

    public DateTime? InterventionTime
    {
      get { return _interventionTime; }
      set
      {
        if (ChangeNullableProperty("InterventionTime", ref _interventionTime, value))
        {
          // Same as InterventionDate, with the new time and the cached date.
          DateTimeHelper.SetDateTime(_interventionDate, _interventionTime, _cardiacEntity.ParentCase.Events, EventType.CardiacIntervention);
        }
      }
    }

    public DateTime? OnsetOfSymptomsDate
    {
      get { return _onsetOfSymptomsDate; }
      set
      {
        if (ChangeNullableProperty("OnsetOfSymptomsDate", ref _onsetOfSymptomsDate, value))
        {
          // The onset pair writes to the Onset event type.
          DateTimeHelper.SetDateTime(_onsetOfSymptomsDate, _onsetOfSymptomsTime, _cardiacEntity.ParentCase.Events, EventType.Onset);
        }
      }
    }

    public DateTime? OnsetOfSymptomsTime
    {
      get { return _onsetOfSymptomsTime; }
      set
      {
        if (ChangeNullableProperty("OnsetOfSymptomsTime", ref _onsetOfSymptomsTime, value))
        {
          // Same as OnsetOfSymptomsDate, with the new time and the cached date.
          DateTimeHelper.SetDateTime(_onsetOfSymptomsDate, _onsetOfSymptomsTime, _cardiacEntity.ParentCase.Events, EventType.Onset);
        }
      }
    }

    // ReSharper restore SuggestBaseTypeForParameter

    public override string this[string columnName]
    {
      get
      {
        // Each date is checked together with its time, and each time with its date, with the
        // partner's property name passed as well; for example, "InterventionTime" calls
        // VerifyTime(InterventionTime, InterventionDate, "InterventionTime", "InterventionDate"),
        // and any name not in this chain goes to base[columnName].
        return columnName == "CollapseDate" ? VerifyDate(CollapseDate, CollapseTime, columnName, "CollapseTime") :
               columnName == "CollapseTime" ? VerifyTime(CollapseTime, CollapseDate, columnName, "CollapseDate") :
               columnName == "InterventionDate" ? VerifyDate(InterventionDate, InterventionTime, columnName, "InterventionTime") :
               columnName == "InterventionTime" ? VerifyTime(InterventionTime, InterventionDate, columnName, "InterventionDate") :
               columnName == "OnsetOfSymptomsDate" ? VerifyDate(OnsetOfSymptomsDate, OnsetOfSymptomsTime, columnName, "OnsetOfSymptomsTime") :
               columnName == "OnsetOfSymptomsTime" ? VerifyTime(OnsetOfSymptomsTime, OnsetOfSymptomsDate, columnName, "OnsetOfSymptomsDate") :
               base[columnName];
      }
    }
  }
}
