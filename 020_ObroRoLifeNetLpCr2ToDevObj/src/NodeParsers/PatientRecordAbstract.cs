using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetLpCr2ToDevObj.Enumerations;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;
using System;
using System.Collections.Generic;
using System.Xml;

namespace ObroRo.LifeNetLpCr2ToDevObj.NodeParsers
{
    /// <summary>The PatientRecordAbstract node</summary>
    /// <remarks>
    /// This node lies at the top level of the source file.
    /// It stores the waveform definitions, and contains the child nodes
    /// that store the data of interest to us - the events.
    /// Some child nodes may be parsed by this class; some by classes
    /// that pass us as a parameter.
    /// </remarks>
    class PatientRecordAbstract : XmlNodeParser
    {
        private readonly TimeZoneInfo _timeZone;

        private readonly IDevice _device;
        private readonly IReport _report;
        private readonly IEventTemplates _eventTemplates;

        /// <summary>
        /// The list of leads we encounter, to be added to the device record
        /// </summary>
        public IList<LeadDefinition> Leads { get; private set; }
        
        /// <summary>
        /// The list of waveform templates that we encounter, to be
        /// added to the device record
        /// </summary>
        public IList<EventWaveformTemplate> EventWaveformTemplates { get; private set; }

        /// <summary>
        /// The list of variable waveform templates that we encounter. These don't get added
        /// to the event templates collection because the event waveform isn't the kind of
        /// output that Rose typically deals with.
        /// </summary>
        public IList<EventWaveformTemplate> VariableEventWaveformTemplates { get; private set; }

        /// <summary>
        /// The device, report and event templates are fetched once here, and every parsed value
        /// below is written straight into those objects.
        /// </summary>
        public PatientRecordAbstract(IDeviceEpisode deviceEpisode, TimeZoneInfo timeZone)
        {
            _timeZone = timeZone;

            _device = deviceEpisode.Device();
            _report = deviceEpisode.Report();
            _eventTemplates = deviceEpisode.EventTemplates();

            Leads = new List<LeadDefinition>();
            EventWaveformTemplates = new List<EventWaveformTemplate>();
            VariableEventWaveformTemplates = new List<EventWaveformTemplate>();
        }
        
        protected override bool ParseElement(XmlReader xmlReader)
        {
            switch (xmlReader.Name)
            {
                case "DeviceModel":
                    var model = xmlReader.ReadElementContentAsString();
                    // Only the exact string "Galileo" is renamed to "LPCR2"; any other model
                    // string is stored unchanged, and Model and ModelType always get the same
                    // value.
                    if (model == "Galileo")
                    {
                        model = "LPCR2";
                    }
                    _device.Model = model;
                    _device.ModelType = model;
                    break;
                case "DeviceSerialNumber":
                    var serialNumber = xmlReader.ReadElementContentAsString();
                    _device.SerialNumber = serialNumber;
                    _device.DeviceDescription = serialNumber;
                    break;
                case "DeviceConfigurationString":
                    // The DCS is copied over exactly as the device uploaded it.
                    _device.Configuration().ConfigString = xmlReader.ReadElementContentAsString();
                    break;
                case "PowerOnDateTime":
                    // The value is normalised to UTC first because TimeZoneInfo.ConvertTimeFromUtc
                    // rejects a DateTime whose Kind is Local.
                    var powerOnTime = xmlReader.ReadElementContentAsDateTime().ToUniversalTime();
                    _report.PowerOnDateTime = TimeZoneInfo.ConvertTimeFromUtc(powerOnTime, _timeZone);
                    break;
                case "TimeDifferential":
                    var timeDifferential = xmlReader.ReadElementContentAsTimeSpan();
                    // The correction is the negated differential, so a differential of 2 hours
                    // becomes -2/24 = -0.0833 days.
                    _report.DeviceTimeCorrection_days = -timeDifferential.TotalDays;
                    break;
                case "WaveformInformation":
                    // Lead children of WaveformInformation are handled by ParseWaveformInformation
                    // below.
                    xmlReader.ParseSubelements(ParseWaveformInformation);
                    break;
                case "EventWaveformTemplate":
                    var template = new EventWaveformTemplate();
                    template.Parse(xmlReader);
                    // Per LIFE 1405, variable templates may be present and shouldn't
                    // be added.
                    if (template.Variable)
                    {
                        VariableEventWaveformTemplates.Add(template);
                    }
                    else
                    {
                        // Each non-variable template is registered with the episode's event
                        // templates and also added to EventWaveformTemplates, so both grow
                        // together here. The sample counts are cast to int and the last two
                        // arguments are always zero.
                        _eventTemplates.Add(
                            (int) template.NumberOfSamplesPrior,
                            (int) template.NumberofSamplesPost,
                            0,
                            0);
                        EventWaveformTemplates.Add(template);
                    }
                    break;
                default:
                    // Returning false means this class did not handle the element.
                    return false;
            }

            return true;
        }

        /// <summary>The parse method for the WaveformInformation child node</summary>
        /// <param name="xmlReader"></param>
        /// <returns>Whether or not to continue walking this tree of XML reader</returns>
        private bool ParseWaveformInformation(XmlReader xmlReader)
        {            
            switch (xmlReader.Name)
            {
                case "Lead":
                    var lead = new LeadDefinition();
                    lead.Parse(xmlReader);
                    Leads.Add(lead);
                    break;
                default:
                    // Only Lead elements are taken from WaveformInformation; anything else is
                    // reported as unhandled.
                    return false;
            }
            return true;
        }
    }
}
