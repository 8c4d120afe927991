using System.Xml.Linq;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.Interop.CaseAccess;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
    /// <summary>
    /// Serializer class for SpCOAdvisory event
    /// </summary>
    internal class SpCOAdvisorySerializer : CaseEventSerializer
    {
        /// <summary>
        /// SpCOAdvisory is the XML element name that both Load and Serialize use. Saved case data
        /// carries this name, so renaming it changes what Load looks for in existing files.
        /// </summary>
        private const string DataElementName = "SpCOAdvisory";
        private const string ThresholdElement = "Threshold";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="caseEvent"></param>
        public SpCOAdvisorySerializer(XCaseEvent caseEvent)
            : base(caseEvent, DataElementName)
        {
        }

        /// <summary>
        /// Method to load data into data ARI object.
        /// </summary>
        /// <param name="eventElement"></param>
        internal override void Load(XElement eventElement)
        {
            // Load reads the children in the order Serialize writes them: device data, threshold,
            // then provider.
            XElement element = XmlHelper.GetRequiredElement(eventElement, ElementName);
            LoadDeviceData(element);
            LoadRequiredIntValue(element, ThresholdElement, EventValue.SPCO_THRESHOLD);
            LoadProvider(element);
        }

        /// <summary>
        /// Method to serialize the data from ARI object into xml format.
        /// </summary>
        /// <returns>XElement object containing the serialized data.</returns>
        internal override XElement Serialize()
        {
            XElement element = new XElement(ElementName);
            SerializeDeviceData(element);
            // This must stay the key Load fills. Otherwise the threshold written back is not the
            // one that was loaded.
            AddRequiredValueElement(element, ThresholdElement, EventValue.SPCO_THRESHOLD, 0);            
            AddProviderElement(element);
            return element;
        }
    }
}
