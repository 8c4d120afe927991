using System.IO;
using System.Xml;
using System.Xml.Schema;
using ObroRo.Device.Communication.Abstract;

namespace ObroRo.LpCr2.Communication.Repository
{
    /// <summary>
    /// Reads an uploaded patient record (LIFENET XML), validating it against the converter schemas,
    /// and describes it: its power-on time and whether it holds a pads-on event.
    /// </summary>
    internal sealed class RecordDescriptorReader
    {
        /// <summary>
        /// The schemas the converter validates the records against, in the schema folder.
        /// </summary>
        private static readonly string[] SchemaNames = { "Common.xsd", "Physio.xsd", "LIFENET.xsd" };

        private const string PowerOnDateTimeElement = "PowerOnDateTime";
        private const string PadsStatusElement = "PadsStatus_Data";
        private const string StatusElement = "Status";
        private const string PadsOnStatus = "PadsOn";

        private readonly string _schemaPath;
        private XmlReaderSettings _validationSettings;

        public RecordDescriptorReader(string schemaPath)
        {
            _schemaPath = schemaPath;
        }

        /// <summary>
        /// Built on first use, so a missing schema is reported when a record is read.
        /// </summary>
        private XmlReaderSettings ValidationSettings
        {
            get
            {
                if (_validationSettings == null)
                {
                    if (string.IsNullOrEmpty(_schemaPath) || !Directory.Exists(_schemaPath))
                        throw UploadExceptionHelper.CreateConverterSchemasPathNotFoundException(_schemaPath);

                    var settings = new XmlReaderSettings
                    {
                        ValidationType = ValidationType.Schema,
                        XmlResolver = null,
                        Schemas = { XmlResolver = null }
                    };
                    foreach (var schemaName in SchemaNames)
                    {
                        var schemaFullPath = Path.Combine(_schemaPath, schemaName);
                        if (!File.Exists(schemaFullPath))
                            throw UploadExceptionHelper.CreateDataSchemaNotFoundException(schemaFullPath);

                        using (var stream = File.OpenRead(schemaFullPath))
                        {
                            settings.Schemas.Add(XmlSchema.Read(stream, null));
                        }
                    }
                    settings.Schemas.Compile();

                    _validationSettings = settings;
                }
                return _validationSettings;
            }
        }

        /// <summary>
        /// Reads the uploaded record. A record without a power-on time gets
        /// <see cref="RecordDescriptor.ErrorTimeStamp"/>.
        /// </summary>
        /// <exception cref="UploadException">The file or a schema is missing, or the record does not match the schemas.</exception>
        public RecordDescriptor LoadRecord(IDeviceControl deviceControl, FileInfo uploadData)
        {
            if (uploadData == null || !File.Exists(uploadData.FullName))
                throw UploadExceptionHelper.CreateUploadDataFileNotFoundException(uploadData == null ? null : uploadData.FullName);

            var timeStamp = RecordDescriptor.ErrorTimeStamp;
            var containsPadsOnEvent = false;
            try
            {
                using (var xmlReader = XmlReader.Create(uploadData.FullName, ValidationSettings))
                {
                    // The whole document is read, so all of it is validated.
                    int padsStatusDepth = -1;
                    xmlReader.Read();
                    while (!xmlReader.EOF)
                    {
                        if (xmlReader.NodeType == XmlNodeType.Element)
                        {
                            if (xmlReader.LocalName == PowerOnDateTimeElement && timeStamp == RecordDescriptor.ErrorTimeStamp)
                            {
                                timeStamp = xmlReader.ReadElementContentAsDateTime();
                                continue;
                            }
                            if (xmlReader.LocalName == PadsStatusElement && !xmlReader.IsEmptyElement)
                            {
                                padsStatusDepth = xmlReader.Depth;
                            }
                            else if (xmlReader.LocalName == StatusElement && padsStatusDepth >= 0 && xmlReader.Depth == padsStatusDepth + 1)
                            {
                                containsPadsOnEvent |= xmlReader.ReadElementContentAsString() == PadsOnStatus;
                                continue;
                            }
                        }
                        else if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.LocalName == PadsStatusElement)
                        {
                            padsStatusDepth = -1;
                        }
                        xmlReader.Read();
                    }
                }
            }
            catch (XmlSchemaException ex)
            {
                throw UploadExceptionHelper.CreateXmlSchemaException(ex);
            }

            return RecordDescriptor.Create(deviceControl, timeStamp, RecordStatus.NeedDownload, uploadData, containsPadsOnEvent);
        }
    }
}
