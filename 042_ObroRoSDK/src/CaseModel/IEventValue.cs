using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using ObroRo.SDK.Types;


namespace ObroRo.SDK.CaseModel
{
    /// <summary>
    /// Interface IEventValue is hosted by ActiveX control belonging to
    /// the External.NET control assembly.
    /// <para>It is implemented by the CodeStatDataModel native assembly.</para>
    /// </summary>
    /// <seealso cref="ObroRo.SDK.CaseModel.IEventValue"/>
    [ComVisible(true), Guid("E57167F0-25E7-4FF9-8F0C-4846C2CA7F87"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEventValue : ISdkEntity
    {
        /// <summary>
        /// The type of the EventValue.
        /// </summary>
        SdkEventValue Type { get; }

        /// <summary>
        /// The data type of the EventValue.
        /// </summary>
        SdkEventValueDataType DataType { get; }

        /// <summary>
        /// The value of the EventValue.
        /// </summary>
        object Value { get; }

        /// <summary>
        /// The formatted value of the EventValue.
        /// </summary>
        string FormattedValue { get; }
    }

    /// <summary>
    /// Read-only interface to the set of Event values at a particular moment in
    /// time of an event.
    /// </summary>
    [ComVisible(true), Guid("51074B73-AAAE-4C81-BDEF-AE5847FB2DD1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEventValueList : System.Collections.Generic.IEnumerable<ObroRo.SDK.CaseModel.IEventValue>, System.Collections.IEnumerable, ISdkEntity
    {
        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>      
        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();

        /// <summary>
        /// Item by event value type.
        /// </summary>
        [DispId(0)]
        IEventValue this[SdkEventValue valueType] { get; }

        /// <summary>
        /// Gets the count.
        /// </summary>
        [DispId(1)]
        int Count { get; }

        /// <summary>
        /// Returns the event value with the specified type or a null reference if it does not exist.
        /// </summary>
        /// <param name="type">The value type desired</param>
        IEventValue ByType(SdkEventValue type);

        /// <summary>
        /// Returns whether the event value with the specified type exists.
        /// </summary>
        /// <param name="key">The value type which to test it's existence.</param>
        /// <returns>A bool whether the event value exists.</returns>
        bool Contains(SdkEventValue key);
    }
}
