/*
 * Records the initial rhythm and bystander CPR choice that a cardiac arrest summary was built
 * with, set once at construction for the report to read back.
 */
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ReportsDataModel.Enumerations;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.ReportsDataModel.ReportDataConfig
{
  internal class CardiacArrestSummaryConfiguration : ICardiacArrestSummaryConfiguration
  {
    internal CardiacArrestSummaryConfiguration(InitialRhythmType initialRhythmType, CardiacBystanderCPR bystanderCpr)
    {
      InitialRythmType = initialRhythmType;
      BystanderCPR = bystanderCpr;
    }

    public InitialRhythmType InitialRythmType { get; private set; }
    public CardiacBystanderCPR BystanderCPR { get; private set; }
  }
}
