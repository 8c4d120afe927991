namespace ObroRo.CodeStatDataModel.BusinessLogic
{
	using System;

	using ObroRo.CodeStatDataModel.Entities.Abstract;
	using ObroRo.CodeStatDataModel.Entities.Enumerations;
	using ObroRo.CodeStatDataModel.Resources;
	using ObroRo.CSS.ToolBox.Localization;

	/*
	The following matrix defines the logic of setting proper values of survivedToAdmit and survivedtoED:
	
	Outcome	        survivedtoAdmit	    survivedtoED
	================================================
	Admitted	     Yes	                    Yes
	TransportedToICU TransportedToICU	    Yes
	NotTransported	 No	                    NotTransported
	EffortsCeased	 No	                    Yes
	*/

	/// <summary>
	/// Localizer for <see cref="OutcomeHospitalDisposition"/> enums.
	/// </summary>
	public sealed class OutcomeHospitalDispositionLocalizer : Localizer<OutcomeHospitalDisposition>
	{
		/// <summary>
		/// Localizes given value.
		/// </summary>
		public override string ToLocalizedString(OutcomeHospitalDisposition value)
		{
			// Delegates to the helper so the localizer and the extension method give the same
			// text.
			return OutcomeHospitalDispositionHelper.ToLocalizedString(value);
		}
	}

	/// <summary>
	/// Helper class for converting enum <see cref="OutcomeHospitalDisposition"/> to strings.
	/// </summary>
	public static class OutcomeHospitalDispositionHelper
	{
		/// <summary>
		/// Converts <paramref name="value"/> to localized string.
		/// </summary>
		public static string ToLocalizedString(this OutcomeHospitalDisposition value)
		{
			// Unspecified localizes to an empty string. Any value outside the five named members
			// throws.
			switch (value)
			{
				case OutcomeHospitalDisposition.Unspecified:
					return string.Empty;

				case OutcomeHospitalDisposition.Admitted:
					return LocalizableStrings.OutcomeHospitalDispositionAdmitted;

				case OutcomeHospitalDisposition.NotTransported:
					return LocalizableStrings.OutcomeHospitalDispositionNotTransported;

				case OutcomeHospitalDisposition.TransportedToIcu:
					return LocalizableStrings.OutcomeHospitalDispositionTransportedToIcu;

				case OutcomeHospitalDisposition.EffortsCeased:
					return LocalizableStrings.OutcomeHospitalDispositionEffortsCeased;

				default:
					throw new ArgumentOutOfRangeException("value");
			}
		}

		/// <summary>
		/// Get hospital disposition based on given outcome entity.
		/// </summary>
		public static OutcomeHospitalDisposition GetHospitalDisposition(IOutcomeEntity entity)
		{
			if (entity == null)
			{
				throw new ArgumentNullException("entity");
			}

			return GetHospitalDisposition(entity.SurvivedToAdmission, entity.SurvivedToED);
		}

		/// <summary>
		/// Get hospital disposition based on given outcome members.
		/// </summary>
		public static OutcomeHospitalDisposition GetHospitalDisposition(OutcomeSurvivedToAdmission survivedToAdmission, OutcomeSurvivedToED survivedToEd)
		{
			// Admission decides first. Yes gives Admitted and TransportedToICU gives
			// TransportedToIcu, whatever the ED value is. Only No looks at the ED value.
			switch (survivedToAdmission)
			{
				case OutcomeSurvivedToAdmission.Yes:
					return OutcomeHospitalDisposition.Admitted;

				case OutcomeSurvivedToAdmission.No:
				{
					switch (survivedToEd)
					{
						case OutcomeSurvivedToED.NotTransported:
							return OutcomeHospitalDisposition.NotTransported;

						case OutcomeSurvivedToED.Yes:
						case OutcomeSurvivedToED.No:
							return OutcomeHospitalDisposition.EffortsCeased;
					}
					// Reached when admission is No and the ED value is neither NotTransported, Yes
					// nor No. It falls through to Unspecified.
					break;
				}

				case OutcomeSurvivedToAdmission.TransportedToICU:
					return OutcomeHospitalDisposition.TransportedToIcu;
			}

			// all other combinations result in unspecified
			return OutcomeHospitalDisposition.Unspecified;
		}

		/// <summary>
		/// Sets the hospital disposition of given outcome entity.
		/// </summary>
		public static void SetHospitalDisposition(IOutcomeEntity entity, OutcomeHospitalDisposition disposition)
		{
			// Both fields change inside one editing scope. A null entity throws
			// NullReferenceException here, not ArgumentNullException. Each case writes a pair that
			// GetHospitalDisposition maps back to the same disposition. For example, EffortsCeased
			// writes No/Yes, which reads back as EffortsCeased.
			using (entity.EntityTreeManager.StartEditing())
			{
				switch (disposition)
				{
					case OutcomeHospitalDisposition.Unspecified:
						entity.SurvivedToAdmission = OutcomeSurvivedToAdmission.Unspecified;
						entity.SurvivedToED = OutcomeSurvivedToED.Unspecified;
						break;

					case OutcomeHospitalDisposition.Admitted:
						entity.SurvivedToAdmission = OutcomeSurvivedToAdmission.Yes;
						entity.SurvivedToED = OutcomeSurvivedToED.Yes;
						break;

					case OutcomeHospitalDisposition.NotTransported:
						entity.SurvivedToAdmission = OutcomeSurvivedToAdmission.No;
						entity.SurvivedToED = OutcomeSurvivedToED.NotTransported;
						break;

					case OutcomeHospitalDisposition.TransportedToIcu:
						entity.SurvivedToAdmission = OutcomeSurvivedToAdmission.TransportedToICU;
						entity.SurvivedToED = OutcomeSurvivedToED.Yes;
						break;

					case OutcomeHospitalDisposition.EffortsCeased:
						entity.SurvivedToAdmission = OutcomeSurvivedToAdmission.No;
						entity.SurvivedToED = OutcomeSurvivedToED.Yes;
						break;

					default:
						throw new ArgumentOutOfRangeException("disposition");
				}
			}
		}
	}
}
