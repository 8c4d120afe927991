/*
 * For a case held in CsrKb storage whose survived-to-admission outcome is still Unknown, sets it
 * to No and sets survived-to-ED to Unspecified. For a case from Gateway storage, it reads the
 * hospital disposition from the outcome and writes that same value back through the helper. Only
 * one branch can run per case, because each compares the storage type with a different value.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.BusinessLogic;

namespace ObroRo.CodeStat.IncomingDataProcessor.DataCorrection
{
    internal class DataEntryCorrector : ICaseProcessor
    {
        #region ICaseProcessor implementation
        public void ProcessCase(ICaseEntity caseEntity)
        {
            // Only Unknown is overwritten, so a Yes or No already entered is kept and a second run
            // leaves the case as it is.
            if     (   caseEntity.RepositorySession.StorageType             == CaseStorageType.CsrKb &&
                        caseEntity.Outcome.SurvivedToAdmission              == OutcomeSurvivedToAdmission.Unknown
                ) 
            {                                                                   
                /* fix Data Entry bug that set "SurvivedToAdmission" for "CsrKb" case */
                caseEntity.Outcome.SurvivedToAdmission                      = OutcomeSurvivedToAdmission.No;
                caseEntity.Outcome.SurvivedToED                             = OutcomeSurvivedToED.Unspecified;
            }

            if  (   caseEntity.RepositorySession.StorageType == CaseStorageType.Gateway
                ) 
            {                                                                   // refresh Hospital Disposition for Gateway cases                                                                   
                // The value read by GetHospitalDisposition is passed straight to
                // SetHospitalDisposition on the same outcome.
                OutcomeHospitalDispositionHelper.SetHospitalDisposition(        caseEntity.Outcome, 
                                                                                OutcomeHospitalDispositionHelper.GetHospitalDisposition(caseEntity.Outcome));
            }
        }
        #endregion
    }
}
