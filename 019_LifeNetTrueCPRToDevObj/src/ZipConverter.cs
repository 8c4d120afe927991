/*
 * Converts a zipped TrueCPR package by handing its log entry to Converter and enriching the result
 * with device details from an XML entry. ProcessFile takes the single entries that ZippedData
 * selects for "tcr" and "tcx", converts the first one, and moves the resulting episodes into
 * DeviceEpisodes. Every TrueCPR session episode then gets its associated device from the second
 * file. Directory input is rejected.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using ObroRo.ConverterBase;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace LifeNetTrueCPRToDevObj
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces(typeof(IConverter))]
    [ProgId("RS10v1TrueCPRToDevObj.TCZConverter")]
    [Guid("2146454B-0487-42F6-80B7-E6E2DD6C0109")]
    public class ZipConverter : PDOConverter
    {
        protected override void ProcessDirectory(DirectoryInfo directory)
        {
            throw new System.NotSupportedException();
        }

        protected override void ProcessFile(FileInfo fileInfo)
        {
            using (var zippedData = new ZippedData(fileInfo))
            {
                var logFile = zippedData.GetSingleFile("tcr");
                var deviceFile = zippedData.GetSingleFile("tcx");

                using (var converter = new Converter())
                {
                    converter.ConvertFile(logFile.FullName);
                    DeviceEpisodes.AddRange(converter.DetachEpisodes());

                    // The loop covers every episode in DeviceEpisodes, not only the ones just
                    // added. System episodes are left without an associated device.
                    foreach (var deviceEpisode in DeviceEpisodes)
                    {
                        if (deviceEpisode.Report().ReportType == ReportType.REPORT_TYPE_TRUE_CPR)
                        {
                            AddAssociatedDevice(deviceEpisode, deviceFile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The XML file is opened and parsed again on each call. Nothing is set unless the
        /// document's root element is AssociatedDevice. Each of Model, SerialNumber and DeviceID is
        /// copied only when that child element is present, so missing children leave the existing
        /// value unchanged.
        /// </summary>
        private static void AddAssociatedDevice(IDeviceEpisode deviceEpisode, FileInfo deviceXmlFile)
        {
            using (var stream = deviceXmlFile.OpenRead())
            {
                var doc = XDocument.Load(stream);
                var elt = doc.Element("AssociatedDevice");
                if (elt == null)
                {
                    return;
                }
                XElement descendant = elt.Element("Model");
                if (descendant != null)
                {
                    deviceEpisode.AssociatedDevice.Model = descendant.Value;
                }
                descendant = elt.Element("SerialNumber");
                if (descendant != null)
                {
                    deviceEpisode.AssociatedDevice.SerialNumber = descendant.Value;
                }
                descendant = elt.Element("DeviceID");
                if (descendant != null)
                {
                    deviceEpisode.AssociatedDevice.DeviceID = descendant.Value;
                }
            }
        }
    }
}
