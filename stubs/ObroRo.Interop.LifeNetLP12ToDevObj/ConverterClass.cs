// Stand-in for ObroRo.Interop.LifeNetLP12ToDevObj (interop of the suite's native converter of 12-lead device downloads (SCP-ECG), not available here):
// the creatable converter. The native conversion engine can't be had, so every conversion is refused with
// E_NOTIMPL and the converter holds no device episodes.
using System.Collections;
using System.Runtime.InteropServices;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.Interop.LifeNetLP12ToDevObj
{
    [Guid("3929CB5C-58E6-4D28-AC06-DCED3E1E40F7")]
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
            throw new COMException("The native converter of 12-lead device downloads (SCP-ECG) is not available: " + dataDir + " is not converted.", NotImplemented);
        }

        public void ConvertFile(string dataPath)
        {
            throw new COMException("The native converter of 12-lead device downloads (SCP-ECG) is not available: " + dataPath + " is not converted.", NotImplemented);
        }

        public IEnumerator GetEnumerator()
        {
            return new IDeviceEpisode[0].GetEnumerator();
        }
    }
}
