/*
 * Supplies the localized labels for the outcome section of a case report, and passes the Outcome
 * text to the CaseReportStringsBase constructor. The CaseStorageType given to the constructor
 * picks between two label sets. NEMSIS storage gets the Admitted, CPC and OPC labels. Every other
 * storage type gets Disposition and the hospital variants of CPC and OPC. All labels are resolved
 * once and are read-only afterwards.
 */
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStat.Reports.Resources;

namespace ObroRo.CodeStat.Reports.Localization
{
  /// <summary>
  /// Represents case overview base sub strings.
  /// </summary>
  internal class CaseReportOutcomeSubStringsBase : CaseReportStringsBase, ICaseReportOutcomeSubStringsBase
  {
    public CaseReportOutcomeSubStringsBase(CaseStorageType caseStorageType) : base(LocalizableStrings.Outcome)
    {
      SurvivalInfoLabel = LocalizableStrings.SurvivalLabel;
      // Only CaseStorageType_NEMSIS selects Admitted, and any other value falls through to
      // Disposition. The same two-way choice is repeated for CPCLabel and OPCLabel below.
      AdmittedLabel = caseStorageType == CaseStorageType.CaseStorageType_NEMSIS
        ? LocalizableStrings.Admitted
        : LocalizableStrings.Disposition;
      DischargeAliveLabel = LocalizableStrings.DischargedAlive;
      AliveAtOnYear = LocalizableStrings.AliveOneYear;
      DateOfDeathLabel = LocalizableStrings.DateOfDeathLabel;
      TimeOfDeathLabel = LocalizableStrings.TimeOfDeathLabel;
      QualityOfLifeLabel = LocalizableStrings.QualityOfLifeLabel;
      CPCLabel = caseStorageType == CaseStorageType.CaseStorageType_NEMSIS
        ? LocalizableStrings.CPCLabel
        : LocalizableStrings.CPCHospitalLabel;
      OPCLabel = caseStorageType == CaseStorageType.CaseStorageType_NEMSIS
        ? LocalizableStrings.OPCLabel
        : LocalizableStrings.OPCHospitalLabel;
    }

    #region public read-only properties

    public string SurvivalInfoLabel { get; private set; }

    public string AdmittedLabel { get; private set; }

    public string DischargeAliveLabel { get; private set; }

    public string AliveAtOnYear { get; private set; }

    public string DateOfDeathLabel { get; private set; }

    public string TimeOfDeathLabel { get; private set; }

    public string QualityOfLifeLabel { get; private set; }

    public string CPCLabel { get; private set; }

    public string OPCLabel { get; private set; }

    #endregion
  }
}
