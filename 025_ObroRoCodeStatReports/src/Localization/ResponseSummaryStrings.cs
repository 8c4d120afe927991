/*
 * Builds the label sets for the event-to-event response summary table, one set per measured
 * interval. Callers cannot construct it directly. Each static factory chooses the interval wording
 * from the storage type in the IResponseSummaryConfiguration, combines it with that interval's
 * goal through CreateDescription, and passes the result to the private constructor. Only
 * Description differs between instances; the column headings are read from the same resources
 * every time.
 */
using System;
using System.Text;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStat.Reports.Resources;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.CodeStat.Reports.Localization
{
  /// <summary>
  /// Represents response summary sub strings
  /// </summary>
  internal class ResponseSummaryStrings : IEventToEventResponseSummaryStrings
  {
    #region Private constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="ResponseSummaryStrings"/> class.
    /// </summary>
    /// <param name="description">The description.</param>
    private ResponseSummaryStrings(string description)
    {
      Description = description;

      ResponderType = LocalizableStrings.ResponderType;
      Number = LocalizableStrings.RespondersCount;
      Min = LocalizableStrings.MinResponseTime;
      Max = LocalizableStrings.MaxResponseTime;
      Median = LocalizableStrings.MedianResponseTime;
      Ninetieth = LocalizableStrings.NinethResponseTime;
      Difference = LocalizableStrings.Difference;
      IncompleteData = LocalizableStrings.IncompleteData;
    }
    #endregion

    #region internal static methods

    internal static IEventToEventResponseSummaryStrings CreateCallReceiptToArriveSceneStringsItem(IResponseSummaryConfiguration configuration)
    {
      // NEMSIS storage uses the wording for the interval ending at scene arrival, and any other
      // storage type uses the team-arrival wording. The goal comes from
      // CallReceiptToArriveSceneGoal in both cases.
      string description = CreateDescription(configuration.StorageType == CaseStorageType.CaseStorageType_NEMSIS
        ? LocalizableStrings.CallReceiptToArriveScene
        : LocalizableStrings.CallReceiptToTeamArrival, configuration.CallReceiptToArriveSceneGoal);

      return new ResponseSummaryStrings(description);
    }

    internal static IEventToEventResponseSummaryStrings CreateVehicleDispatchToArriveSceneStringsItem(IResponseSummaryConfiguration configuration)
    {
      // This makes the same storage-type choice for the dispatch interval, paired with
      // VehicleDispatchToArriveSceneGoal.
      string description = CreateDescription(configuration.StorageType == CaseStorageType.CaseStorageType_NEMSIS
        ? LocalizableStrings.VehicleDispatchToArriveScene
        : LocalizableStrings.VehicleDispatchToTeamArrival, configuration.VehicleDispatchToArriveSceneGoal);

      return new ResponseSummaryStrings(description);
    }
    #endregion

    #region CreateDescription method

    /// <summary>
    /// Joins the interval text, the localized goal caption and the goal into "&lt;interval&gt;
    /// &lt;goal caption&gt; - &lt;goal&gt;". The TimeSpan is appended in its default string form,
    /// so an eight-minute goal appears as 00:08:00 and a 90-second goal as 00:01:30.
    /// </summary>
    private static string CreateDescription(string placeHolderString, TimeSpan goal)
    {
      StringBuilder investedString = new StringBuilder();
      investedString.AppendFormat("{0}", placeHolderString);
      investedString.Append(" ");
      investedString.Append(LocalizableStrings.NinethPercenileGoal);
      investedString.Append(" ");
      investedString.Append("-");
      investedString.Append(" ");
      investedString.Append(goal);
      return investedString.ToString();
    }
    #endregion

    #region public read-only properties

    public string Description { get; private set; }

    public string ResponderType { get; private set; }

    public string Number { get; private set; }

    public string Min { get; private set; }

    public string Max { get; private set; }

    public string Median { get; private set; }

    public string Ninetieth { get; private set; }

    public string Difference { get; private set; }

    public string IncompleteData { get; private set; }

    #endregion
  }
}
