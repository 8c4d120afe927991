using System.IO;
using System.Runtime.InteropServices;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.LifeNetAudioToDevObj
{
    /// <summary>
    /// Converts a WAV or MP3 file into one audio device episode. A plain audio file carries no
    /// banner, so the episode has no device or patient record details.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IConverter))]
    public class WavMp3Converter : AudioConverterBase
    {
        protected override void ProcessFile(FileInfo fileInfo)
        {
            byte[] audio = File.ReadAllBytes(fileInfo.FullName);
            VerifyAudio(audio, fileInfo.Name);
            AddAudioEpisode(audio, null);
        }
    }
}
