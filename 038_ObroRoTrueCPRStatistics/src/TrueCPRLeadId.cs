namespace ObroRo.TrueCPRStatistics
{
	/// <summary>
	/// Lead ids of the TrueCPR waveforms in a device episode report (the same numbers as the
	/// TrueCPR members of the case data model's LeadId).
	/// </summary>
	public enum TrueCPRLeadId : short
	{
		TrueCPR_DEPTH = 221,
		TrueCPR_FORCE = 222,
		TrueCPR_CHEST_HEIGHT_X_DIMENSION = 223,
		TrueCPR_CHEST_HEIGHT_H_METHOD = 224
	}
}
