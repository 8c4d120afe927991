// Stand-in for ObroRo.Interop.CaseAndDeviceFile (interop of the native case-file and device-episode component):
// the case file: the case XML, its device episodes and its attachments. It is a managed object held in memory;
// Load reads and Save / SaveAs / SaveCopyAs write the stand-in's own plain XML format (see PlainFormat), with
// each device episode in the form a device episode file has.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.CaseAndDeviceFile
{
    public class CaseFileClass : CaseFile
    {
        private const string ElementName = "CaseFile";

        private readonly DeviceEpisodes _deviceEpisodes = new DeviceEpisodes();
        private readonly CaseFileAttachments _attachments = new CaseFileAttachments();
        private readonly CaseFileXml _xml = new CaseFileXml();

        public IDeviceEpisodes DeviceEpisodes
        {
            get { return _deviceEpisodes; }
        }

        public ILNCaseFileAttachments Attachments
        {
            get { return _attachments; }
        }

        public ILNCaseFileXml XML
        {
            get { return _xml; }
        }

        public string FileName { get; private set; }

        /// <summary>Reads the whole case file (the flag is the type library's; everything is read).</summary>
        public void Load(string fileName, bool loadXml)
        {
            var root = PlainFormat.Load(fileName, ElementName);
            Clear();
            _xml.Data = (string)root.Element("XML") ?? string.Empty;
            _deviceEpisodes.ReadXml(root.Element("DeviceEpisodes"));
            _attachments.ReadXml(root.Element("Attachments"));
            FileName = fileName;
        }

        public void Clear()
        {
            _deviceEpisodes.Clear();
            _attachments.Clear();
            _xml.Data = string.Empty;
            FileName = null;
        }

        /// <summary>Writes the case back to the file it was loaded from or last saved as.</summary>
        public void Save()
        {
            if (string.IsNullOrEmpty(FileName))
            {
                throw new InvalidOperationException("The case file has no file name yet.");
            }
            PlainFormat.Save(ToXml(), FileName, true);
        }

        public void SaveAs(string fileName, bool overwrite)
        {
            PlainFormat.Save(ToXml(), fileName, overwrite);
            FileName = fileName;
        }

        public void SaveCopyAs(string fileName, bool failIfExists)
        {
            PlainFormat.Save(ToXml(), fileName, !failIfExists);
        }

        private XElement ToXml()
        {
            return new XElement(ElementName,
                new XElement("XML", _xml.Data),
                _deviceEpisodes.ToXml(),
                _attachments.ToXml());
        }
    }

    internal sealed class CaseFileXml : ILNCaseFileXml
    {
        private string _data = string.Empty;

        public string Data
        {
            get { return _data; }
            set { _data = value ?? string.Empty; }
        }
    }

    /// <summary>
    /// The episodes of a case. Add keeps the episode given; loaded ones are read from the case file.
    /// </summary>
    internal sealed class DeviceEpisodes : ComCollection<IDeviceEpisode>, IDeviceEpisodes
    {
        public IDeviceEpisode this[int index]
        {
            get { return ItemAt(index); }
        }

        public void Add(IDeviceEpisode deviceEpisode)
        {
            if (deviceEpisode == null)
            {
                throw new ArgumentNullException("deviceEpisode");
            }
            Items.Add(deviceEpisode);
        }

        public void RemoveByIndex(int index)
        {
            RemoveAt(index);
        }

        public void Clear()
        {
            Items.Clear();
        }

        public XElement ToXml()
        {
            return new XElement("DeviceEpisodes", Items.Select(e => ((DeviceEpisodeClass)e).ToXml()));
        }

        public void ReadXml(XElement element)
        {
            if (element == null)
            {
                return;
            }
            foreach (var episodeElement in element.Elements(DeviceEpisodeClass.ElementName))
            {
                var episode = new DeviceEpisodeClass();
                episode.ReadXml(episodeElement);
                Items.Add(episode);
            }
        }
    }

    internal sealed class CaseFileAttachments : ComCollection<CaseFileAttachment>, ILNCaseFileAttachments
    {
        public ILNCaseFileAttachment this[int index]
        {
            get { return ItemAt(index); }
        }

        /// <summary>Takes the content of stream (a COM IStream) from its current position to its end.</summary>
        public ILNCaseFileAttachment AddEx(string displayedFileName, DateTime fileModificationTime, object stream)
        {
            var attachment = new CaseFileAttachment
            {
                Name = displayedFileName,
                LastModified = fileModificationTime,
                Content = ReadToEnd((System.Runtime.InteropServices.ComTypes.IStream)stream)
            };
            Items.Add(attachment);
            return attachment;
        }

        public void RemoveByIndex(int index)
        {
            RemoveAt(index);
        }

        public void Clear()
        {
            Items.Clear();
        }

        public XElement ToXml()
        {
            return new XElement("Attachments", Items.Select(a => a.ToXml()));
        }

        public void ReadXml(XElement element)
        {
            if (element != null)
            {
                Items.AddRange(element.Elements("Attachment").Select(CaseFileAttachment.FromXml));
            }
        }

        private static byte[] ReadToEnd(System.Runtime.InteropServices.ComTypes.IStream stream)
        {
            var content = new MemoryStream();
            var buffer = new byte[64 * 1024];
            IntPtr bytesRead = Marshal.AllocCoTaskMem(sizeof(int));
            try
            {
                int read;
                do
                {
                    stream.Read(buffer, buffer.Length, bytesRead);
                    read = Marshal.ReadInt32(bytesRead);
                    content.Write(buffer, 0, read);
                }
                while (read > 0);
            }
            finally
            {
                Marshal.FreeCoTaskMem(bytesRead);
            }
            return content.ToArray();
        }
    }

    internal sealed class CaseFileAttachment : ILNCaseFileAttachment
    {
        public string Name { get; set; }

        public DateTime LastModified { get; set; }

        public string Note { get; set; }

        public int Size
        {
            get { return Content.Length; }
        }

        internal byte[] Content { get; set; }

        /// <summary>Writes the attachment's content to the file.</summary>
        public void Write(string fileName)
        {
            File.WriteAllBytes(fileName, Content);
        }

        public XElement ToXml()
        {
            var element = PlainFormat.WriteProperties(this, new XElement("Attachment"));
            element.Add(new XElement("Content", Convert.ToBase64String(Content)));
            return element;
        }

        public static CaseFileAttachment FromXml(XElement element)
        {
            var attachment = new CaseFileAttachment { Content = Convert.FromBase64String((string)element.Element("Content") ?? string.Empty) };
            PlainFormat.ReadProperties(attachment, element);
            return attachment;
        }
    }
}
