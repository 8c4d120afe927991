namespace ObroRo.CodeStatDataModel
{
    using System.IO;
    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CodeStatDataModel.Utils.ReferenceManager;
    using ObroRo.Interop.LifenetInterfaceDefs;

    #region Enumerations

    /// <summary>
    /// Defines how the certain object is fetched from the database: 
    /// <list type="bullet">
    /// <item>The basic mode only fetches the base record and leaves any references loaded as references to database. First time the reference is accessed it is automatically loaded from the database.
    /// <b>This is mode is faster than the detailed.</b></item>
    /// <item>
    /// The detailed mode fetches all referenced objects so they're instantly available in the memory. 
    /// <b>This requires more time and should be avoided unless full case is needed at once.</b></item></list></summary>
    public enum EntityLoadMode
    {
        /// <summary>
        /// Basic is the first member, so it is the value 0 and the default of any unset
        /// EntityLoadMode field.
        /// </summary>
        Basic,
        Detailed
    }
    #endregion
    /// <summary>
    /// Not marked ComVisible. COM clients cannot reach it, because
    /// IRepositorySession.CaseDataAccessor is hidden from COM.
    /// </summary>
    public interface ICaseDataAccessor
    {

        #region PUBLIC INTERFACE

        /// <summary>
        /// persistentCaseId is the int database id, the same kind that
        /// IEntityWithId.SetPersistentId takes; loadMode picks Basic or Detailed as described
        /// above.
        /// </summary>
        ICaseEntity LoadCase(int persistentCaseId, EntityLoadMode loadMode);

        void SaveCase(ICaseEntity @case, bool setStatusToUpdatedIfNew);

        bool UnlockCase(ICaseEntity @case);

        IValueAccessor<IDeviceEpisode> GetDeviceEpisode(IReportEntity report);

        string GetDeviceEpisodeTempFileName(IReportEntity report);

        /// <summary>
        /// Attachments, like device episodes, come either as a value accessor or as a temp file
        /// name.
        /// </summary>
        IValueAccessor<System.IO.Stream> GetCaseAttachment(ICaseAttachmentEntity caseAttachment);
        string GetCaseAttachmentTempFileName(ICaseAttachmentEntity caseAttachment);


        #region Method for enumeration of children of a given entity

        #region Level 01

        /// <summary>
        /// Level 01 loaders take a case, incident, event or report and return one child or child
        /// list; Level 02 loaders take an entity that a Level 01 loader returns.
        /// </summary>
        IPatientEntity LoadPatient(ICaseEntity caseEntity);

        IIncidentEntity LoadIncident(ICaseEntity caseEntity);

        ICardiacEntity LoadCardiac(ICaseEntity caseEntity);

        IOutcomeEntity LoadOutcome(ICaseEntity caseEntity);

        /// <summary>
        /// Both addresses are IAddressEntity loaded from the same case; only the method tells
        /// patient from incident.
        /// </summary>
        IAddressEntity LoadPatientAddress(ICaseEntity caseEntity);

        IAddressEntity LoadIncidentAddress(ICaseEntity caseEntity);

        ICPRDataEntity LoadCPRData(IReportEntity report);

        ICVDACResultEntity LoadCVDACResult(ICPRDataEntity cprData);

        IEventVitalList LoadEventVitalList(ICaseEventEntity eventEntity);

        IResponderList LoadResponderList(IIncidentEntity incidentEntity);

        IIncidentEventList LoadIncidentEventList(ICaseEntity caseEntity);

        IEventValueList LoadEventValueList(ICaseEventEntity eventEntity);

        ICaseCommentList LoadCaseCommentList(ICaseEntity caseEntity);

        ICaseEventList LoadCaseEventList(ICaseEntity caseEntity);

        IReportBindingList LoadEventReportBindingList(ICaseEventEntity caseEvent);

        IReport2ReportBindingList LoadReport2ReportBindingList(IReportEntity primaryReport);

        IDevicePatientRecordList LoadDevicePatientRecordList(ICaseEntity caseEntity);

        IReportList LoadReportList(IDevicePatientRecordEntity devicePatientRecord);

        ICaseAttachmentList LoadCaseAttachmentList(ICaseEntity caseEntity);

        #endregion

        #region Level 02

        ICPRSamplePointsEntity LoadCPRSamplePoints(ICVDACResultEntity cvdacResult);

        ITrueCPRCompressionList LoadTrueCPRCompressionList(ICPRDataEntity cprDataEntity);

        #endregion

        #endregion

        #endregion

    }
}
