/*
 * Loads, saves and unlocks a case, and reaches its parts. After LoadCase returns a case entity,
 * the Level 01 methods load each child entity or list of the case, its incident, its reports and
 * its events. The Level 02 methods go one step deeper, from CPR data and its CVDAC result. Device
 * episodes and attachments are offered through value accessors or as temporary file names.
 */
namespace ObroRo.CodeStatDataModel
{
    using System.IO;
    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CodeStatDataModel.Utils.ReferenceManager;
    using ObroRo.Interop.LifenetInterfaceDefs;

    public interface ICaseDataAccessor
    {

        #region PUBLIC INTERFACE

        /// <summary>
        /// persistentCaseId is the int database id, the same kind that
        /// IEntityWithId.SetPersistentId takes; loadMode picks how the case is locked
        /// (<see cref="EntityLoadMode"/>).
        /// </summary>
        ICaseEntity LoadCase(int persistentCaseId, EntityLoadMode loadMode);

        void SaveCase(ICaseEntity @case, bool setStatusToUpdatedIfNew);

        bool UnlockCase(ICaseEntity @case);

        /// <summary>
        /// A report's device episode is offered through a value accessor, or as a temporary file
        /// name through the next method.
        /// </summary>
        IValueAccessor<IDeviceEpisode> GetDeviceEpisode(IReportEntity report);

        string GetDeviceEpisodeTempFileName(IReportEntity report);

        /// <summary>
        /// Attachment content comes as a Stream inside a value accessor, and
        /// GetCaseAttachmentTempFileName gives a file name for the same attachment instead.
        /// </summary>
        IValueAccessor<System.IO.Stream> GetCaseAttachment(ICaseAttachmentEntity caseAttachment);
        string GetCaseAttachmentTempFileName(ICaseAttachmentEntity caseAttachment);


        #region Method for enumeration of children of a given entity

        #region Level 01

        IPatientEntity LoadPatient(ICaseEntity caseEntity);

        IIncidentEntity LoadIncident(ICaseEntity caseEntity);

        ICardiacEntity LoadCardiac(ICaseEntity caseEntity);

        IOutcomeEntity LoadOutcome(ICaseEntity caseEntity);

        IAddressEntity LoadPatientAddress(ICaseEntity caseEntity);

        IAddressEntity LoadIncidentAddress(ICaseEntity caseEntity);

        /// <summary>
        /// CPR data belongs to a report, not to the case. LoadCVDACResult takes that CPR data, and
        /// LoadCPRSamplePoints takes the CVDAC result, forming a chain.
        /// </summary>
        ICPRDataEntity LoadCPRData(IReportEntity report);

        ICVDACResultEntity LoadCVDACResult(ICPRDataEntity cprData);

        IEventVitalList LoadEventVitalList(ICaseEventEntity eventEntity);

        IResponderList LoadResponderList(IIncidentEntity incidentEntity);

        IIncidentEventList LoadIncidentEventList(ICaseEntity caseEntity);

        IEventValueList LoadEventValueList(ICaseEventEntity eventEntity);

        ICaseCommentList LoadCaseCommentList(ICaseEntity caseEntity);

        ICaseEventList LoadCaseEventList(ICaseEntity caseEntity);

        /// <summary>
        /// Binds reports to a single case event, whereas LoadReport2ReportBindingList binds reports
        /// to a primary report.
        /// </summary>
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
