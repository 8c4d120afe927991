/*
 * Exposes a read-only sequence of WaveformInterval values belonging to a CPR sample points entity.
 * .NET code sees IEnumerable, and COM code sees a new-enumerator member, a default positional
 * indexer and Count. It has the same shape as ISampleNumberList with a different element type.
 */
using ObroRo.CodeStatDataModel.Utils.Attributes;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.Structures;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    [ComVisible(true)]
    [Guid("BA8E4A38-334D-4B89-AD0F-1DC318055473")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IWaveformIntervalList : IEnumerable<WaveformInterval>
    {
        [DispId(-4)] // DISPID_NEWENUM
        new IEnumerator GetEnumerator();

        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        ICPRSamplePointsEntity ParentCPRSamplePoints { get; }

        [DispId(0)] // DISPID_VALUE
        WaveformInterval this[int index] { get; }

        [DispId(1)]
        int Count { get; }
    }
}
