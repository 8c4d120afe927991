/*
 * A read-only map from EventType to event template that .NET code can use as a sequence of pairs
 * and COM clients through dispatch ids; it also offers index lookups and filters that return new
 * lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Templates.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.Templates.Abstract
{
    [ComVisible(true)]
    [Guid("8BD7DADE-FB43-41F4-83AB-FDC466DA117B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEventEntityTemplateList : IEnumerable<KeyValuePair<EventType, IEventEntityTemplate>>
    {
        /// <summary>
        /// DispId -4 is the COM id for the enumerator, which lets scripting clients loop over the
        /// list; the new keyword hides the inherited non-generic GetEnumerator.
        /// </summary>
        [DispId(-4)]
        new IEnumerator GetEnumerator();

        [DispId(0)]  // default property
        IEventEntityTemplate this[EventType type] { get; }

        IEventEntityTemplate TemplateByIndex(Int32 index);

        EventType EventTypeByIndex(Int32 index);

        [DispId(1)]
        Int32 Count { get; }

        IEventEntityTemplate ByType(EventType type);
        bool TryGetByType(EventType type, out IEventEntityTemplate template);

        IEventEntityTemplateList SelectByCategory(EventCategory eventCategory);
        IEventEntityTemplateList SelectByStorageType(CaseStorageType storageType);

        bool Contains(EventType type);
        
        /// <summary>
        /// This overload is hidden from COM because it takes a .NET delegate; COM clients use
        /// Contains(EventType) instead.
        /// </summary>
        [ComVisible(false)]
        bool Contains(Func<IEventEntityTemplate, bool> criteria);
    }
}
