/*
 * Collects one cardiac arrest summary report. The base class holds the filter and case counts, and
 * this class owns a flow entity, an outcome entity and the list of incomplete cases. Callers add
 * each case through AddCompleteDataRecord or AddIncompleteDataRecord. Complete records go through
 * the flow entity, which forwards admitted ones to the outcome entity. The same rhythm and CPR
 * choices feed both the flow entity and the configuration object, so the counts and their
 * configuration agree.
 */
using System.Collections.Generic;
using System.Data;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.Entities;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.Enumerations;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ObroRo.ReportsDataModel.ReportDataConfig;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.ReportsDataModel.ReportData
{
  /// <summary>
  /// Report data for the cardiac arrest summary. The constructor throws ArgumentException when
  /// bystanderCPR is Unspecified, because the entity rejects it.
  /// </summary>
  public class CardiacArrestFlowReportData : SummaryReportData, ICardiacArrestFlowReportData
  {
    private readonly CardiacArrestFlowEntity _cardiacArrestFlowEntity;
    /// <summary>
    /// Incomplete cases are kept one by one here, while the flow entity only counts them.
    /// </summary>
    private readonly List<ICardiacArrestIncompleteCaseEntity> _incompleteCases = new List<ICardiacArrestIncompleteCaseEntity>();
    /// <summary>
    /// Handed to the flow entity with every complete record and exposed as AdmittedOutcomeDetails.
    /// </summary>
    private readonly OutcomeFlowEntity _outcomeFlowEntity = new OutcomeFlowEntity();

    public CardiacArrestFlowReportData(
      ICaseFilter caseFilter,
      string organizationName,
      string databaseName,
      int totalDatabaseCaseCount,
      int selectedCaseCount,
      int needsAssistanceCaseCount,
      int populationServed,
      InitialRhythmType initialRhythm,
      CardiacBystanderCPR bystanderCPR,
      CaseStorageType storageType)
      : base(caseFilter, organizationName, databaseName, totalDatabaseCaseCount, selectedCaseCount, needsAssistanceCaseCount)
    {
      _cardiacArrestFlowEntity = new CardiacArrestFlowEntity(populationServed, initialRhythm, bystanderCPR, storageType);

      CardiacArrestSummaryConfiguration = new CardiacArrestSummaryConfiguration(initialRhythm, bystanderCPR);
    }

    #region ICardiacArrestFlowReportData Members

    public void AddCompleteDataRecord(IDataRecord dataRecord)
    {
      _cardiacArrestFlowEntity.AddCompleteDataRecord(dataRecord, _outcomeFlowEntity);
    }

    public void AddIncompleteDataRecord(ICardiacArrestIncompleteCaseEntity incompleteCase)
    {
      // Both steps run together, so IncompleteData in the flow entity matches the number of listed
      // cases.
      _cardiacArrestFlowEntity.AddIncompleteCase();
      _incompleteCases.Add(incompleteCase);
    }

    public ICardiacArrestFlowEntity CardiacArrestFlowEntity
    {
      get { return _cardiacArrestFlowEntity; }
    }

    public IEnumerable<ICardiacArrestIncompleteCaseEntity> IncompleteCases
    {
      // A read-only wrapper over the live list, so callers see later additions but cannot add to
      // it.
      get { return _incompleteCases.AsReadOnly(); }
    }

    public ICardiacArrestSummaryConfiguration CardiacArrestSummaryConfiguration { get; private set; }

    public IOutcomeFlowEntity AdmittedOutcomeDetails
    {
      get { return _outcomeFlowEntity; }
    }

    #endregion
  }
}
