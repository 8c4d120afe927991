using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.ToolBox;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;

namespace ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.ViewModels
{
    /// <summary>
    /// Base class for handling outcome data entry of CPR.  Performance category
    /// and other required information. 
    /// </summary>
    public abstract class OutcomeDataEntryViewModel : BaseDataEntryViewModel
    {
        /// <summary>
        /// Only used to reach the parent case's event list, where the death date and time are
        /// stored.
        /// </summary>
        private readonly IIncidentEntity _incidentEntity;

        /// <summary>
        /// Gets the outcome entity.
        /// </summary>
        /// <value>The outcome entity.</value>
        protected IOutcomeEntity OutcomeEntity { get; private set; }

        /// <summary>
        /// Order here is the order offered for selection. Every value the entity can hold must
        /// appear, since the DischargedAlive getter uses First and throws on a value not listed.
        /// </summary>
        private readonly IList<EnumLocalizer<OutcomeSurvivedToDischarge>> _dischargedAliveValues =
            new List<EnumLocalizer<OutcomeSurvivedToDischarge>>
            {
                new EnumLocalizer<OutcomeSurvivedToDischarge>(
                    OutcomeSurvivedToDischarge.Unspecified,
                    OutcomeSurvivedToDischarge.Unspecified.ToLocalizedString()),
                new EnumLocalizer<OutcomeSurvivedToDischarge>(
                    OutcomeSurvivedToDischarge.Yes,
                    OutcomeSurvivedToDischarge.Yes.ToLocalizedString()),
                new EnumLocalizer<OutcomeSurvivedToDischarge>(
                    OutcomeSurvivedToDischarge.No,
                    OutcomeSurvivedToDischarge.No.ToLocalizedString()),
                new EnumLocalizer<OutcomeSurvivedToDischarge>(
                    OutcomeSurvivedToDischarge.Unknown,
                    OutcomeSurvivedToDischarge.Unknown.ToLocalizedString()),
            };

        /// <summary>
        /// Same rule as above: AliveAt1Year throws if the entity holds a value missing from this
        /// list.
        /// </summary>
        private readonly IList<EnumLocalizer<OutcomeSurvivedToOneYear>> _aliveAt1YearValues =
            new List<EnumLocalizer<OutcomeSurvivedToOneYear>>
            {
                new EnumLocalizer<OutcomeSurvivedToOneYear>(
                    OutcomeSurvivedToOneYear.Unspecified,
                    OutcomeSurvivedToOneYear.Unspecified.ToLocalizedString()),
                new EnumLocalizer<OutcomeSurvivedToOneYear>(
                    OutcomeSurvivedToOneYear.Yes,
                    OutcomeSurvivedToOneYear.Yes.ToLocalizedString()),
                new EnumLocalizer<OutcomeSurvivedToOneYear>(
                    OutcomeSurvivedToOneYear.No,
                    OutcomeSurvivedToOneYear.No.ToLocalizedString()),
                new EnumLocalizer<OutcomeSurvivedToOneYear>(
                    OutcomeSurvivedToOneYear.Unknown,
                    OutcomeSurvivedToOneYear.Unknown.ToLocalizedString())
           };

        /// <summary>
        /// Shared by CPC and OPC at discharge; both getters throw if the stored category is missing
        /// here.
        /// </summary>
        private readonly IList<EnumLocalizer<OutcomePerformanceCategory>> _performanceCategoryValues =
            new List<EnumLocalizer<OutcomePerformanceCategory>>
           {
               new EnumLocalizer<OutcomePerformanceCategory>(
                    OutcomePerformanceCategory.Unspecified,
                    OutcomePerformanceCategory.Unspecified.ToLocalizedString()),
               new EnumLocalizer<OutcomePerformanceCategory>(
                    OutcomePerformanceCategory.Category1,
                    OutcomePerformanceCategory.Category1.ToLocalizedString()),
               new EnumLocalizer<OutcomePerformanceCategory>(
                    OutcomePerformanceCategory.Category2,
                    OutcomePerformanceCategory.Category2.ToLocalizedString()),
               new EnumLocalizer<OutcomePerformanceCategory>(
                    OutcomePerformanceCategory.Category3,
                    OutcomePerformanceCategory.Category3.ToLocalizedString()),
               new EnumLocalizer<OutcomePerformanceCategory>(
                    OutcomePerformanceCategory.Category4,
                    OutcomePerformanceCategory.Category4.ToLocalizedString()),
               new EnumLocalizer<OutcomePerformanceCategory>(
                    OutcomePerformanceCategory.Category5,OutcomePerformanceCategory.Category5.ToLocalizedString()),
            };

        /// <summary>
        /// Initializes a new instance of the <see cref="OutcomeDataEntryViewModel"/> class.
        /// </summary>
        /// <param name="outcomeEntity">The outcome entity.</param>
        /// <param name="incidentEntity">The incident entity.</param>
        protected OutcomeDataEntryViewModel(
            IOutcomeEntity outcomeEntity,
            IIncidentEntity incidentEntity)
           : base(
                 outcomeEntity.RepositorySession.ConfigurationAccessor,
                 new DataEntryField[0],
                 outcomeEntity.GetCustomField(CustomOutcomeField.Field1),
                 outcomeEntity.GetCustomField(CustomOutcomeField.Field2),
                 outcomeEntity.GetCustomField(CustomOutcomeField.Field3))
        {
            OutcomeEntity = outcomeEntity;
            _incidentEntity = incidentEntity;

            // Same accessor the base received. The three metadata entries line up with the three
            // custom values passed to the base, Custom1 to Custom3.
            var configurationAccessor = OutcomeEntity.RepositorySession.ConfigurationAccessor;
            CustomDataEntryFieldMetadata = new List<DataEntryFieldMetadata>
                                        {
                                            new CustomDataEntryFieldMetadata(configurationAccessor, DataEntryField.CustomOutcomeField1),
                                            new CustomDataEntryFieldMetadata(configurationAccessor, DataEntryField.CustomOutcomeField2),
                                            new CustomDataEntryFieldMetadata(configurationAccessor, DataEntryField.CustomOutcomeField3)
                                        };

            // Load the death date and time before subscribing, so the fields hold the stored value
            // even if the event list never changes.
            UpdateEventTimes();
            // Any change to the case events reloads both death fields, so edits made elsewhere
            // show up here.
            _incidentEntity.ParentCase.Events.Changed +=
                new EventHandler<ChangedEventArgs>(Events_OnChanged).AsWeakHandler(this);
        }

        private void Events_OnChanged(object sender, ChangedEventArgs e)
        {
            UpdateEventTimes();
        }

        private void UpdateEventTimes()
        {
            // Date and time both come from the one DeathTime event value, or null when there is no
            // such event. The fields are set directly, not through the setters, so reloading never
            // writes back to the events.
            _deathDate = _deathTime = _incidentEntity.ParentCase.Events.GetEventDateTime(EventType.DeathTime);
            NotifyPropertyChanged("DeathDate");
            NotifyPropertyChanged("DeathTime");
        }

        /// <summary>
        /// Gets a value indicating whether this instance is efforts ceased enabled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is efforts ceased enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsEffortsCeasedEnabled
        {
            get
            {
                // Efforts-ceased entry applies only when the patient did not survive to admission.
                return OutcomeEntity.SurvivedToAdmission == OutcomeSurvivedToAdmission.No;
            }
        }


        #region  Discharged Alive
        /// <summary>
        /// Gets the discharged alive values.
        /// </summary>
        /// <value>The discharged alive values.</value>
        public IEnumerable<EnumLocalizer<OutcomeSurvivedToDischarge>> DischargedAliveValues
        {
            get
            {
                return _dischargedAliveValues;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the subject was alive at discharge.
        /// </summary>
        /// <value><c>true</c> if [discharged alive]; otherwise, <c>false</c>.</value>
        public EnumLocalizer<OutcomeSurvivedToDischarge> DischargedAlive
        {
            get
            {
                return _dischargedAliveValues
                    .First(v => v.Value == OutcomeEntity.SurvivedToDischarge);
            }
            set
            {
                // Nothing happens when the value is unchanged, which also stops the resets below
                // from running again. Only Value is compared, so a fresh localizer instance with
                // the same value counts as equal.
                if (OutcomeEntity.SurvivedToDischarge == value.Value)
                {
                    return;
                }

                OutcomeEntity.SurvivedToDischarge = value.Value;
                // One-year survival only applies after discharge, while CPC and OPC also stay for
                // StillHospitalized. For example, choosing StillHospitalized clears AliveAt1Year
                // to NotApplicable but keeps both performance categories; choosing Unknown clears
                // all three.
                if (value.Value != OutcomeSurvivedToDischarge.Yes)
                {
                    ResetAliveAt1Year();
                }
                if (value.Value != OutcomeSurvivedToDischarge.Yes
                    && value.Value != OutcomeSurvivedToDischarge.No)
                {
                    ResetCPCOPC();
                }
                NotifyPropertyChanged("DischargedAlive");
                // The enable flags are computed from SurvivedToDischarge, so they are raised after
                // every real change.
                NotifyPropertyChanged("IsAliveAt1YearEnabled");
                NotifyPropertyChanged("IsCPCOPCEnabled");

                // IsDeathDateTimeEnabled is abstract; it is raised here because a derived rule may
                // read the discharge answer.
                NotifyPropertyChanged("IsDeathDateTimeEnabled");

            }
        }

        /// <summary>
        /// Resets the discharged alive.
        /// </summary>
        protected void ResetDischargedAlive()
        {
            // Goes through the setter, so the dependent one-year and CPC/OPC resets also run. This
            // does nothing if the value is already NotApplicable.
            DischargedAlive = new EnumLocalizer<OutcomeSurvivedToDischarge>(
                    OutcomeSurvivedToDischarge.Unspecified,
                    OutcomeSurvivedToDischarge.Unspecified.ToLocalizedString());
        }
        #endregion

        /// <summary>
        /// Gets the alive at 1 year values.
        /// </summary>
        /// <value>The alive at 1 year values.</value>
        public IEnumerable<EnumLocalizer<OutcomeSurvivedToOneYear>> AliveAt1YearValues
        {
            get
            {
                return _aliveAt1YearValues;
            }
        }

        /// <summary>
        /// Gets or sets the alive at 1 year.
        /// </summary>
        /// <value>Alive at 1 year.</value>
        public EnumLocalizer<OutcomeSurvivedToOneYear> AliveAt1Year
        {
            get
            {
                return _aliveAt1YearValues
                    .First(v => v.Value == OutcomeEntity.SurvivedToOneYear);
            }
            set
            {
                if (OutcomeEntity.SurvivedToOneYear == value.Value)
                {
                    return;
                }

                OutcomeEntity.SurvivedToOneYear = value.Value;
                NotifyPropertyChanged("AliveAt1Year");
                // Derived rules for the death fields may depend on one-year survival, so their
                // enabled state is raised again.
                NotifyPropertyChanged("IsDeathDateTimeEnabled");
            }
        }

        /// <summary>
        /// Resets the alive at 1 year.
        /// </summary>
        protected void ResetAliveAt1Year()
        {
            // Goes through the setter so the change is announced. Nothing happens when the value
            // is already NotApplicable.
            AliveAt1Year = new EnumLocalizer<OutcomeSurvivedToOneYear>(
                    OutcomeSurvivedToOneYear.Unspecified,
                    OutcomeSurvivedToOneYear.Unspecified.ToLocalizedString());
        }

        /// <summary>
        /// Gets a value indicating whether this instance is alive at 1 year enabled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is alive at 1 year enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsAliveAt1YearEnabled
        {
            get
            {
                return OutcomeEntity.SurvivedToDischarge == OutcomeSurvivedToDischarge.Yes;
            }
        }

        #region CPC and OPC

        /// <summary>
        /// Gets the performance category values.
        /// </summary>
        /// <value>The performance category values.</value>
        public IEnumerable<EnumLocalizer<OutcomePerformanceCategory>> PerformanceCategoryValues
        {
            get
            {
                return _performanceCategoryValues;
            }
        }

        /// <summary>
        /// Gets or sets the CPC at discharge.
        /// </summary>
        /// <value>The CPC at discharge.</value>
        public EnumLocalizer<OutcomePerformanceCategory> CPCAtDischarge
        {
            get
            {
                return _performanceCategoryValues.First(v => v.Value == OutcomeEntity.CPCAtDischarge);
            }
            set
            {
                if (OutcomeEntity.CPCAtDischarge == value.Value)
                {
                    return;
                }

                OutcomeEntity.CPCAtDischarge = value.Value;
                NotifyPropertyChanged("CPCAtDischarge");
            }
        }

        /// <summary>
        /// Gets or sets the OPC at discharge.
        /// </summary>
        /// <value>The OPC at discharge.</value>
        public EnumLocalizer<OutcomePerformanceCategory> OPCAtDischarge
        {
            get
            {
                return _performanceCategoryValues.First(v => v.Value == OutcomeEntity.OPCAtDischarge);
            }
            set
            {
                if (OutcomeEntity.OPCAtDischarge == value.Value)
                {
                    return;
                }

                OutcomeEntity.OPCAtDischarge = value.Value;
                NotifyPropertyChanged("OPCAtDischarge");
            }
        }

        /// <summary>
        /// Resets the CPC And OPC.
        /// </summary>
        protected void ResetCPCOPC()
        {
            // Both categories go back to NotApplicable through their setters, and each raises its
            // own change.
            CPCAtDischarge = new EnumLocalizer<OutcomePerformanceCategory>(
                OutcomePerformanceCategory.Unspecified,
                OutcomePerformanceCategory.Unspecified.ToLocalizedString());

            OPCAtDischarge = new EnumLocalizer<OutcomePerformanceCategory>(
                OutcomePerformanceCategory.Unspecified,
                OutcomePerformanceCategory.Unspecified.ToLocalizedString());
        }

        /// <summary>
        /// Gets a value indicating whether this instance is CPC OPC enabled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is CPC OPC enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsCPCOPCEnabled
        {
            get
            {
                // Performance categories apply to any patient who was discharged or is still in
                // hospital.
                return OutcomeEntity.SurvivedToDischarge == OutcomeSurvivedToDischarge.No ||
                    OutcomeEntity.SurvivedToDischarge == OutcomeSurvivedToDischarge.Yes;
            }
        }
        #endregion

        private DateTime? _deathDate;
        /// <summary>
        /// Gets or sets the death date.
        /// </summary>
        /// <value>The death date.</value>
        [DependsOnProperty("IsDeathDateTimeEnabled")]
        public DateTime? DeathDate
        {
            get
            {
                // Reading while disabled clears the value through the setter, which also writes to
                // the case events. A plain read can therefore change the model.
                if (!IsDeathDateTimeEnabled)
                {
                    DeathDate = null;
                }
                return _deathDate;
            }
            set
            {
                // Events are written only when the value actually changed. Both halves are passed
                // because one event holds date and time together.
                if (ChangeNullableProperty("DeathDate", ref _deathDate, value))
                {
                    // update the model.
                    DateTimeHelper.SetDateTime(DeathDate, DeathTime, _incidentEntity.ParentCase.Events, EventType.DeathTime);
                }
            }
        }

        private DateTime? _deathTime;
        /// <summary>
        /// Gets or sets the death time.
        /// </summary>
        /// <value>The death time.</value>
        [DependsOnProperty("IsDeathDateTimeEnabled")]
        public DateTime? DeathTime
        {
            get
            {
                if (!IsDeathDateTimeEnabled)
                {
                    DeathTime = null;
                }
                return _deathTime;
            }
            set
            {
                // Same pairing as DeathDate: editing the time rewrites the event using the current
                // date as well.
                if (ChangeNullableProperty("DeathTime", ref _deathTime, value))
                {
                    // update the model.
                    DateTimeHelper.SetDateTime(DeathDate, DeathTime, _incidentEntity.ParentCase.Events, EventType.DeathTime);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is discharged alive enabled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is discharged alive enabled; otherwise, <c>false</c>.
        /// </value>
        public abstract bool IsDischargedAliveEnabled { get;}

        /// <summary>
        /// Gets a value indicating whether this instance is death date time enabled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is death date time enabled; otherwise, <c>false</c>.
        /// </value>
        public abstract bool IsDeathDateTimeEnabled { get; }

        #region IDataErrorInfo implementation

        /// <summary>
        /// Gets the validation error for the specified column name.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                // lets perform some validation
                if (columnName == "DeathDate")
                {
                    // Date and time are validated together, each with the other as its companion.
                    return VerifyDate(DeathDate, DeathTime, columnName, "DeathTime");
                }
                else if (columnName == "DeathTime")
                {
                    return VerifyTime(DeathTime, DeathDate, columnName, "DeathDate");
                }

                // All other columns, including the custom fields, use the base rules.
                return base[columnName];
            }
        }
        #endregion
    }
}
