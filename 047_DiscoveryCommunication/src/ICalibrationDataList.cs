/*
 * Automation-friendly list of calibration samples. DispId -4 marks the enumerator that COM uses
 * for For Each, and DispId 0 makes the indexer the default member.
 */
using System.Collections;
using System.Runtime.InteropServices;
using Discovery.Communication.Entities;

namespace Discovery.Communication
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("65BB39EF-1176-4FB8-9AA7-18AED6267871")]
    [ComVisible(true)]
    public interface ICalibrationDataList
    {

        [DispId(-4)]
        IEnumerator GetEnumerator();

        [DispId(0)]
        CalibrationData this[int index] { get; }

        [DispId(1)]
        int Count { get; }
    }
}
