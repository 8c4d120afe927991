using System;
using System.Globalization;
using System.Text;
using ObroRo.ConverterBase;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ComHelpers;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetAudioToDevObj.Resources;

namespace ObroRo.LifeNetAudioToDevObj
{
    /// <summary>
    /// Turns audio data into an audio device episode: an audio report whose audio stream holds the
    /// WAV or MP3 data as it is, so that it can be played back from the case.
    /// </summary>
    public abstract class AudioConverterBase : PDOConverter
    {
        /// <summary>
        /// Throws ConverterException unless the data is a WAV file ("RIFF" ... "WAVE") or MP3 data
        /// (an ID3 tag or an MPEG audio frame header).
        /// </summary>
        protected static void VerifyAudio(byte[] audio, string fileName)
        {
            bool isWav = audio.Length >= 12 && Encoding.ASCII.GetString(audio, 0, 4) == "RIFF" && Encoding.ASCII.GetString(audio, 8, 4) == "WAVE";
            bool isMp3 = audio.Length >= 4 && (Encoding.ASCII.GetString(audio, 0, 3) == "ID3" || (audio[0] == 0xFF && (audio[1] & 0xE0) == 0xE0));
            if (!isWav && !isMp3)
            {
                throw new ConverterException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.NotAnAudioFile, fileName));
            }
        }

        /// <summary>
        /// Adds one audio episode. The banner, when there is one, goes to the report comments (where
        /// AudioBannerParser reads it), and gives the patient record ID and the device.
        /// </summary>
        protected void AddAudioEpisode(byte[] audio, AudioBannerParser banner)
        {
            IDeviceEpisode deviceEpisode = new DeviceEpisode
            {
                ConverterID = ConverterName,
                ConversionUtc = DateTime.UtcNow,
                ConverterVersion = ConverterVersion
            };

            using (DisposableCom<IReport> report = new DisposableCom<IReport>(deviceEpisode.Report()))
            {
                report.Value.ReportGUID = Guid.NewGuid().ToString("D");
                report.Value.ReportType = ReportType.REPORT_TYPE_AUDIT;

                using (DisposableCom<ObroRo.Interop.CaseAndDeviceFile.IStream> stream = new DisposableCom<ObroRo.Interop.CaseAndDeviceFile.IStream>((ObroRo.Interop.CaseAndDeviceFile.IStream)report.Value.AudioStream()))
                {
                    uint length = 0;
                    stream.Value.RemoteWrite(ref audio[0], (uint)audio.Length, ref length);
                    if (length != audio.Length)
                    {
                        throw new ConverterException(NonLocalizableStrings.ErrorWritingToStream);
                    }
                    stream.Value.Commit(0);
                }
                report.Value.AudioStatus = AudioStatus.AudioStatus_Available;

                if (banner != null)
                {
                    report.Value.Comments = AudioBannerParser.BannerPrefix + banner.BannerText;
                    report.Value.PatientRecordID = banner.PatientRecordId;
                    report.Value.DisplayedPatientRecordID = banner.PatientRecordId;

                    // The software version is left to the banner, where the device views read it.
                    using (DisposableCom<IDevice> device = new DisposableCom<IDevice>(deviceEpisode.Device()))
                    {
                        device.Value.Model = banner.DeviceModel;
                        device.Value.SerialNumber = banner.DeviceSerialNumber;
                        device.Value.DeviceDescription = banner.DeviceId;
                    }
                }
            }

            DeviceEpisodes.Add(deviceEpisode);
        }
    }
}
