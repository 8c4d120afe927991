using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using ObroRo.ConverterBase;
using ObroRo.CSS.ToolBox;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetAudioToDevObj.Resources;

namespace ObroRo.LifeNetAudioToDevObj
{
    /// <summary>
    /// Converts a device audio object (.lao) into one audio device episode. The object starts with
    /// the audio banner (ASCII, the fields separated by carriage returns, without the banner prefix)
    /// ended by a zero byte; the WAV or MP3 audio follows it.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IConverter))]
    public class LaoConverter : AudioConverterBase
    {
        protected override void ProcessFile(FileInfo fileInfo)
        {
            byte[] data = File.ReadAllBytes(fileInfo.FullName);
            int bannerEnd = Array.IndexOf(data, (byte)0);
            if (bannerEnd < 0)
            {
                throw new ConverterException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.BannerEndMissing, fileInfo.Name));
            }

            AudioBannerParser banner = AudioBannerParser.Parse(Encoding.ASCII.GetString(data, 0, bannerEnd), false);
            byte[] audio = new byte[data.Length - bannerEnd - 1];
            Array.Copy(data, bannerEnd + 1, audio, 0, audio.Length);
            VerifyAudio(audio, fileInfo.Name);
            AddAudioEpisode(audio, banner);
        }
    }
}
