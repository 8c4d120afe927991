namespace ObroRo.CodeStat.UI.Controls.CaseList
{
    /// <summary>
    /// The case summary field a case list is sorted by (see CaseSortDescriptor).
    /// </summary>
    public enum CaseField
    {
        None,
        PatientLastName,
        PatientFirstName,
        PatientMiddleName,
        UserEnteredPatientId,
        UserEnteredIncidentId,
        AdjustedStartTime,
        DeviceModelString,
        DeviceId,
        HasAttachments,
        HasAudio,
        StatusString,
        Notes
    }
}
