using System.Xml.Linq;
using ObroRo.Interop.CaseAccess;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ZalleNo.CaseAccess.Events
{
    /// <summary>
    /// Serializer for the VoicePromptLanguage event.
    /// </summary>
    internal class VoicePromptLanguageEventSerializer : CaseEventSerializer
    {
        /// <summary>
        /// VoicePromptLanguage and LanguageRegion are the XML names in saved case data. Renaming
        /// either changes what Load looks for in existing files.
        /// </summary>
        private const string DataElementName = "VoicePromptLanguage";
        private const string LanguageRegionElement = "LanguageRegion";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="caseEvent"></param>
        public VoicePromptLanguageEventSerializer(XCaseEvent caseEvent)
            : base(caseEvent, DataElementName)
        {
        }

        /// <summary>
        /// Method to load data into data ARI object.
        /// </summary>
        /// <param name="eventElement"></param>
        internal override void Load(XElement eventElement)
        {
            var element = XmlHelper.GetRequiredElement(eventElement, ElementName);
            LoadDeviceData(element);
            LoadProvider(element);
            // The language region is kept as a string, unlike the integer values of the other
            // event serializers. The order matches Serialize: device data, provider, language.
            LoadRequiredStringValue(element, LanguageRegionElement, EventValue.VOICE_PROMPT_LANGUAGE_NAME);
        }

        /// <summary>
        /// Method to serialize the data from ARI object into xml format.
        /// </summary>
        /// <returns>XElement object containing the serialized data.</returns>
        internal override XElement Serialize()
        {
            var element = new XElement(ElementName);
            SerializeDeviceData(element);
            AddProviderElement(element);
            // The same AddRequiredValueElement used for integer values writes this string, under
            // the key Load fills.
            AddRequiredValueElement(element, LanguageRegionElement, EventValue.VOICE_PROMPT_LANGUAGE_NAME, 0);
            return element;
        }
    }
}
