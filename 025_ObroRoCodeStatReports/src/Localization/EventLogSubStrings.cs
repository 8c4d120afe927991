/*
 * Gathers the column headings and labels for the event log subreport. Time, description, device,
 * notes and provider labels come from the localized resources. The vital-sign labels are read from
 * the static label properties of VitalGroupFormatter, so the log uses the same names as the vital
 * values that formatter produces. The two temperature labels are reshaped so that each word sits
 * on its own line. All values are fixed once the internal constructor returns.
 */
using System;
using ObroRo.CodeStat.Reports.Localization.Abstract;
using ObroRo.CodeStat.Reports.Resources;

namespace ObroRo.CodeStat.Reports.Localization
{
  /// <summary>
  /// EventLogSubStrings.
  /// </summary>
  internal class EventLogSubStrings : IEventLogSubStrings
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="EventLogSubStrings"/> class.
    /// </summary>
    internal EventLogSubStrings()
    {
      ElapsedTimeLabel = LocalizableStrings.ElapsedTime;
      RealTimeLabel = LocalizableStrings.RealTime;
      DescriptionLabel = LocalizableStrings.Description;

      DeviceIdLabel = LocalizableStrings.DeviceId;
      DeviceTypeLabel = LocalizableStrings.DeviceType;

      // Vital-sign labels come from VitalGroupFormatter rather than from LocalizableStrings.
      // P1Label and P2Label are mapped to its LabelIP1 and LabelIP2.
      HeartRateLabel = CodeStatDataModel.BusinessLogic.VitalGroupFormatter.LabelHR;
      SpO2Label = CodeStatDataModel.BusinessLogic.VitalGroupFormatter.LabelSpO2;
      SpMetLabel = CodeStatDataModel.BusinessLogic.VitalGroupFormatter.LabelSpMet;
      SpCOLabel = CodeStatDataModel.BusinessLogic.VitalGroupFormatter.LabelSpCO;
      EtCO2Label = CodeStatDataModel.BusinessLogic.VitalGroupFormatter.LabelEtCO2;
      NIBPLabel = CodeStatDataModel.BusinessLogic.VitalGroupFormatter.LabelNIBP;
      P1Label = CodeStatDataModel.BusinessLogic.VitalGroupFormatter.LabelIP1;
      P2Label = CodeStatDataModel.BusinessLogic.VitalGroupFormatter.LabelIP2;
      // These two labels are split into lines at their spaces.
      string t1Label = CodeStatDataModel.BusinessLogic.VitalGroupFormatter.LabelTemperature1.Replace(' ', '\n');
      int t1LabelIndexOfSpace = t1Label.IndexOf(' ');
      if (t1LabelIndexOfSpace != -1)
      {
        t1Label = t1Label.Remove(t1LabelIndexOfSpace).Insert(t1LabelIndexOfSpace, "\n");
      }
      // The second temperature label gets the same treatment. Every space becomes a newline, so a
      // two-word label ends up as two lines with no spaces left in the string.
      string t2Label = CodeStatDataModel.BusinessLogic.VitalGroupFormatter.LabelTemperature2.Replace(' ', '\n');
      t1LabelIndexOfSpace = t2Label.IndexOf(' ');
      if (t1LabelIndexOfSpace != -1)
      {
        t2Label.Remove(t1LabelIndexOfSpace).Insert(t1LabelIndexOfSpace, "\n");
      } 
      T1Label = t1Label;
      T2Label = t2Label;

      // The notes label carries a trailing colon, as in the case summary strings, while the
      // provider label next to it does not.
      NotesLabel = LocalizableStrings.Notes + ":";
      ProviderLabel = LocalizableStrings.Provider;
    }

    public string ElapsedTimeLabel { get; private set; }

    public string RealTimeLabel { get; private set; }

    public string DescriptionLabel { get; private set; }

    public string DeviceIdLabel { get; private set; }

    public string DeviceTypeLabel { get; private set; }

    public string HeartRateLabel { get; private set; }

    public string SpO2Label { get; private set; }

    public string SpMetLabel { get; private set; }

    public string SpCOLabel { get; private set; }

    public string EtCO2Label { get; private set; }

    public string NIBPLabel { get; private set; }

    public string P1Label { get; private set; }

    public string P2Label { get; private set; }

    public string T1Label { get; private set; }

    public string T2Label { get; private set; }

    public string NotesLabel { get; private set; }

    public string ProviderLabel { get; private set; }
  }
}
