/*
 * Short-backed module kinds, numbered 0 to 7, that select which module IConfiguration writes or
 * reads.
 */
using System.Runtime.InteropServices;

namespace Discovery.Communication
{        
    [ComVisible(true)]
    [Guid("43062B93-9506-4B27-A69E-062FFC099155")]
    public enum ModuleType : short
    {
        Graphics = 0,
        Audio = 1,
        McuImage = 2,
        DspUpgrader = 3,
        DspImage = 4,
        SystemEventLog = 5,
        LogHeaders = 6,
        LogData = 7,
    }
}
