using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStat.Reports.Resources;

namespace ObroRo.CodeStat.Reports.Localization
{
  /// <summary>
  /// Represents responders hospital sub strings.
  /// </summary>
  internal class RespondersHospitalSubStrings : RespondersSubStringsCommon, IRespondersHospitalSubStrings
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RespondersHospitalSubStrings"/> class.
    /// </summary>
    public RespondersHospitalSubStrings() : base(LocalizableStrings.ResponderLabel)
    {
      // Hospital variant: the vehicle id column reuses the responder label, and a team arrival
      // label is added.
      TeamArrivalLabel = LocalizableStrings.TeamArrivalLabel;
    }
    #endregion

    #region IRespondersHospitalSubStrings implementation

    /// <summary>
    /// Set once in the constructor and read-only afterwards.
    /// </summary>
    public string TeamArrivalLabel { get; private set; }

    #endregion
  }
}
