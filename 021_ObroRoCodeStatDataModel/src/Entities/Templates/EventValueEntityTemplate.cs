/*
 * Holds the description of one value inside an event: its EventValue type, data type, units, label
 * and protection flag. It also holds either an enumeration with a converter to text, or a
 * selection category with allowed values. The second and third constructors chain to the first, so
 * each gets the label handling, Unknown units and the default selection settings before setting
 * its own fields. ValueIndex is the only property writable elsewhere in the assembly, so
 * EventEntityTemplate can record the value's position.
 */
#region Using

using System;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Templates.Abstract;
using ObroRo.CodeStatDataModel.Utils.Attributes;
using ObroRo.Interop.LifenetInterfaceDefs;

#endregion Using

namespace ObroRo.CodeStatDataModel.Entities.Templates
{
    internal class EventValueEntityTemplate : IEventValueEntityTemplate
    {
        #region Constructors

        public EventValueEntityTemplate(EventValue valueType, bool isProtected, EventValueDataType dataType,
            EventValueUnits units = EventValueUnits.Unknown, string label = null)
        {
            ValueType = valueType;
            ValueUnits = units;
            IsProtected = isProtected;
            DataType = dataType;
            // A null label becomes an empty string, so Label is never null.
            Label = label ?? string.Empty;
            // No argument of this constructor sets these two. A template made by it has no
            // selection category and allows any value.
            SelectionItemCategory = SelectionItemCategory.None;
            AllowedValues = AllowedValues.AllowAnyValues;
        }

        /// <summary>
        /// Enumeration-backed values always get Unknown units. EnumerationType and the converter
        /// are stored exactly as passed.
        /// </summary>
        public EventValueEntityTemplate(EventValue valueType, bool isProtected, EventValueDataType dataType,
            Type enumerationType, Func<object, string> enumerationToLocalizedStringConverter, string label = null)
            : this(valueType, isProtected, dataType, EventValueUnits.Unknown, label)
        {
            EnumerationType = enumerationType;
            EnumerationToLocalizedStringConverter = enumerationToLocalizedStringConverter;
        }

        /// <summary>
        /// Selection-backed values overwrite the None and AllowAnyValues defaults set by the first
        /// constructor. EnumerationType and the converter stay null.
        /// </summary>
        public EventValueEntityTemplate(EventValue valueType, bool isProtected, EventValueDataType dataType,
            SelectionItemCategory selectionItemCategory, AllowedValues allowedValues, string label = null)
            : this(valueType, isProtected, dataType, EventValueUnits.Unknown, label)
        {
            SelectionItemCategory = selectionItemCategory;
            AllowedValues = allowedValues;
        }

        #endregion Constructors

        public EventValue ValueType { get; private set; }

        #region Setup/Configuration templates

        public string Label { get; private set; }

        public EventValueDataType DataType { get; private set; }

        public EventValueUnits ValueUnits { get; private set; }

        #endregion Setup/Configuration templates

        /// <summary>
        /// Index of current value in items collection
        /// </summary>
        public int ValueIndex { get; internal set; }

        public bool IsProtected { get; private set; }

        #region SelectionItemCategory, AllowedValues and ClinicalCategory

        public SelectionItemCategory SelectionItemCategory { get; private set; }

        public AllowedValues AllowedValues { get; private set; }

        #endregion SelectionItemCategory, AllowedValues and ClinicalCategory


        /// <summary>
        /// Null unless the enumeration constructor was used.
        /// </summary>
        public Type EnumerationType { get; private set; }

        /// <summary>
        /// Turns an object into display text. It is null unless the enumeration constructor was
        /// used.
        /// </summary>
        public Func<object, string> EnumerationToLocalizedStringConverter { get; private set; }
    }
}
