/*
 * Kinds of shock waveform, with 0 as Unknown and the three named waveforms numbered 1 to 3.
 */
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Enumerations
{
    [Guid("4DAC8B6B-2FA2-4565-935F-B9CA71206393")]
    [ComVisible(true)]
    public enum ShockWaveformType
    {
        Unknown = 0,
        Edmark = 1,
        BiphasicTruncatedExponential = 2,
        BiphasicGervich = 3
    }
}
