/*
 * Describes one event type as a template: whether it comes from a device, its category, which case
 * storages allow it, and the templates for its values, each of which can be looked up by
 * EventValue through GetValueTemplate.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.CodeStatDataModel.Entities.Templates.Abstract
{
    [ComVisible(true)]
    [Guid("4BE7B795-72E0-4D71-8F5B-D27105714845")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEventEntityTemplate
    {
        bool IsDeviceEvent { get; }
        bool HasNonProtectedValues { get; }
        EventCategory Category { get; }
        IEventValueTemplateList Values { get; }
        IEventValueEntityTemplate GetValueTemplate(Interop.LifenetInterfaceDefs.EventValue eventValueType);
        AllowedStorages AllowedStorages { get; }
    }
}
