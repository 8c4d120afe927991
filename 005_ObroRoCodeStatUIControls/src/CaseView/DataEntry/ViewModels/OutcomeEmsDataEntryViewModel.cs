// OutcomeEmsDataEntryViewModel.cs

using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.ViewModels
{
	/// <summary>
	/// Represent data entry valid state view model for Outcome section.
	/// </summary>
	internal sealed class OutcomeEmsDataEntryViewModel
		: OutcomeDataEntryViewModel
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the OutcomeEmsDataEntryViewModel class.
		/// </summary>
		/// <param name="outcomeEntity">Outcome entity.</param>
		/// <param name="incidentEntity">Incident entity.</param>
		public OutcomeEmsDataEntryViewModel(IOutcomeEntity outcomeEntity, IIncidentEntity incidentEntity)
			: base(outcomeEntity, incidentEntity)
		{
			// The replacer is computed here so it matches the loaded entity before any Admitted
			// change happens.
			DisplayName = LocalizableCaseViewStrings.DataEntryOutcomeSection;

			// Get current value for Efforts Ceased replacer
			UpdateEffortsCeasedReplacer();
		}

		#endregion


		#region Fields

		/// <summary>
		/// Efforts Ceased replacer.
		/// </summary>
		private string _effortsCeasedReplacer;

		/// <summary>
		/// Possible values for Efforts Ceased.
		/// </summary>
		private readonly IList<EnumLocalizer<OutcomeSurvivedToED>> _effortsCeasedValues = new List<EnumLocalizer<OutcomeSurvivedToED>>
		{
			new EnumLocalizer<OutcomeSurvivedToED>(OutcomeSurvivedToED.No, OutcomeSurvivedToED.No.ToLocalizedString(OutcomeSurvivedToAdmission.No)),
			new EnumLocalizer<OutcomeSurvivedToED>(OutcomeSurvivedToED.Yes, OutcomeSurvivedToED.Yes.ToLocalizedString(OutcomeSurvivedToAdmission.No)),
			new EnumLocalizer<OutcomeSurvivedToED>(OutcomeSurvivedToED.NotTransported, OutcomeSurvivedToED.NotTransported.ToLocalizedString(OutcomeSurvivedToAdmission.No)),
			new EnumLocalizer<OutcomeSurvivedToED>(OutcomeSurvivedToED.Unspecified, OutcomeSurvivedToED.Unspecified.ToLocalizedString(OutcomeSurvivedToAdmission.No)),
		};

		/// <summary>
		/// Possible values for Patient Transported / Transferred to this Medical Facility.
		/// </summary>
		private readonly IList<EnumLocalizer<OutcomeSurvivedToAdmission>> _admittedValues = new List<EnumLocalizer<OutcomeSurvivedToAdmission>>
		{
			new EnumLocalizer<OutcomeSurvivedToAdmission>(OutcomeSurvivedToAdmission.Unspecified, OutcomeSurvivedToAdmission.Unspecified.ToLocalizedString()),
			new EnumLocalizer<OutcomeSurvivedToAdmission>(OutcomeSurvivedToAdmission.Yes, OutcomeSurvivedToAdmission.Yes.ToLocalizedString()),
			new EnumLocalizer<OutcomeSurvivedToAdmission>(OutcomeSurvivedToAdmission.No, OutcomeSurvivedToAdmission.No.ToLocalizedString()),
			new EnumLocalizer<OutcomeSurvivedToAdmission>(OutcomeSurvivedToAdmission.Unknown, OutcomeSurvivedToAdmission.Unknown.ToLocalizedString()),
		};

		#endregion


		#region Properties

		/// <summary>
		/// Gets the list of possible Efforts Ceased values. All elements are localized.
		/// </summary>
		public IEnumerable<EnumLocalizer<OutcomeSurvivedToED>> EffortsCeasedValues
		{
			get { return _effortsCeasedValues; }
		}

		/// <summary>
		/// Gets or sets Efforts Ceased state.
		/// </summary>
		public EnumLocalizer<OutcomeSurvivedToED> EffortsCeased
		{
			// An entity value that is missing from the list is shown as NO. The entity itself is
			// not changed. First throws if NO is ever removed from the list.
			get
			{
				// Return the type from the values, or the first type as a fall back
				var enumValue = _effortsCeasedValues.FirstOrDefault(v => v.Value == OutcomeEntity.SurvivedToED);
				if (enumValue == null)
					enumValue = _effortsCeasedValues.First(v => v.Value == OutcomeSurvivedToED.No);

				return enumValue;
			}
			// A null value throws. An unchanged value returns early, so no change notification is
			// raised.
			set
			{
				// (Values are localized, we must compare using the Entity values)
				if (OutcomeEntity.SurvivedToED == value.Value)
					return;

				// The replacer is refreshed here as well as in the constructor and the Admitted
				// setter.
				OutcomeEntity.SurvivedToED = value.Value;
				UpdateEffortsCeasedReplacer();
				NotifyPropertyChanged("EffortsCeased");
			}
		}

		/// <summary>
		/// Gets Efforts Ceased replacer (to replace value by label).
		/// </summary>
		public string EffortsCeasedReplacer
		{
			get { return _effortsCeasedReplacer; }
			private set { ChangeRefProperty("EffortsCeasedReplacer", ref _effortsCeasedReplacer, value); }
		}

		/// <summary>
		/// Update Efforts Ceased replacer.
		/// </summary>
		private void UpdateEffortsCeasedReplacer()
		{
			// The label depends on both SurvivedToED and SurvivedToAdmission. It must be
			// recomputed after either of them is written.
			EffortsCeasedReplacer = OutcomeEntity.SurvivedToED.ToLocalizedString(OutcomeEntity.SurvivedToAdmission);
		}

		/// <summary>
		/// Set localized Efforts Ceased value.
		/// </summary>
		/// <param name="value">Non-localized Efforts Ceased value.</param>
		private void SetEffortsCeased(OutcomeSurvivedToED value)
		{
			// This goes through the EffortsCeased setter, so the notification fires only on a real
			// change. First throws InvalidOperationException if the value is not in the list.
			EffortsCeased = EffortsCeasedValues.First(v => v.Value == value);
		}

		/// <summary>
		/// Gets list of available values for Admitted.
		/// </summary>
		public IEnumerable<EnumLocalizer<OutcomeSurvivedToAdmission>> AdmittedValues
		{
			get { return _admittedValues; }
		}

		/// <summary>
		/// Gets or sets Admitted state (Patient Transported / Transferred to this Medical Facility).
		/// </summary>
		public EnumLocalizer<OutcomeSurvivedToAdmission> Admitted
		{
			get
			{
				// Return the type from the values, or the first type as a fall back
				var enumValue = _admittedValues.FirstOrDefault(v => v.Value == OutcomeEntity.SurvivedToAdmission);
				// An unlisted entity value is shown as NO. Because of this, IsDeathDateTimeEnabled
				// never treats it as ED_DOA.
				if (enumValue == null)
					enumValue = _admittedValues.FirstOrDefault(v => v.Value == OutcomeSurvivedToAdmission.Unspecified);

				return enumValue;
			}
			set
			{
				// (Values are localized, we must compare using the Entity values)
				if (OutcomeEntity.SurvivedToAdmission == value.Value)
					return;

				// The entity is written first so that the resets below, and the replacer, read the
				// new admission value.
				OutcomeEntity.SurvivedToAdmission = value.Value;
				// YES forces Efforts Ceased to YES. NO, ED_DOA and UNKNOWN force it to NO and
				// clear discharge. One-year is cleared for NO and UNKNOWN only.
				if (value.Value == OutcomeSurvivedToAdmission.Yes)
				{
					SetEffortsCeased(OutcomeSurvivedToED.Yes);
				}
				else
				{
					// Reset controls because ED_DOA implies death prior to hospital admission (providers recommended
					// to ignore reporting vitals post arrival)
					SetEffortsCeased(OutcomeSurvivedToED.No);
					ResetDischargedAlive();
					
					// Preserve state of OneYear for ED_DOA
					if (value.Value != OutcomeSurvivedToAdmission.No)
						ResetAliveAt1Year();
				}

				// Get current value for Efforts Ceased replacer
				UpdateEffortsCeasedReplacer();

				NotifyPropertyChanged("Admitted");
				// IsEffortsCeasedEnabled is not tied to Admitted by an attribute here, so it is
				// notified explicitly.
				NotifyPropertyChanged("IsEffortsCeasedEnabled");
			}
		}

		/// <summary>
		/// Gets whether DischargedAlive must be enabled.
		/// </summary>
		[DependsOnProperty("Admitted")]
		public override bool IsDischargedAliveEnabled
		{
			// Only YES enables discharge. The Admitted setter resets discharge for every other
			// value.
			get { return (OutcomeEntity.SurvivedToAdmission == OutcomeSurvivedToAdmission.Yes); }
		}

		/// <summary>
		/// Gets whether Date Time Of Death must be enabled.
		/// </summary>
		[DependsOnProperty("EffortsCeased")]
		[DependsOnProperty("Admitted")]
		public override bool IsDeathDateTimeEnabled
		{
			// Examples: discharge NO gives true. Discharge YES with one-year NO gives true. ED_DOA
			// with Efforts Ceased YES or NO_UNKNOWN gives true. ED_DOA with Efforts Ceased NO
			// gives false.
			get { return ((OutcomeEntity.SurvivedToDischarge == OutcomeSurvivedToDischarge.No)
					|| ((OutcomeEntity.SurvivedToDischarge == OutcomeSurvivedToDischarge.Yes) && (OutcomeEntity.SurvivedToOneYear == OutcomeSurvivedToOneYear.No))
					|| ((Admitted.Value == OutcomeSurvivedToAdmission.No)
					&& ((EffortsCeased.Value == OutcomeSurvivedToED.Yes) || (EffortsCeased.Value == OutcomeSurvivedToED.NotTransported))
					)); }
		}

		#endregion
	}
}
