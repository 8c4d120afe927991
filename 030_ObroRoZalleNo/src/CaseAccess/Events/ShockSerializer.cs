/*
 * Converts shock event values to and from the "Shock" XML element. The waveform type is kept as an
 * XML attribute on that element, through the XShockWaveformType wrapper, and stored as an int
 * event value. Energy, sequence number, device data and provider are child data handled by the
 * base helpers. Serialize writes the waveform attribute first and falls back to
 * BiphasicTruncatedExponential when the case event has no waveform value.
 */
namespace ObroRo.ZalleNo.CaseAccess.Events
{
    using System;
    using System.Globalization;
    using System.Xml.Linq;
    using Interop.LifenetInterfaceDefs;
    using CodeStatDataModel.Entities.Enumerations;
    using CSS.ToolBox.ServiceLocator;
    using CSS.ToolBox.ServiceLocator.Abstract;

    /// <summary>
    /// Serializes a <see cref="Shock"> event.
    /// </summary>
    internal class ShockSerializer : CaseEventSerializer
    {
        private const string DataElementName = "Shock";
        private const string EnergyElement = "EnergyValue";
        private const string SequenceNumberElement = "SequenceNumber";
        private const string WaveFormTypeAttribute = "WaveformType";


        /// <summary>
        /// Initializes a new instance of the <see cref="ShockSerializer"/> class.
        /// </summary>
        /// <param name="caseEvent">The <see cref="XCaseEvent"/> to serialize.</param>
        public ShockSerializer(XCaseEvent caseEvent)
            : base(caseEvent, DataElementName)
        {
        }


        /// <summary>
        /// Loads the data for the specialized event from the specialized event
        /// <see cref="XElement"/>.
        /// </summary>
        /// <param name="eventElement">The specialized event <see cref="XElement"/>.</param>
        internal override void Load(XElement eventElement)
        {
            XElement dataElement = XmlHelper.GetRequiredElement(eventElement, ElementName);

            // The waveform comes from a required attribute, not a child element, and its enum is
            // stored as an int under WaveformType.
            XShockWaveformType waveform =
                new XShockWaveformType(XmlHelper.GetRequiredAttribute(dataElement, WaveFormTypeAttribute));
            XEventValue wf = CaseEvent.Values.CreateNew(EventValue.WaveformType);
            wf.IntValue = (int)waveform.WaveformType;

            LoadDeviceData(dataElement);
            // Energy is read into EnergyMeasured and the sequence number into SequenceNumber, both
            // as required ints.
            LoadRequiredIntValue(dataElement, EnergyElement, EventValue.EnergyMeasured);
            LoadProvider(dataElement);
            LoadRequiredIntValue(dataElement, SequenceNumberElement, EventValue.SequenceNumber);
        }


        /// <summary>
        /// Serializes the specialized event into an <see cref="XElement"/>.
        /// </summary>
        /// <returns>An <see cref="XElement"/> containing the serialized event data.</returns>
        internal override XElement Serialize()
        {
            XElement dataElement = new XElement(ElementName);

            // The wrapper starts with the attribute name and the fallback waveform. It is kept
            // only if the case event has no WaveformType value.
            XShockWaveformType waveform = new XShockWaveformType(
                WaveFormTypeAttribute,
                ShockWaveformType.BiphasicTruncatedExponential);

            if (CaseEvent.Values.ContainsKey(EventValue.WaveformType))
            {
                // The stored int is cast back to ShockWaveformType, matching the (int) cast in
                // Load.
                waveform.WaveformType = (ShockWaveformType)CaseEvent.Values[EventValue.WaveformType].IntValue;
            }
            else
            {
                waveform.WaveformType = ShockWaveformType.BiphasicTruncatedExponential;

                // An absent waveform is logged only at trace level, and serialization goes on with
                // the fallback.
                ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger
                    .LogTrace(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        Resources.NonLocalizableStrings.RequiredEventValueMissing,
                        EventValue.WaveformType,
                        CaseEvent.Type));
            }

            // The waveform must stay an attribute, because Load reads it with
            // GetRequiredAttribute.
            dataElement.Add(waveform.ToXmlAttribute());

            // Energy and sequence number are written with 0 passed as their default value.
            SerializeDeviceData(dataElement);
            AddRequiredValueElement(dataElement, EnergyElement, EventValue.EnergyMeasured, 0);
            AddProviderElement(dataElement);
            AddRequiredValueElement(dataElement, SequenceNumberElement, EventValue.SequenceNumber, 0);
            return dataElement;
        }
    }
}
