/*
 * Exposes a read-only sequence of integer sample numbers. .NET code sees it as IEnumerable<int>,
 * and COM code sees an enumerator, a positional indexer and Count. The list links back to its CPR
 * sample points entity.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    [ComVisible(true)]
    [Guid("20A596CC-6A1A-44A4-A808-48CA03EDF316")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISampleNumberList : IEnumerable<int>
    {
        [DispId(-4)] // DISPID_NEWENUM
        new IEnumerator GetEnumerator();

        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        ICPRSamplePointsEntity ParentCPRSamplePoints { get; }

        [DispId(0)] // DISPID_VALUE
        int this[int index] { get; }

        [DispId(1)]
        int Count { get; }
    }
}
