using System.Data;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.Entities
{
	/// <summary>
	/// The finder for multiple admittion states
	/// </summary>
	internal class AdmitionFinder
	{
		/// <summary>
		/// try to find the state
		/// </summary>
		/// <param name="caseStorageType">The type of case</param>
		/// <param name="dataRecord">The data record of the current item</param>
		/// <returns>false if effort ceased else true</returns>
		public bool Find(CaseStorageType caseStorageType, IDataRecord dataRecord)
		{
			// Unspecified / Unknown is supplied as the fallback for each column. Counters accumulate across
			// calls on one instance and are never reset.
			var outcomeSurvivedToED = DataFieldHelper.GetNullableDataField(dataRecord["SurvivedToED"], OutcomeSurvivedToED.Unspecified);
			var outcomeSurvivedToAdmission = DataFieldHelper.GetNullableDataField(dataRecord["SurvivedToAdmission"], OutcomeSurvivedToAdmission.Unknown);

			// These combinations apply to incidents only. The first three count and return true.
			// The efforts-ceased case does not return, so that record is counted again in the
			// checks below.
			if (caseStorageType == CaseStorageType.CaseStorageType_Incident)
			{
				if (outcomeSurvivedToAdmission == OutcomeSurvivedToAdmission.Yes &&
				    (outcomeSurvivedToED == OutcomeSurvivedToED.Unspecified || outcomeSurvivedToED == OutcomeSurvivedToED.Yes))
				{
					AdmittedAdmittedCount++;
					return true;
				}
				if (outcomeSurvivedToAdmission == OutcomeSurvivedToAdmission.No &&
				    outcomeSurvivedToED == OutcomeSurvivedToED.NotTransported)
				{
					AdmittedNotTransportedCount++;
					return true;
				}
				if (outcomeSurvivedToAdmission == OutcomeSurvivedToAdmission.TransportedToICU &&
				    outcomeSurvivedToED == OutcomeSurvivedToED.Yes)
				{
					AdmittedTransportedToICUCount++;
					return true;
				}
				if (outcomeSurvivedToAdmission == OutcomeSurvivedToAdmission.No &&
				    (outcomeSurvivedToED == OutcomeSurvivedToED.Yes ||
				     outcomeSurvivedToED == OutcomeSurvivedToED.No))
				{
					// This falls through. ED Yes then also adds to
					// EffortsCeasedExpiredInEDCount, and ED No adds to
					// EffortsCeasedExpiredInFieldCount; both end by returning false.
					EffortsCeasedCount++;
				}
			}

			// YES with any ED value returns true. ED values not matched above are not counted
			// anywhere.
			if (outcomeSurvivedToAdmission == OutcomeSurvivedToAdmission.Yes)
			{
				return true;
			}
			if (outcomeSurvivedToAdmission == OutcomeSurvivedToAdmission.No)
			{
				if (outcomeSurvivedToED == OutcomeSurvivedToED.Yes)
				{
					EffortsCeasedExpiredInEDCount++;
					return false;
				}
				if (outcomeSurvivedToED == OutcomeSurvivedToED.No)
				{
					EffortsCeasedExpiredInFieldCount++;
					return false;
				}
				// Outside incidents, a refused transport is counted here and returns false. For
				// incidents it was already counted above and returned true.
				if (outcomeSurvivedToED == OutcomeSurvivedToED.NotTransported)
				{
					EffortsCeasedNotTransportedCount++;
					return false;
				}
				return false;
			}
			// Unknown and every other admission value return false without counting. This includes
			// TransportedToICU outside the incident ICU combination.
			return false;
		}

		/// <summary>
		/// Gets the number of efforts ceased cases
		/// </summary>
		public uint EffortsCeasedCount { get; private set; }

		/// <summary>
		/// Gets the number of admitted transported to icu cases
		/// </summary>
		public uint AdmittedTransportedToICUCount { get; private set; }

		/// <summary>
		/// Gets the number of admitted not transported cases
		/// </summary>
		public uint AdmittedNotTransportedCount { get; private set; }

		/// <summary>
		/// Gets the number of admitted cases
		/// </summary>
		public uint AdmittedAdmittedCount { get; private set; }

		/// <summary>
		/// Gets the number of efforts ceased expired in ED cases
		/// </summary>
		public uint EffortsCeasedExpiredInEDCount { get; private set; }

		/// <summary>
		/// Gets the number of efforts ceased expired in field cases
		/// </summary>
		public uint EffortsCeasedExpiredInFieldCount { get; private set; }

		/// <summary>
		/// Gets the number of efforts ceased not transported cases
		/// </summary>
		public uint EffortsCeasedNotTransportedCount { get; private set; }
	}
}
