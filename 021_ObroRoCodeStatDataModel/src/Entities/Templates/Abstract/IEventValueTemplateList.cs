using System; 
using System.Collections.Generic;
using System.Runtime.InteropServices;

using ObroRo.Interop.LifenetInterfaceDefs;


namespace ObroRo.CodeStatDataModel.Entities.Templates.Abstract
{
    /// <summary>
    /// Represents a list of <see cref="IEventValueEntityTemplate"/> items
    /// - that is, defines which event value types are in a message template, and the units and (for data from CODE-STAT 1.x files) the enumeration type.
    /// </summary>
    [Guid("71D0FA4A-B2E5-46D4-9313-7B55E0D74837")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IEventValueTemplateList : IEnumerable<IEventValueEntityTemplate>
    {
        /// <summary>
        /// DispId -4 marks this as the COM new-enumerator member, which is marshalled to COM as
        /// IEnumVARIANT; "new" replaces the inherited non-generic GetEnumerator on this interface.
        /// </summary>
        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();

        /// <summary>
        /// DispId 0 makes the indexer the default member in the exported type library, so COM
        /// clients can index the list without naming it.
        /// </summary>
        [DispId(0)]
        IEventValueEntityTemplate this[EventValue valueType] { get; }

        /// <summary>
        /// Gets an item from the list - note the index here is NOT by the underlying data (PK type), 
        /// but is a plain positional one.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        IEventValueEntityTemplate ByIndex(int index);

        /// <summary>
        /// Dispatch ids 0 and 1 must stay unique within this interface and unchanged for COM
        /// callers that bind by id.
        /// </summary>
        [DispId(1)]
        int Count { get; }

        IEventValueEntityTemplate ByType(EventValue type);

        /// <summary>
        /// Determines whether the list contains an <see cref="IEventValueEntityTemplate"/> having the indicated 
        /// <paramref name="valueType"/>.
        /// </summary>
        /// <param name="valueType">Event value type to seek within the of list.</param>
        /// <returns>true if the list contains such item, false otherwise.</returns>
        bool Contains(ObroRo.Interop.LifenetInterfaceDefs.EventValue valueType);

        /// <summary>
        /// Determines whether the list contains an <see cref="IEventValueEntityTemplate"/> item(s) that match the given criteria expression.
        /// </summary>
        /// <param name="criteria">Expression that selects the desired item(s).</param>
        /// <returns>true if the list contains an item, false otherwise.</returns>
        [ComVisible(false)]
        bool Contains(Func<IEventValueEntityTemplate, bool> criteria);
    }

}
