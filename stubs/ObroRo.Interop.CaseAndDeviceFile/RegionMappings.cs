// Stand-in for ObroRo.Interop.CaseAndDeviceFile (interop of the native case-file and device-episode component):
// the region mappings of a report (which samples of which lead belong to which display region).
using System.Linq;
using System.Xml.Linq;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.CaseAndDeviceFile
{
    internal sealed class RegionMappings : ComCollection<RegionMapping>, IRegionMappings
    {
        public IRegionMapping this[int index]
        {
            get { return ItemAt(index); }
        }

        public IRegionMapping Add(int startSample, int numberOfSamples, short leadId, short regionNumber, short sequence)
        {
            var mapping = new RegionMapping
            {
                StartSample = startSample,
                NumberOfSamples = numberOfSamples,
                LeadID = leadId,
                RegionNumber = regionNumber,
                Sequence = sequence
            };
            Items.Add(mapping);
            return mapping;
        }

        public XElement ToXml()
        {
            return new XElement("RegionMappings", Items.Select(m => PlainFormat.WriteProperties(m, new XElement("RegionMapping"))));
        }

        public void ReadXml(XElement element)
        {
            if (element == null)
            {
                return;
            }
            foreach (var mappingElement in element.Elements("RegionMapping"))
            {
                var mapping = new RegionMapping();
                PlainFormat.ReadProperties(mapping, mappingElement);
                Items.Add(mapping);
            }
        }
    }

    internal sealed class RegionMapping : IRegionMapping
    {
        public short LeadID { get; set; }

        public short RegionNumber { get; set; }

        public short Sequence { get; set; }

        public int StartSample { get; set; }

        public int NumberOfSamples { get; set; }
    }
}
