/*
 * Provides the localized labels shared by the responder sections of a case report, and passes the
 * RespondersLabel text to the CaseReportStringsBase constructor. The vehicle id label is the only
 * value the caller supplies, so a derived class can choose its own wording for that column. The
 * remaining labels come from the resources.
 */
using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStat.Reports.Resources;

namespace ObroRo.CodeStat.Reports.Localization
{
  /// <summary>
  /// Represents responders sub strings.
  /// </summary>
  internal class RespondersSubStringsCommon : CaseReportStringsBase, IRespondersSubStringsCommon
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RespondersSubStringsCommon"/> class.
    /// </summary>
    /// <param name="vehicleIdLabel">The vehicle id label.</param>
    public RespondersSubStringsCommon(string vehicleIdLabel) : base(LocalizableStrings.RespondersLabel)
    {
      // The argument is stored as given, with no fallback, so passing null leaves this label null.
      ResponseVechicleIdLabel = vehicleIdLabel;
      ResponderTypeLabel = LocalizableStrings.ResponderType;
      StatusAtDispatchLabel = LocalizableStrings.StatusAtDispatchLabel;
      DispatchTimeLabel = LocalizableStrings.DispatchTimeLabel;
      ResponderLabel = LocalizableStrings.ResponderLabel;
    } 
    #endregion

    #region public read-only properties

    public string ResponseVechicleIdLabel { get; private set; }

    public string ResponderTypeLabel { get; private set; }

    public string StatusAtDispatchLabel { get; private set; }

    public string DispatchTimeLabel { get; private set; }

    public string ResponderLabel { get; private set; }

    #endregion
  }
}
