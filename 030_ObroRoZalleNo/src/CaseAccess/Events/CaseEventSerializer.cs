namespace ObroRo.ZalleNo.CaseAccess.Events {
    #region Using

    using System;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using ObroRo.ZalleNo.Exceptions;
    using ObroRo.Interop.LifenetInterfaceDefs;
    using ObroRo.CSS.ToolBox.ServiceLocator;
    using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
    using ObroRo.ZalleNo.Resources;

    #endregion

    /// <summary>
    /// Base class for event serialization and de-serialization
    /// </summary>
    internal abstract class CaseEventSerializer {
        private const string ProviderIdElement = "ProviderID";
        private const string DeviceEventDataElement = "DeviceEventData";
        private const string EventValueElement = "EventValue";

        /// <summary>
        /// Creates new event serializer
        /// </summary>
        /// <param name="caseEvent">The case event which must be serialized / de-serialized</param>
        /// <returns>Event serializer</returns>
        internal static CaseEventSerializer CreateSerializer(XCaseEvent caseEvent) {
            var xmlCategory = XmlEventHelper.GetXmlCategory(caseEvent.Type);

            var eventCategory = XmlEventHelper.GetXmlCategory(caseEvent.Type);

            // Each category maps to exactly one serializer. A new EventXmlCategory member needs a
            // case here, or loading and saving that event throws.
            switch (eventCategory) {
                case EventXmlCategory.GenericCaseEvent:
                    return new GenericCaseEventSerializer(caseEvent);
                case EventXmlCategory.DepartSceneTransport:
                    return new DepartSceneTransportSerializer(caseEvent);
                case EventXmlCategory.EnteredShock:
                    return new EnteredShockSerializer(caseEvent);
                case EventXmlCategory.ArriveDestinationTransport:
                    return new ArriveDestinationTransportSerializer(caseEvent);
                case EventXmlCategory.UserAnnotation:
                    return new UserAnnotationSerializer(caseEvent);
                case EventXmlCategory.CPRAnnotation:
                    return new CPRAnnotationSerializer(caseEvent);
                case EventXmlCategory.CPREvent:
                    return new CPREventSerializer(caseEvent);
                case EventXmlCategory.GenericDeviceEvent:
                    return new GenericDeviceEventSerializer(caseEvent);
                case EventXmlCategory.Medication:
                    return new MedicationSerializer(caseEvent);
                case EventXmlCategory.Procedure:
                    return new ProcedureSerializer(caseEvent);
                case EventXmlCategory.AlarmHigh:
                    // Alarm categories share one serializer and differ only in the two EventValue
                    // arguments. The temperature categories pass the same pairs as the IP ones.
                    return new AlarmSerializer(caseEvent, EventValue.HighAlarmState, EventValue.UnknownValue);
                case EventXmlCategory.AlarmLow:
                    return new AlarmSerializer(caseEvent, EventValue.LowAlarmState, EventValue.UnknownValue);
                case EventXmlCategory.AlarmHighIP:
                    return new AlarmSerializer(caseEvent, EventValue.HighAlarmState, EventValue.InterpretiveAlarmState);
                case EventXmlCategory.AlarmHighTemperature:
                    return new AlarmSerializer(caseEvent, EventValue.HighAlarmState, EventValue.InterpretiveAlarmState);
                case EventXmlCategory.AlarmLowIP:
                    return new AlarmSerializer(caseEvent, EventValue.LowAlarmState, EventValue.InterpretiveAlarmState);
                case EventXmlCategory.AlarmLowTemperature:
                    return new AlarmSerializer(caseEvent, EventValue.LowAlarmState, EventValue.InterpretiveAlarmState);
                case EventXmlCategory.DeviceAnnotation:
                    return new DeviceAnnotationSerializer(caseEvent);
                case EventXmlCategory.IPLabelChange:
                    // Label changes pass the change value first and the label value second.
                    return new LabelChangeSerializer(caseEvent, EventValue.HRInterpretationChange,
                                                     EventValue.HRInterpretationLabel);
                case EventXmlCategory.TemperatureLabelChange:
                    return new LabelChangeSerializer(caseEvent, EventValue.TemperatureInterpretationChange,
                                                     EventValue.TemperatureInterpretationLabel);
                case EventXmlCategory.SequencedEvent:
                    return new SequencedEventSerializer(caseEvent);
                case EventXmlCategory.Shock:
                    return new ShockSerializer(caseEvent);
                case EventXmlCategory.Transmit:
                    return new TransmitSerializer(caseEvent);
                case EventXmlCategory.TransmitFailed:
                    return new TransmitFailedSerializer(caseEvent);
                case EventXmlCategory.CPRState:
                    return new CPRStateSerializer(caseEvent);
                case EventXmlCategory.SpMetAdvisory:
                    return new SpMetAdvisorySerializer(caseEvent);
                case EventXmlCategory.SpCOAdvisory:
                    return new SpCOAdvisorySerializer(caseEvent);

                case EventXmlCategory.ReplaceBatteryX:
                    return new ReplaceBatteryXSerializer(caseEvent);
                case EventXmlCategory.TCPRBatteryLow:
                    return new TCPRBatteryLowSerializer(caseEvent);
                case EventXmlCategory.TCPRBackpadOutOfPositionDetected:
                    return new TCPRBackpadOutOfPositionDetectedSerializer(caseEvent);
                case EventXmlCategory.TCPRSystemStateChange:
                    return new TCPRSystemStateChangeSerializer(caseEvent);
                case EventXmlCategory.TCPRServiceCode:
                    return new TCPRServiceCodeSerializer(caseEvent);
                case EventXmlCategory.TCPRCrcModuleCheckFailed:
                    return new TCPRCrcModuleCheckFailedSerializer(caseEvent);
                case EventXmlCategory.TCPRFlashManagerQueueOverrun:
                    return new TCPRFlashManagerQueueOverrunSerializer(caseEvent);
                case EventXmlCategory.TCPRRtcEventGetOrSetTime:
                    return new TCPRRtcEventGetOrSetTimeSerializer(caseEvent);
                case EventXmlCategory.TCPRMainLoopOverrun:
                    return new TCPRMainLoopOverrunSerializer(caseEvent);
                case EventXmlCategory.TCPRDspRecoveryAttempt:
                    return new TCPRDspRecoveryAttemptSerializer(caseEvent);
                case EventXmlCategory.TCPRAssertDetected:
                    return new TCPRAssertDetectedSerializer(caseEvent);

                case EventXmlCategory.AccessoryLowBattery:
                    return new AccessoryLowBatterySerializer(caseEvent);
                case EventXmlCategory.ButtonEvent:
                    return new ButtonEventSerializer(caseEvent);
                case EventXmlCategory.VoicePromptLanguage:
                    return new VoicePromptLanguageEventSerializer(caseEvent);
                default:
                    // Throwing stops the whole load or save instead of silently dropping an event
                    // of an unmapped category.
                    throw new CaseXmlException(
                        string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.CannotCreateSerializerForCategory,
                                      xmlCategory));
            }
        }

        protected CaseEventSerializer(XCaseEvent caseEvent, XName elementName) {
            // elementName is not checked here. A null name only fails later, when an element is
            // built with it.
            if (caseEvent == null) {
                throw new ArgumentNullException("caseEvent");
            }

            CaseEvent = caseEvent;
            ElementName = elementName;
        }

        /// <summary>
        /// Fills CaseEvent from the event's own XML element.
        /// </summary>
        internal abstract void Load(XElement eventElement);
        /// <summary>
        /// Builds an element named ElementName from CaseEvent.
        /// </summary>
        internal abstract XElement Serialize();

        /// <summary>
        /// Gets name of element used for serialization
        /// </summary>
        internal XName ElementName { get; private set; }
        /// <summary>
        /// Gets the object that is serialized/de-serialized by the current instance of the serializer
        /// </summary>
        protected XCaseEvent CaseEvent { get; private set; }

        /// <summary>
        /// Reads event's provider ID from the element and assigns the value to the current event if the provider exists in the case
        /// </summary>
        /// <param name="dataElement">Xml element which contains serialized data</param>
        protected void LoadProvider(XElement dataElement) {
            var providerIdElement = dataElement.Element(ProviderIdElement);

            if (providerIdElement != null) {
                // Providers must already be in the case before its events load. Otherwise every
                // provider reference is treated as unknown.
                if (CaseEvent.ParentCase.EventProviders.ContainsKey(providerIdElement.Value)) {
                    CaseEvent.ProviderId = providerIdElement.Value;
                } else {
                    // An unknown ID only produces a warning. The event gets no provider and the
                    // load continues.
                    ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.LogWarning(
                        string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.UnknownProviderId,
                                      providerIdElement.Value));
                }
            }
        }
        /// <summary>
        /// Fills the current event with event values de-serialized from the Xml element
        /// </summary>
        /// <param name="element">Xml element which contains serialized event values</param>
        protected void LoadValues(XElement element) {
            foreach (var eventValueElement in element.Elements(EventValueElement)) {
                var eventValue = new XEventValue(eventValueElement, CaseEvent);

                CaseEvent.Values.Add(eventValue);
            }
        }
        /// <summary>
        /// If specified XML element exists then string value converted to event value and assigned to the current event
        /// </summary>
        /// <param name="root">Xml element which contains xml elements specific to event data</param>
        /// <param name="dataElementName">Name of optional element</param>
        /// <param name="valueType">The value type which must be converted to string value inside XML element</param>
        protected void LoadOptionalStringValue(XElement root, XName dataElementName, EventValue valueType) {
            var dataElement = root.Element(dataElementName);

            if (dataElement != null) {
                var eventValue = CaseEvent.Values.CreateNew(valueType);
                
                // The text is taken verbatim. An empty element gives an empty string, not a
                // missing value.
                eventValue.StringValue = dataElement.Value;
            }
        }
        /// <summary>
        /// If specified XML element exists then the element is converted to integer value and assigned to the event
        /// </summary>
        /// <param name="root">Xml element which contains xml elements specific to event data</param>
        /// <param name="dataElementName">Name of optional element</param>
        /// <param name="valueType">The value type which must be converted to integer value inside XML element</param>
        protected XEventValue LoadOptionalIntValue(XElement root, XName dataElementName, EventValue valueType) {
            var dataElement = root.Element(dataElementName);

            if (dataElement != null) {
                // Parsing comes first, so a malformed number throws before any event value is
                // created.
                var elementEntity = new XIntElementEntity(dataElement);
                var eventValue = CaseEvent.Values.CreateNew(valueType);

                eventValue.IntValue = elementEntity.Value;

                return eventValue;
            }

            // Null tells the caller the element was absent, as distinct from a stored zero.
            return null;
        }
        /// <summary>
        /// If specified XML element exists then the element is converted to Bool value and assigned to the event
        /// </summary>
        /// <param name="root">Xml element which contains xml elements specific to event data</param>
        /// <param name="dataElementName">Name of optional element</param>
        /// <param name="valueType">The value type which must be converted to Bool value inside XML element</param>
        protected XEventValue LoadOptionalBooleanValue(XElement root, XName dataElementName, EventValue valueType) {
            var dataElement = root.Element(dataElementName);

            if (dataElement != null) {
                var elementEntity = new XIntElementEntity(dataElement);
                var eventValue = CaseEvent.Values.CreateNew(valueType);

                // Any non-zero integer, including a negative one, reads as true. Only 0 reads as
                // false.
                eventValue.BooleanValue = elementEntity.Value != 0;

                return eventValue;
            }

            return null;
        }
        /// <summary>
        /// Finds required XML element and converts the value into bool value then assigns the value to the
        /// event value identified by value type
        /// </summary>
        /// <param name="root">Xml element which contains required XML element</param>
        /// <param name="dataElementName">Name of required element</param>
        /// <param name="valueType">The value type which must be converted to Bool value inside XML element</param>
        protected XEventValue LoadRequiredBooleanValue(XElement root, XName dataElementName, EventValue valueType) {
            var result = CaseEvent.Values.CreateNew(valueType);
            var dataElement = XmlHelper.GetRequiredElement(root, dataElementName);
            var elementEntity = new XIntElementEntity(dataElement);

            // Any non-zero integer reads as true.
            result.BooleanValue = elementEntity.Value != 0;

            return result;
        }
        /// <summary>
        /// Finds required XML element and assigns value of the element to the
        /// event value identified by value type
        /// </summary>
        /// <param name="root">Xml element which contains required XML element</param>
        /// <param name="dataElementName">Name of required element</param>
        /// <param name="valueType">Event value type</param>
        protected XEventValue LoadRequiredStringValue(XElement root, XName dataElementName, EventValue valueType) {
            var result = CaseEvent.Values.CreateNew(valueType);
            var dataElement = XmlHelper.GetRequiredElement(root, dataElementName);

            result.StringValue = dataElement.Value;
 
            return result;
        }
        /// <summary>
        /// Finds required XML element and converts the value into int value then assigns the value to the
        /// event value identified by value type
        /// </summary>
        /// <param name="root">Xml element which contains required XML element</param>
        /// <param name="dataElementName">Name of required element</param>
        /// <param name="valueType">The value type which must be converted to int value inside XML element</param>
        protected void LoadRequiredIntValue(XElement root, XName dataElementName, EventValue valueType) {
            var result = CaseEvent.Values.CreateNew(valueType);
            var dataElement = XmlHelper.GetRequiredElement(root, dataElementName);
            var elementEntity = new XIntElementEntity(dataElement);

            result.IntValue = elementEntity.Value;
        }
        /// <summary>
        /// If current event has provider id then the id will be added to parent XML element
        /// </summary>
        /// <param name="parent">Xml element where provider id should be added</param>
        protected void AddProviderElement(XElement parent) {
            // Null and empty both leave the element out, so a reload never assigns ProviderId from
            // it.
            if (!string.IsNullOrEmpty(CaseEvent.ProviderId)) {
                parent.Add(new XElement(ProviderIdElement, CaseEvent.ProviderId));
            }
        }
        /// <summary>
        /// Takes event values from current event and adds them into parent XML element
        /// </summary>
        /// <param name="parent">XML element where all serialized events should be added</param>
        protected void AddValueElements(XElement parent) {
            var allEventValues = CaseEvent.Values;

            foreach (XEventValue eventValue in allEventValues) {
                // Elements are written in the enumeration order of CaseEvent.Values.
                parent.Add(eventValue.ToXmlElement());
            }
        }
        /// <summary>
        /// If the XML element contains device event data then the data is loaded into the current event, otherwise this method
        /// does nothing
        /// </summary>
        /// <param name="dataElement">Xml element which may contain device event data</param>
        protected void LoadDeviceData(XElement dataElement) {
            XElement deviceEventDataElement = dataElement.Element(DeviceEventDataElement);

            if (deviceEventDataElement == null) {
                // Missing device data is not an error. The event is simply left without it.
                return;
            }
            var newEventDevice = new XDeviceEventData(CaseEvent);
            newEventDevice.LoadDeviceData(deviceEventDataElement);
        }
        protected void SerializeDeviceData(XElement parent) {
            var deviceEventData = new XDeviceEventData(CaseEvent);

            // XContainer.Add ignores null, so a null result from Serialize adds nothing.
            parent.Add(deviceEventData.Serialize(DeviceEventDataElement));
        }
        /// <summary>
        /// Adds value into parent element with specified name. If event doesn't have such value added
        /// then specified default value will be added into parent element
        /// </summary>
        /// <param name="parent">Xml element where serialized value should be added</param>
        /// <param name="name">Name of element which will be used for serialization</param>
        /// <param name="valueType">Event value which must be added into parent element</param>
        /// <param name="defaultValue">Default value which will be serialized if the current event doesn't contains this value</param>
        protected void AddRequiredValueElement(XElement parent, XName name, EventValue valueType, object defaultValue) {
            if (CaseEvent.Values.ContainsKey(valueType)) {
                // The value is written with ToString, so the matching load must parse that same
                // text form.
                parent.Add(new XElement(name, CaseEvent.Values[valueType].ToString()));
            } else {
                ApplicationWideServices.Lookup<IEventLoggingService>().EventLogger.
                    LogError(
                        String.Format(CultureInfo.InvariantCulture,
                                      NonLocalizableStrings.RequiredEventValueMissing, valueType,
                                      CaseEvent.Type));

                // The default is still written so the required element is present in the output.
                // The missing value is only logged.
                parent.Add(new XElement(name, defaultValue));
            }
        }
        /// <summary>
        /// Adds value into parent element with specified name. If event doesn't have such value then
        /// this method does nothing
        /// </summary>
        /// <param name="parent">Xml element where serialized value should be added</param>
        /// <param name="name">Name of element which will be used for serialization</param>
        /// <param name="valueType">Event value which must be added into parent element</param>
        protected void AddOptionalValueElement(XElement parent, XName name, EventValue valueType) {
            if (CaseEvent.Values.ContainsKey(valueType)) {
                // A missing value produces no element at all.
                parent.Add(new XElement(name, CaseEvent.Values[valueType].ToString()));
            }
        }
    }
}
