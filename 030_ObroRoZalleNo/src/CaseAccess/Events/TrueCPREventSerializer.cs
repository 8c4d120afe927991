using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
    /// <summary>
    /// A base class for true CPR event serializer classes.
    /// </summary>
    internal abstract class TrueCPREventSerializer : CaseEventSerializer
    {
        /// <summary>
        /// True CPR events do not all poses time more precise than milliseconds, so one error in calculations is OK.
        /// </summary>
        static readonly TimeSpan TimeEpsilon = TimeSpan.FromMilliseconds(1);

        /// <summary>
        /// XML element name for the value element.
        /// </summary>
        readonly XName _valueElementName;

        /// <summary>
        /// The EventValue type to load value from.
        /// </summary>
        readonly EventValue _valueType;

        /// <summary>
        /// Constructs an instance of a serializer.
        /// </summary>
        /// <param name="caseEvent">The case event for which a serializer class is created.</param>
        /// <param name="elementName">The XML element name for the serializer class.</param>
        /// <param name="valueElementName">The XML element name for the value element.</param>
        /// <param name="valueType">The event EventValue type to load value from.</param>
        protected TrueCPREventSerializer(XCaseEvent caseEvent, XName elementName, XName valueElementName, EventValue valueType)
            : base(caseEvent, elementName)
        {
            if (valueElementName == null)
            {
                throw new ArgumentNullException("valueElementName");
            }
            _valueElementName = valueElementName;
            _valueType = valueType;
        }

        /// <summary>
        /// Loads the case event from an event element.
        /// </summary>
        /// <param name="eventElement">The element to load case event from.</param>
        internal sealed override void Load(XElement eventElement)
        {
            // Two layouts are read. In the older one, data sits under GenericDeviceEvent and the
            // value comes only from the device recording. In the newer one, data sits under this
            // serializer's element with a required value element.
            bool newFormat = false;
            XElement caseEventElement = eventElement.Element("GenericDeviceEvent");
            if (caseEventElement == null)
            {
                // When neither element is present, this required lookup is the one that fails.
                caseEventElement = XmlHelper.GetRequiredElement(eventElement, ElementName);
                newFormat = true;
            }

            LoadDeviceData(caseEventElement);
            LoadProvider(caseEventElement);

            if (newFormat)
            {
                LoadRequiredIntValue(caseEventElement, _valueElementName, _valueType);
            }
            else
            {
                // Report keys and their device events are scanned in order; the first event with
                // the same type and a time within TimeEpsilon ends the search. If nothing matches,
                // or the event time is null, no value is created.
                foreach (XReportKey reportKey in CaseEvent.ReportKeys)
                {
                    foreach (IEvent deviceEvent in CaseEvent.ParentCase.CaseAccessor.GetDeviceEpisode(reportKey.Value).Events())
                    {
                        if (deviceEvent.Type == CaseEvent.Type && CaseEvent.Time.DateTime != null
                            && (deviceEvent.DateTime - CaseEvent.Time.DateTime.Value).Duration() < TimeEpsilon)
                        {
                            // A matching event whose value is missing or not IConvertible still
                            // ends the search, with no value created.
                            IConvertible iConvertible = deviceEvent.GetValue(_valueType) as IConvertible;
                            if (iConvertible != null)
                            {
                                XEventValue value = CaseEvent.Values.CreateNew(_valueType);
                                value.IntValue = iConvertible.ToInt32(CultureInfo.InvariantCulture);
                            }

                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Serializes a case event into an XML element.
        /// </summary>
        /// <returns>The XML element containing the serialized case event.</returns>
        internal sealed override XElement Serialize()
        {
            XElement rootElement = new XElement(ElementName);

            SerializeDeviceData(rootElement);
            AddProviderElement(rootElement);
            // Always writes the newer layout, so a file loaded in the older layout is saved in the
            // newer one.
            AddRequiredValueElement(rootElement, _valueElementName, _valueType, 0);
            return rootElement;
        }
    }

}
