// Stand-in for ObroRo.Interop.CaseAndDeviceFile (interop of the native case-file and device-episode component):
// the filtered reports of a report, one per ECG filter id. A new one (AddTemplate) has the report's leads,
// settings and segments with empty streams, for the filter's output; annotations mark what the filter did.
using System;
using System.Linq;
using System.Xml.Linq;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.CaseAndDeviceFile
{
    internal sealed class FilteredReports : ComCollection<FilteredReport>, IFilteredReports
    {
        private readonly Report _report;

        public FilteredReports(Report report)
        {
            _report = report;
        }

        public IFilteredReport GetItemByFilterID(string filterId)
        {
            return Items.FirstOrDefault(r => r.FilterID == filterId);
        }

        public IFilteredReport AddTemplate(string filterId, string filterName, string filterVersion)
        {
            var filteredReport = new FilteredReport(_report, ((Waveforms)_report.Waveforms()).CopyLayout())
            {
                FilterID = filterId,
                FilterName = filterName,
                FilterVersion = filterVersion
            };
            Items.Add(filteredReport);
            return filteredReport;
        }

        public void RemoveByFilterID(string filterId)
        {
            Items.RemoveAll(r => r.FilterID == filterId);
        }

        public void Remove(IFilteredReport filteredReport)
        {
            Items.Remove((FilteredReport)filteredReport);
        }

        public XElement ToXml()
        {
            return new XElement("FilteredReports", Items.Select(r => r.ToXml()));
        }

        public void ReadXml(XElement element)
        {
            if (element == null)
            {
                return;
            }
            foreach (var reportElement in element.Elements("FilteredReport"))
            {
                var filteredReport = new FilteredReport(_report, Waveforms.FromXml(reportElement.Element("Waveforms")));
                PlainFormat.ReadProperties(filteredReport, reportElement);
                filteredReport.Annotations.ReadXml(reportElement.Element("FilterAnnotations"));
                Items.Add(filteredReport);
            }
        }
    }

    internal sealed class FilteredReport : IFilteredReport
    {
        private readonly Waveforms _waveforms;

        public FilteredReport(Report report, Waveforms waveforms)
        {
            _waveforms = waveforms;
            Annotations = new FilterAnnotations(report);
        }

        public string FilterID { get; set; }

        public string FilterName { get; set; }

        public string FilterVersion { get; set; }

        public IWaveforms Waveforms
        {
            get { return _waveforms; }
        }

        public IFilterAnnotations FilterAnnotations
        {
            get { return Annotations; }
        }

        internal FilterAnnotations Annotations { get; private set; }

        public XElement ToXml()
        {
            var element = PlainFormat.WriteProperties(this, new XElement("FilteredReport"));
            element.Add(_waveforms.ToXml(), Annotations.ToXml());
            return element;
        }
    }

    internal sealed class FilterAnnotations : ComCollection<FilterAnnotation>, IFilterAnnotations
    {
        private readonly Report _report;

        public FilterAnnotations(Report report)
        {
            _report = report;
        }

        public IFilterAnnotation Add(DateTime dateTime, string description)
        {
            var annotation = new FilterAnnotation { DateTime = dateTime, Description = description };
            Items.Add(annotation);
            return annotation;
        }

        /// <summary>The time is the report's power-on time plus the sample's offset (sampleRate in millihertz).</summary>
        public IFilterAnnotation AddBySampleNumber(int sampleNumber, int sampleRate, string description)
        {
            return Add(_report.PowerOnDateTime.AddSeconds(sampleNumber / (sampleRate / 1000.0)), description);
        }

        public XElement ToXml()
        {
            return new XElement("FilterAnnotations", Items.Select(a => PlainFormat.WriteProperties(a, new XElement("FilterAnnotation"))));
        }

        public void ReadXml(XElement element)
        {
            if (element == null)
            {
                return;
            }
            foreach (var annotationElement in element.Elements("FilterAnnotation"))
            {
                var annotation = new FilterAnnotation();
                PlainFormat.ReadProperties(annotation, annotationElement);
                Items.Add(annotation);
            }
        }
    }

    internal sealed class FilterAnnotation : IFilterAnnotation
    {
        public DateTime DateTime { get; set; }

        public string Description { get; set; }
    }
}
