/*
 * Builds the column labels and cell texts for vital-sign groups in an event list. Labels combine
 * localized captions with the measurement units from the current configuration. Each Format…Group
 * method takes one case event, reads one or more formatted vitals from it, and joins them with a
 * localized format string. A method returns an empty string when every part is missing. Pressure
 * groups share FormatPressure. The IP and temperature groups first check whether the event is a
 * label change for their channel, and if so show the new label instead of values.
 */
using System.Diagnostics.CodeAnalysis;
using PC = ObroRo.LifeNetSettings.ConfigurationBag;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using System;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Measurement.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using IMeasurementUnits = ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Measurement.Abstract.IMeasurementUnits;

namespace ObroRo.CodeStatDataModel.BusinessLogic
{
    [ SuppressMessage("ReSharper", "InconsistentNaming") ]
    public static class VitalGroupFormatter
    {
        /// <summary>
        /// Resolved through the service locator on every access, so labels reflect the unit
        /// configuration at the time they are read rather than a cached copy.
        /// </summary>
        private static IMeasurementUnits Units
        {
            get
            {
                return ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.MeasurementUnits;
            }
        }

        public static string LabelHR
        {
            get { return LocalizableStrings.EventListVitalLabelHR; }
        }

        public static string LabelSpO2
        {
            get { return LocalizableStrings.EventListVitalLabelSpO2; }
        }

        public static string LabelSpCO
        {
            get { return LocalizableStrings.EventListVitalLabelSpCO;    }
        }
        public static string LabelSpMet
        {
            get { return LocalizableStrings.EventListVitalLabelSpMet; }
        }


        /// <summary>
        /// The localized caption is a format string whose placeholder receives the localized EtCO2
        /// unit name.
        /// </summary>
        public static string LabelEtCO2 
        {
            get { return String.Format(LocalizableStrings.EventListVitalLabelEtCO2, MeasurementUnitsLocalizer.ToLocalizedString(Units.EtCo2)); }
        }

        /// <summary>
        /// NIBP and both IP labels share the pressure unit, so changing that setting changes all
        /// three captions.
        /// </summary>
        public static string LabelNIBP
        {
            get { return String.Format(LocalizableStrings.EventListVitalLabelNIBP, MeasurementUnitsLocalizer.ToLocalizedString(Units.Pressure)); }
        }

        public static string LabelIP1
        {
            get { return String.Format(LocalizableStrings.EventListVitalLabelIP1, MeasurementUnitsLocalizer.ToLocalizedString(Units.Pressure)); }
        }

        public static string LabelIP2
        {
            get { return String.Format(LocalizableStrings.EventListVitalLabelIP2, MeasurementUnitsLocalizer.ToLocalizedString(Units.Pressure)); }
        }

        /// <summary>
        /// Both temperature labels use the same configured temperature unit.
        /// </summary>
        public static string LabelTemperature1
        {
            get { return String.Format(LocalizableStrings.EventListVitalLabelTemperature1, MeasurementUnitsLocalizer.ToLocalizedString(Units.Temperature)); }
        }

        public static string LabelTemperature2
        {
            get { return String.Format(LocalizableStrings.EventListVitalLabelTemperature2, MeasurementUnitsLocalizer.ToLocalizedString(Units.Temperature)); }
        }

        /// <summary>
        /// Builds a pressure cell. Some leads show only the mean. For any other lead, the three
        /// parts are placed into one format string, and a missing part becomes an empty string in
        /// its slot. The result is empty only when all three parts are missing.
        /// </summary>
        private static string FormatPressure(ICaseEventEntity caseEvent, IPLead lead, EventValue systolicVal, EventValue diastolicVal, EventValue meanVal)
        {
            switch (lead)
            {
                // For these leads only the mean value is returned, even when systolic or diastolic
                // values are present.
                case IPLead.LAP:
                case IPLead.ICP:
                case IPLead.CVP:
                    var mean = caseEvent.GetFormattedEventVitalOrDefault(meanVal, String.Empty);
                    return mean;
                default:
                    var systolic = caseEvent.GetFormattedEventVitalOrDefault(systolicVal, String.Empty);
                    var diastolic = caseEvent.GetFormattedEventVitalOrDefault(diastolicVal, String.Empty);
                    var meanDefault = caseEvent.GetFormattedEventVitalOrDefault(meanVal, String.Empty);

                    // One non-empty part is enough to use the format string. For example, a mean
                    // alone still produces the formatted text with blank systolic and diastolic
                    // slots.
                    if ( (!String.IsNullOrEmpty(systolic) || !String.IsNullOrEmpty(diastolic)) || (!String.IsNullOrEmpty(meanDefault)) )
                    {
                        return String.Format(LocalizableStrings.EventListVitalPressureSystolicDiastolicMeanFormatString, systolic, diastolic, meanDefault);
                    }
                    return String.Empty;

            }
        }

        /// <summary>
        /// Like every public formatter here, rejects a null event with ArgumentNullException. It
        /// returns the single formatted vital it reads, or an empty string when that vital is
        /// absent.
        /// </summary>
        public static string FormatHRGroup(ICaseEventEntity caseEvent)
        {
            if (caseEvent == null)
            {
                throw new ArgumentNullException("caseEvent");
            }

            var hr = caseEvent.GetFormattedEventVitalOrDefault(EventValue.SpCO2Numeric, string.Empty);
            return hr;
        }

        /// <summary>
        /// Combines two formatted vitals into the SpO2 format string. It returns empty only when
        /// both are missing.
        /// </summary>
        public static string FormatSpO2Group(ICaseEventEntity caseEvent)
        {
            if (caseEvent == null)
            {
                throw new ArgumentNullException("caseEvent");
            }

            var spo2 = caseEvent.GetFormattedEventVitalOrDefault(EventValue.IPMisc, String.Empty);
            var pr = caseEvent.GetFormattedEventVitalOrDefault(EventValue.SpO2Numeric, String.Empty);

            if (!String.IsNullOrEmpty(spo2) || !String.IsNullOrEmpty(pr))
            {
                return String.Format(LocalizableStrings.EventListVitalSpO2FormatString, spo2, pr);
            }
            return String.Empty;
        }

        /// <summary>
        /// Single-value group: the formatted vital, or an empty string.
        /// </summary>
        public static string FormatSpCOGroup(ICaseEventEntity caseEvent)
        {
            if (caseEvent == null)
            {
                throw new ArgumentNullException("caseEvent");
            }

            var spCO = caseEvent.GetFormattedEventVitalOrDefault(EventValue.SpMetNumeric, String.Empty);
            return spCO;
        }

        /// <summary>
        /// Single-value group: the formatted vital, or an empty string.
        /// </summary>
        public static string FormatSpMetGroup(ICaseEventEntity caseEvent)
        {
            if (caseEvent == null)
            {
                throw new ArgumentNullException("caseEvent");
            }

            var spMet = caseEvent.GetFormattedEventVitalOrDefault(EventValue.SpCO2Smoothed, String.Empty);
            return spMet;
        }
        

        /// <summary>
        /// Two-part group like SpO2. Either value alone still produces the formatted text with the
        /// other slot blank.
        /// </summary>
        public static string FormatEtCO2Group(ICaseEventEntity caseEvent)
        {
            if (caseEvent == null)
            {
                throw new ArgumentNullException("caseEvent");
            }

            var etCO2 = caseEvent.GetFormattedEventVitalOrDefault(EventValue.EtCO2Numeric, String.Empty);
            var rr = caseEvent.GetFormattedEventVitalOrDefault(EventValue.IPPleth, String.Empty);

            if (!String.IsNullOrEmpty(etCO2) || !String.IsNullOrEmpty(rr))
            {
                return String.Format(LocalizableStrings.EventListVitalCO2FormatString, etCO2, rr);
            }
            return String.Empty;
        }

        /// <summary>
        /// Unspecified is not among the mean-only cases in FormatPressure, so the full three-part
        /// pressure text is built. That text is then paired with a second vital in the NIBP format
        /// string.
        /// </summary>
        public static string FormatNIBPGroup(ICaseEventEntity caseEvent)
        {
            if (caseEvent == null)
            {
                throw new ArgumentNullException("caseEvent");
            }

            var nibp = FormatPressure(caseEvent, IPLead.Unspecified, EventValue.IPScanWhisperFail, EventValue.IPSTSmall, EventValue.IPSTOpposite);
            var pulse = caseEvent.GetFormattedEventVitalOrDefault(EventValue.ECGWaveform, String.Empty);
            if (!String.IsNullOrEmpty(nibp) || !String.IsNullOrEmpty(pulse))
            {
                return String.Format(LocalizableStrings.EventListVitalNIBPFormatString, nibp, pulse);
            }
            return String.Empty;
        }

        /// <summary>
        /// A pressure label change for channel 1 shows the label value in place of readings.
        /// Otherwise the lead comes from a vital and selects how FormatPressure lays out the
        /// values.
        /// </summary>
        public static string FormatIP1Group(ICaseEventEntity caseEvent)
        {
            if (caseEvent == null)
            {
                throw new ArgumentNullException("caseEvent");
            }

            if (IsIPLabelChangeEvent(caseEvent, 1))
            {
                return caseEvent.GetFormattedEventValueOrDefault(EventValue.AED_EVREPLY_PRESSURELABEL, string.Empty);
            }

            var leadVital = caseEvent.Vitals.ByType(EventValue.IPLeadName);
            // With no lead vital the raw value 0 is cast to IPLead, so FormatPressure takes
            // whichever branch that value falls into.
            var lead = (IPLead)(leadVital != null ? leadVital.RawValue : 0);
            
            return FormatPressure(caseEvent, 
                                  lead, 
                                  EventValue.IPSystolic, 
                                  EventValue.IPMeanArterial, 
                                  EventValue.IPDiastolic);
        }

        /// <summary>
        /// Same flow as FormatIP1Group for channel 2, with its own lead vital and pressure values.
        /// </summary>
        public static string FormatIP2Group(ICaseEventEntity caseEvent)
        {
            if (caseEvent == null)
            {
                throw new ArgumentNullException("caseEvent");
            }

            if (IsIPLabelChangeEvent(caseEvent, 2))
            {
                return caseEvent.GetFormattedEventValueOrDefault(EventValue.AED_EVREPLY_PRESSURELABEL, string.Empty);
            }
            
            var leadVital = caseEvent.Vitals.ByType(EventValue.IPLeadNumeric);
            var lead = (IPLead)(leadVital != null ? leadVital.RawValue : 0);
            return FormatPressure(caseEvent, 
                                  lead, 
                                  EventValue.IPScanWhisperData, 
                                  EventValue.IPScanWhisperNoData, 
                                  EventValue.IPScanWhisperDone);
        }

        /// <summary>
        /// True only when the event has the pressure-label reply type and its label-id value equals
        /// the channel. The null check runs before ValueInt32Raw is read, so an event missing that
        /// value returns false instead of throwing.
        /// </summary>
        private static bool IsIPLabelChangeEvent(ICaseEventEntity caseEvent, int channel)
        {
            return caseEvent.Type == EventType.AED_EVREPLY_PRESSURELABEL &&
                   (caseEvent.Values.ByType(EventValue.AED_EVREPLY_PRESSURELABELID_) != null) &&
                   (caseEvent.Values.ByType(EventValue.AED_EVREPLY_PRESSURELABELID_).ValueInt32Raw == channel);
        }

        /// <summary>
        /// A temperature label change for channel 1 returns the new label. Otherwise it returns the
        /// formatted temperature vital, or empty.
        /// </summary>
        public static string FormatTemperature1Group(ICaseEventEntity caseEvent)
        {
            if (caseEvent == null)
            {
                throw new ArgumentNullException("caseEvent");
            }

            if (IsTemperatureLabelChangeEvent(caseEvent, 1))
            {
                return caseEvent.GetFormattedEventValueOrDefault(EventValue.AED_EVREPLY_TEMPLABEL, string.Empty);
            }

            var temperature = caseEvent.GetFormattedEventVitalOrDefault(EventValue.TemperatureNumeric, string.Empty);
            return temperature;
        }

        /// <summary>
        /// Channel 2 counterpart of FormatTemperature1Group.
        /// </summary>
        public static string FormatTemperature2Group(ICaseEventEntity caseEvent)
        {
            if (caseEvent == null)
            {
                throw new ArgumentNullException("caseEvent");
            }

            if (IsTemperatureLabelChangeEvent(caseEvent, 2))
            {
                return caseEvent.GetFormattedEventValueOrDefault(EventValue.AED_EVREPLY_TEMPLABEL, string.Empty);
            }

            var temperature = caseEvent.GetFormattedEventVitalOrDefault(EventValue.TemperatureMessage, string.Empty);
            return temperature;
        }

        /// <summary>
        /// Same checks as IsIPLabelChangeEvent, using the temperature-label event type and label-id
        /// value.
        /// </summary>
        private static bool IsTemperatureLabelChangeEvent(ICaseEventEntity caseEvent, int channel)
        {
            return caseEvent.Type == EventType.AED_EVREPLY_TEMPERATURELABEL &&
                   (caseEvent.Values.ByType(EventValue.AED_EVREPLY_TEMPLABELID_) != null) &&
                   (caseEvent.Values.ByType(EventValue.AED_EVREPLY_TEMPLABELID_).ValueInt32Raw == channel);
        }

    }
}
