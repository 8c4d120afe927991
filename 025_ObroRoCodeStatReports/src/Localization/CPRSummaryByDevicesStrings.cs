/*
 * Adds one localized CPR summary label to the strings inherited from CPRSummaryCommonStrings for
 * the CPR summary grouped by devices.
 */
using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStat.Reports.Resources;

namespace ObroRo.CodeStat.Reports.Localization
{
  /// <summary>
  /// CPRSummaryByDevicesStrings.
  /// </summary>
  internal class CPRSummaryByDevicesStrings : CPRSummaryCommonStrings, ICPRSummaryByDevicesSubStrings
  { 
    public CPRSummaryByDevicesStrings()
    {
      CPRSummaryLabel = LocalizableStrings.CPRSummaryLabel;
    }

    public string CPRSummaryLabel { get; private set; }
  }
}
