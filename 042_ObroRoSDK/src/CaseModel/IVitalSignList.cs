using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using ObroRo.SDK.Types;


namespace ObroRo.SDK.CaseModel
{
    /// <summary>
    /// Read-only interface to the set of vital signs of an event.
    /// <para>It is implemented by the CodeStatDataModel native assembly.</para>
    /// </summary>
    [Guid("BD870282-4F51-4632-80C3-398C4841DA88"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true)]
    public interface IVitalSignList : IEnumerable<IVitalSign>, System.Collections.IEnumerable, ISdkEntity
    {
        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();

        /// <summary>
        /// Item by vital sign type.
        /// </summary>
        [DispId(0)]
        IVitalSign this[SdkEventValue vitalType] { get; }

        /// <summary>
        /// Gets the count.
        /// </summary>
        [DispId(1)]
        int Count { get; }

        /// <summary>
        /// Returns the vital sign with the specified type.
        /// </summary>
        /// <param name="type">The vital sign type desired</param>
        IVitalSign ByType(SdkEventValue type);

        /// <summary>
        /// Returns whether the vital sign with the specified type exists.
        /// </summary>
        /// <param name="key">The vital sign type to look for.</param>
        /// <returns>A bool whether the vital sign exists.</returns>
        bool Contains(SdkEventValue key);
    }
}
