// Stand-in for ObroRo.Interop.LifeNetLP500ToDevObj (interop of the suite's native converter of AED device downloads (SCP-ECG), not available here):
// the creatable converter. The native conversion engine can't be had, so every conversion is refused with
// E_NOTIMPL and the converter holds no device episodes.
using System.Collections;
using System.Runtime.InteropServices;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.LifeNetLP500ToDevObj
{
    [Guid("5B0E7A41-2C9D-4E86-A3F1-9D47C02B6E18")]
    public class ConverterClass : IConverter
    {
        /// <summary>E_NOTIMPL: the operation is not implemented.</summary>
        private const int NotImplemented = unchecked((int)0x80004001);

        public void SetMessageHandler(IConverterMessageHandler messageHandler)
        {
            // No engine runs, so no messages are ever posted.
        }

        public void Convert(string dataDir)
        {
            throw new COMException("The native converter of AED device downloads (SCP-ECG) is not available: " + dataDir + " is not converted.", NotImplemented);
        }

        public void ConvertFile(string dataPath)
        {
            throw new COMException("The native converter of AED device downloads (SCP-ECG) is not available: " + dataPath + " is not converted.", NotImplemented);
        }

        public IEnumerator GetEnumerator()
        {
            return new IDeviceEpisode[0].GetEnumerator();
        }
    }
}
