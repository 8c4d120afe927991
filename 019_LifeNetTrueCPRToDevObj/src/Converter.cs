/*
 * Checks a log file's trailing CRC, then parses the file into a session episode and a system
 * episode and adds them to DeviceEpisodes. ProcessFile calls VerifyFile first, so a file that is
 * too short or fails its checksum throws before any parsing; the file is then opened again for
 * DiscoveryLog, and LogToPdoConvertor fills both episodes from its records.
 */
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Common.MemoryUtilities;
using Discovery.LogParser;
using LifeNetTrueCPRToDevObj.Properties;
using ObroRo.ConverterBase;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace LifeNetTrueCPRToDevObj
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.None), ComSourceInterfaces(typeof(IConverter))]
    [ProgId("RS10v1TrueCPRToDevObj.Converter")]
    [Guid("D0EE8827-3DFA-4996-8105-B95567A8DE54")]
    public class Converter : PDOConverter
    {
        protected override void ProcessFile(FileInfo fileInfo)
        {
            VerifyFile(fileInfo);
            IDeviceEpisode deviceEpisodeSession;
            IDeviceEpisode deviceEpisodeSystem;
            bool systemOnly;
            deviceEpisodeSession = new DeviceEpisode { ConverterID = ConverterName, ConversionUtc = System.DateTime.UtcNow, ConverterVersion = ConverterVersion };
            deviceEpisodeSystem = new DeviceEpisode { ConverterID = ConverterName, ConversionUtc = System.DateTime.UtcNow, ConverterVersion = ConverterVersion };
            using (var stream = fileInfo.OpenRead())
            {
                var discoveryLog = new DiscoveryLog(stream);
                var logToPdoConvertor = new LogToPdoConvertor(deviceEpisodeSession, deviceEpisodeSystem, discoveryLog);
                logToPdoConvertor.Convert(out systemOnly);
            }

            // The system episode is added in every case, but the session episode only when a
            // header with a non-zero LogId was seen. When both are added, the session episode
            // comes first.
            if (!systemOnly)
            {
                DeviceEpisodes.Add(deviceEpisodeSession);    
            }
            DeviceEpisodes.Add(deviceEpisodeSystem);
        }

        private void VerifyFile(FileInfo fileInfo)
        {
            // A file of 4 bytes or less has no room for data in front of the 4-byte CRC, so it is
            // rejected as empty.
            if (fileInfo.Length <= 4)
            {
                throw new ConverterException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.FileIsEmpty, ConverterName, fileInfo.Name));
            }
            using (var stream = fileInfo.OpenRead())
            {
                // Example: a 100-byte file gives a 96-byte buffer. The CRC is computed over those
                // 96 bytes before the last 4 bytes are read into the start of the same buffer, so
                // the two steps must stay in this order.
                var bytes = new byte[stream.Length - 4];
                stream.Read(bytes, 0, bytes.Length);

                var crc = new Crc32();
                crc.CrcBuf(bytes, 0, bytes.Length);
                stream.Read(bytes, 0, 4);

                // The stored CRC is little-endian: bytes 01 02 03 04 give 0x04030201.
                uint actualCrc = ((uint)bytes[0] | ((uint)bytes[1] << 8) | ((uint)bytes[2] << 16) | ((uint)bytes[3] << 24));

                if (crc.Crc != actualCrc)
                {
                    throw new InvalidCrcException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.IncorrectCrc, ConverterName, fileInfo.Name, actualCrc, crc.Crc));
                }
            }
        }
    }
}
