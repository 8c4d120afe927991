/*
 * Converts LifeNet XML source files into device episodes, or only checks them against the LifeNet
 * schemas. ProcessFile streams each file through a validating XmlReader whose settings are built
 * once from the schema directory. Verify sets _validateOnly for the duration of the base call, and
 * while it is set ProcessFile only reads nodes. Otherwise each CompletePatientRecord element gets
 * a freshly stamped episode, which its parser fills before it is added to DeviceEpisodes. Any
 * failure leaves ProcessFile as a ConverterException.
 */
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.ConverterBase;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetLpCr2ToDevObj.NodeParsers;
using ObroRo.LifeNetLpCr2ToDevObj.Resources;
using ObroRo.LifeNetLpCr2ToDevObj.XmlHelpers;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Schema;
using Path = System.IO.Path;

namespace ObroRo.LifeNetLpCr2ToDevObj
{
    /// <summary>The Converter class</summary>
    [ProgId("RS10v1LPCR2ToDevObj.Converter")]
    [ComSourceInterfaces(typeof(IConverter))]
    [Guid("933DB292-E4A9-43AC-BE6F-C5FC559F6FD1")]
    [ComVisible(true)]     // This is required in the event that we use mscoree.dll to host our .net DLL.
    [ClassInterface(ClassInterfaceType.None)]
    public class Converter : PDOConverter
    {
        /// <summary>
        /// True only while Verify runs; it makes ProcessFile read every node for validation without
        /// creating episodes.
        /// </summary>
        private bool _validateOnly;

        /// <summary>The namespace that all LifeNet source files use.</summary>
        private const string Namespace = "http://vendor.example/lifenet";
        
        /// <summary>
        /// Built from this instance's _schemaPath on first use and reused for its later files.
        /// </summary>
        private XmlReaderSettings _validationSettings;

        /// <summary>
        /// Falls back to the configured schema path when the given path is null or names a
        /// directory that does not exist.
        /// </summary>
        private readonly string _schemaPath;

        /// <summary>
        /// Handed to every CompletePatientRecord parser; null in the constructor becomes the local
        /// zone.
        /// </summary>
        private readonly TimeZoneInfo _timeZone;

        /// <summary>
        /// Gets the events validation settings.
        /// </summary>
        private XmlReaderSettings ValidationSettings
        {
            get
            {
                // The first access reads and compiles the three schemas; later accesses return the
                // cached settings.
                if (_validationSettings == null)
                {
                    var neededSchemas = new[] { "Common.xsd", "Physio.xsd", "LIFENET.xsd" };

                    var settings = new XmlReaderSettings
                    {
                        ValidationType = ValidationType.Schema,
                        ValidationFlags = XmlSchemaValidationFlags.ReportValidationWarnings,
                        // don't allow external schemas of any kind
                        XmlResolver = null,
                        Schemas = { XmlResolver = null }
                    };

                    foreach (var schemaName in neededSchemas)
                    {
                        XmlSchema schema;
                        // A missing schema file throws here. Since the property is first read
                        // inside ProcessFile's try, that surfaces as a ConverterException with the
                        // generic parse message.
                        using (var stream = new StreamReader(Path.Combine(_schemaPath, schemaName)))
                        {
                            // With no validation handler, an error in a schema itself throws
                            // rather than being ignored.
                            schema = XmlSchema.Read(stream, null);
                        }

                        settings.Schemas.Add(schema);
                    }
                    // Compiling resolves references between the three schemas before they validate
                    // any file.
                    settings.Schemas.Compile();

                    _validationSettings = settings;
                }
                return _validationSettings;
            }
        }

        public Converter(string schemaPath, TimeZoneInfo timeZone)
        {
            // For example, a schemaPath of a deleted folder gives the configured schema path, not
            // an error.
            _schemaPath = schemaPath != null && Directory.Exists(schemaPath) ? schemaPath : GetDefaultSchemasPath();
            _timeZone = timeZone ?? TimeZoneInfo.Local;
        }

        public Converter() : this(null, null)
        {
        }
        
        private static string GetDefaultSchemasPath()
        {            
            return ApplicationWideServices
                .Lookup<IConfigurationService>()
                .Configuration.FeatureSpecificSettings.FeatureInfo.ConverterSchemasPath;
        }

        public override void Verify(string dataDir)
        {
            _validateOnly = true;
            try
            {
                base.Verify(dataDir);
            }
            finally
            {
                // The finally block clears the flag even when verification throws, so a later
                // conversion on the same instance still builds episodes.
                _validateOnly = false;
            }
        }
        
        protected override void ProcessFile(FileInfo fileInfo)
        {            
            try
            {
                using (var fs = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    using (var xmlReader = XmlReader.Create(fs, ValidationSettings))
                    {
                        // This moves to the first node. After that, each loop pass advances the
                        // reader by Read, Skip or a parser.
                        xmlReader.Read();

                        while (!xmlReader.EOF)
                        {
                            // A root element outside the LifeNet namespace is rejected before
                            // anything is parsed. The schema exception carries the message through
                            // the first catch.
                            if (xmlReader.Depth == 0 && xmlReader.NodeType == XmlNodeType.Element && string.Compare(xmlReader.NamespaceURI, Namespace, StringComparison.Ordinal) != 0)
                            {
                                throw new XmlSchemaValidationException(NonLocalizableStrings.InvalidRootElementNamespace);
                            }

                            if (_validateOnly)
                            {
                                // Reading node by node makes the validating reader check the whole
                                // document.
                                xmlReader.Read();
                            }
                            else if (xmlReader.NodeType == XmlNodeType.Element)
                            {
                                switch (xmlReader.Name)
                                {
                                    case "CompletePatientRecord":
                                        var deviceEpisode = CreateDeviceEpisode();
                                        var deviceEpisodeParser = new CompletePatientRecord(deviceEpisode, _timeZone);
                                        // This branch does not advance the reader itself, so Parse
                                        // must leave the reader past the element or the loop never
                                        // ends.
                                        deviceEpisodeParser.Parse(xmlReader);
                                        DeviceEpisodes.Add(deviceEpisode);
                                        break;
                                    default:
                                        xmlReader.Skip(true);
                                        break;
                                }

                                // Continue on to process the next device episode or control the loop exit.
                            }
                            else
                            {
                                xmlReader.Skip(true);
                            }
                        }
                    }
                }
            }
            catch (XmlSchemaValidationException schemaValidationFailure)
            {
                // Validation failures keep their own message. Every other exception gets the
                // generic message, with the original kept as the inner exception.
                throw new ConverterException(schemaValidationFailure.Message, schemaValidationFailure);
            }
            catch (Exception e)
            {
                throw new ConverterException(NonLocalizableStrings.UnableToParseSourceFile, e);
            }


        }

        /// <summary>Create and populate the new deviceEpisode</summary>
        /// <returns>the DeviceEpisode initialized with the set of attributes</returns>
        private IDeviceEpisode CreateDeviceEpisode()
        {            
            IDeviceEpisode deviceEpisode = new DeviceEpisodeClass();
            deviceEpisode.ConverterID = ConverterName;
            // Each episode is stamped with the converter name, its version and the UTC time it was
            // created.
            deviceEpisode.ConversionUtc = DateTime.UtcNow;
            deviceEpisode.ConverterVersion = ConverterVersion;
            return deviceEpisode;
        }
    }
}
