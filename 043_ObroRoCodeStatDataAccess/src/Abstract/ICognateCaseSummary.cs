namespace ObroRo.CodeStatDataAccess.Abstract
{
    /// <summary>
    /// Basic information about the Case from the database that can be a cognate to some other Case.
    /// </summary>
    public interface ICognateCaseSummary
    {
        /// <summary>
        /// Gets the Id of the case in the repository.
        /// </summary>
        int CasePersistentId { get; }

        /// <summary>
        /// Gets the Patient Id.
        /// </summary>
        string PatientId { get; }

        /// <summary>
        /// Gets the Id of the Incident of Response.
        /// </summary>
        string IncidentId { get; }

        /// <summary>
        /// Gets a value indicating whether this case is cognate based on the Patient and Incident Ids.
        /// </summary>
        bool MatchByPatientAndIncidentId { get; }

        /// <summary>
        /// Gets a value indicating whether this case is cognate based on the DPR or Record ID.
        /// </summary>
        bool MatchByDprIdOrRecordId { get; }
    }
}
