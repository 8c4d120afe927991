/*
 * Describes one vital-sign slot of a message template: the event value it carries, its units, and
 * an optional enumeration type with a converter that turns a short code into localized text.
 */
using System;
using System.Runtime.InteropServices;

using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.Templates.Abstract
{
    /// <summary>
    /// Represents a template for generic Last minute/0-15-30-45-60 event values.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("D10322CC-35D1-4903-B5AF-E1F000070816")]
    public interface IEventVitalEntityTemplate
    {
        ObroRo.Interop.LifenetInterfaceDefs.EventValue VitalType
        {
            get;
        }

        ObroRo.CodeStatDataModel.Entities.Templates.EventValueUnits VitalUnits
        {
            get;
        }

        System.Type EnumerationType
        {
            get; 
        } 

        /// <summary>
        /// Hidden from COM clients, so only managed callers can use the converter.
        /// </summary>
        [ComVisible(false)]
        Func<short, string> EnumerationToLocalizedStringConverter
        {
            get; 
        }

    }
}
