/*
 * Describes one value slot of an event template: its EventValue key, label, data type, units,
 * index and protection flag, plus the selection list category, allowed values or enum type it
 * draws from.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Templates;
using ObroRo.CodeStatDataModel.Utils.Attributes;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.Templates.Abstract
{
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("6CEF4CF4-DC76-4793-9CAB-8BBD5EC51D0B")]
    [ComVisible(true)]
    public interface IEventValueEntityTemplate
    {
        EventValue ValueType { get; }
        string Label { get; }
        EventValueDataType DataType { get; }
        EventValueUnits ValueUnits { get; }
        Int32 ValueIndex { get; }
        bool IsProtected { get; }
        SelectionItemCategory SelectionItemCategory { get; }

        AllowedValues AllowedValues { get; }

        Type EnumerationType { get; }

        /// <summary>
        /// This property is kept out of COM because it is a .NET delegate; it maps an object to a
        /// localized string.
        /// </summary>
        [ComVisible(false)]
        Func<Object, string> EnumerationToLocalizedStringConverter { get; }
    }
}
