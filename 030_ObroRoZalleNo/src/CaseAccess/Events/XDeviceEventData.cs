using System;
using System.Globalization;
using System.Linq;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Entities.Templates.Abstract;
using ObroRo.ZalleNo.CaseAccess.Abstract;
using ObroRo.ZalleNo.Exceptions;
using ObroRo.Interop.LifenetInterfaceDefs;
using System.Xml.Linq;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
    /// <summary>
    ///     A class providing serialization of device event data.
    /// </summary>
    internal class XDeviceEventData
    {
        /// <summary>
        ///     XML element name for "device event id".
        /// </summary>
        const string DeviceEventIdElement = "DeviceEventID";

        /// <summary>
        ///     XML element name for "vitals".
        /// </summary>
        const string VitalsElement = "Vitals";

        /// <summary>
        ///     XML attribute name for "include waveform".
        /// </summary>
        const string IncludeWaveformAttribute = "IncludeWaveform";

        /// <summary>
        ///     The case event whose device data is handled.
        /// </summary>
        readonly XCaseEvent _caseEvent;

        /// <summary>
        ///    Creates an XDeviceEventData object.
        /// </summary>
        public XDeviceEventData(XCaseEvent caseEvent)
        {
            if (caseEvent == null)
            {
                throw new ArgumentNullException("caseEvent");
            }
            // Holds no state of its own: loading writes into this event and serializing reads from
            // it.
            _caseEvent = caseEvent;
        }

        /// <summary>
        ///     Loads the device data of the case event.
        /// </summary>
        /// <param name="element">
        ///     XML element from which to load.
        /// </param>
        public void LoadDeviceData(XElement element)
        {
            // IncludeWaveform is optional; when it is absent the flag is false.
            XAttribute includeWaveform = element.Attribute(IncludeWaveformAttribute);
            if (includeWaveform != null)
            {
                XYesNo xIncludeWaveform = new XYesNo(includeWaveform);
                // An attribute present but without a yes/no value also counts as false.
                _caseEvent.IncludeWaveform = xIncludeWaveform.Value.HasValue && xIncludeWaveform.Value.Value;
            }
            else
            {
                _caseEvent.IncludeWaveform = false;
            }

            // DeviceEventID is the one required child of the device data.
            XIntElementEntity deviceEventId = new XIntElementEntity(XmlHelper.GetRequiredElement(element, DeviceEventIdElement));
            _caseEvent.DeviceEventId = deviceEventId.Value;
            try
            {
                // Every RptKey child is parsed and appended to the event's existing keys. Any
                // failure while building them is rethrown as CaseXmlException with the original as
                // inner exception.
                _caseEvent.ReportKeys.AddRange(element.Elements("RptKey").Select(e => new XReportKey(e)));
            }
            catch (Exception e)
            {
                throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, Resources.NonLocalizableStrings.InvalidXmlReportKey, element.Value), e);
            }

            // Vitals is optional; without it no vitals are loaded.
            XElement vitals = element.Element(VitalsElement);
            if (vitals != null)
            {
                LoadVitals(vitals);
            }
        }

        /// <summary>
        ///     Creates an XML representation of the device data of the case event.
        /// </summary>
        /// <param name="elementName">
        ///     Name to be used for the root element.
        /// </param>
        /// <returns>
        ///     XML element containing an XML representation of _caseEvent.
        /// </returns>
        public XElement Serialize(XName elementName)
        {
            XElement rootElement = new XElement(elementName);
            // The IncludeWaveform attribute is always written, even when false.
            XYesNo includeWaveform = new XYesNo(IncludeWaveformAttribute, false) { Value = _caseEvent.IncludeWaveform };
            rootElement.Add(includeWaveform.ToXmlAttribute());
            XIntElementEntity deviceEventId = new XIntElementEntity(DeviceEventIdElement) { Value = _caseEvent.DeviceEventId };
            rootElement.Add(deviceEventId.ToXmlElement());

            // Report keys are written in list order, after DeviceEventID and before Vitals.
            foreach (XReportKey reportKey in _caseEvent.ReportKeys)
            {
                rootElement.Add(reportKey.ToXmlElement());
            }

            // Vitals is omitted when there are none, which loading reads back as no vitals. Vitals
            // are emitted in this fixed order whatever their insertion order, and only the types
            // listed here are written.
            if (_caseEvent.Vitals.Count > 0)
            {
                XElement vitals = new XElement(VitalsElement);
                SerializeVital(vitals, EventValue.CPRElapsedTime);
                SerializeVital(vitals, EventValue.AEDPulse);
                SerializeVital(vitals, EventValue.SinusPulse);
                SerializeVital(vitals, EventValue.CarotidPulse);
                SerializeVital(vitals, EventValue.FemoralPulse);
                SerializeVital(vitals, EventValue.WristPulse);
                SerializeVital(vitals, EventValue.Impedance);
                SerializeVital(vitals, EventValue.PressureCPR);
                SerializeVital(vitals, EventValue.EndTidalSYSALIO2);
                SerializeVital(vitals, EventValue.Bloodypressure);
                SerializeVital(vitals, EventValue.SPO2);
                SerializeVital(vitals, EventValue.ART);
                SerializeVital(vitals, EventValue.RespiratoryRate);
                SerializeVital(vitals, EventValue.NIBPDiastolic);
                SerializeVital(vitals, EventValue.NIBPSystolic);
                SerializeVital(vitals, EventValue.NIBPMean);
                SerializeVital(vitals, EventValue.NumberOfAEDPulses);
                SerializeVital(vitals, EventValue.Capnometry);
                SerializeVital(vitals, EventValue.Pressure);
                SerializeVital(vitals, EventValue.Flow);
                SerializeVital(vitals, EventValue.IVI);
                SerializeVital(vitals, EventValue.O2FlowRate);
                SerializeVital(vitals, EventValue.O2ConcentrationPulseOx);
                SerializeVital(vitals, EventValue.O2ConcentrationMixedGasDiluter);
                SerializeVital(vitals, EventValue.PlethWaveform);
                rootElement.Add(vitals);
            }
            return rootElement;
        }

        /// <summary>
        ///     Adds a vital value to parent element.
        /// </summary>
        /// <param name="rootElement">
        ///     Parent element.
        /// </param>
        /// <param name="vitalType">
        ///     Type of vital to add.
        /// </param>
        /// <remarks>
        ///     This method determines what XML vital type should be used.
        /// </remarks>
        void SerializeVital(XElement rootElement, EventValue vitalType)
        {
            XVital vitalValue;
            // A vital type the event does not hold produces no element.
            if (_caseEvent.Vitals.TryGetValue(vitalType, out vitalValue))
            {
                XVitalElement vitalElement = new XVitalElement(XmlEventHelper.ToXmlString(vitalType), vitalValue);
                rootElement.Add(vitalElement.ToXmlElement());
            }
        }

        /// <summary>
        ///     Loads the vital values from an XML element.
        /// </summary>
        /// <param name="element"></param>
        void LoadVitals(XElement element)
        {
            foreach (XElement vitalsElement in element.Elements())
            {
                // The element's local name selects the vital type; an unrecognized name stops the
                // whole load with CaseXmlException.
                EventValue vitalType = XmlEventHelper.ToDataModelVitalType(vitalsElement.Name.LocalName);
                if (vitalType == EventValue.Unknown)
                {
                    throw new CaseXmlException(string.Format(CultureInfo.InvariantCulture, Resources.NonLocalizableStrings.InvalidXmlReportKey, vitalsElement));
                }
                XVitalElement vitalElement = new XVitalElement(vitalsElement);
                XVital caseVital = _caseEvent.Vitals.CreateNew(vitalType);
                // The stored flag is the inverse of the element's IsInvalid flag.
                caseVital.IsValid = !vitalElement.IsInvalid;
                caseVital.RawValue = vitalElement.RawValue;
            }
        }
    }
}
