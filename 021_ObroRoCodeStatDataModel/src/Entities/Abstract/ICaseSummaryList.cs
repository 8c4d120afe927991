/*
 * Declares a read-only COM-visible list of case summaries that offers only enumeration, a default
 * indexer and Count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Abstract {

    [Guid("E50F8700-E60F-43B6-81D3-16E7C7BFE86A")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICaseSummaryList : IEnumerable<ICaseSummaryEntity> {

        /// <summary>
        /// Re-declared with new so that the non-generic enumerator gets DispId(-4) for COM For
        /// Each.
        /// </summary>
        [DispId(-4)]
        new IEnumerator GetEnumerator();

        [DispId(0)]
        ICaseSummaryEntity this[int index] { get; }

        [DispId(1)]
        int Count { get; }

    }

}
