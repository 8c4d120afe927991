/*
 * Holds one typed value (integer, boolean or string) attached to a case event. The parent event's
 * template decides which value types it may hold and what data type each has. An instance is built
 * either fresh with a default value or from a database record. Every typed accessor checks the
 * template's data type first and throws DataModelException on a mismatch. Integer values can also
 * be read and written in the configured units through UnitConverter. Writes go through
 * ChangePrimaryProperty, ids through base helpers scoped by EntityIdScopeId, and the formatted
 * text comes from a cache entry registered at construction.
 */
using System;
using System.Data;
using System.Globalization;
using System.Runtime.InteropServices;

using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Entities.Templates;
using ObroRo.CodeStatDataModel.Entities.Templates.Abstract;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.Exceptions;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Measurement.Abstract;

namespace ObroRo.CodeStatDataModel.Entities
{
    /// <summary>
    /// Exposed to COM with IEventValueEntity as the default interface and no generated class
    /// interface.
    /// </summary>
    [ProgId("RS10v1CsDataModel.EventValueEntity")]
    [Guid("6974F8F8-0B65-46F7-935B-3E324AB10054")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IEventValueEntity))]
    public class EventValueEntity : WritableEntity,
                                    IEventValueEntity
    {
        /// <summary>
        /// Cache key under which the formatted value is registered and read.
        /// </summary>
        private const int CachedFieldIdFormattedValue = 1;
        private object _value;
        /// <summary>
        /// Filled on first use of MeasurementUnits, so the configuration service is looked up once
        /// per entity.
        /// </summary>
        private IMeasurementUnits _measurementUnits;
        /// <summary>Units you want (SI, US, etc)</summary>
        protected IMeasurementUnits MeasurementUnits
        {
            get
            {
                return (_measurementUnits) ?? (_measurementUnits = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.MeasurementUnits);
            }
        }

        /// <summary>
        /// One scope shared by all event value entities, used when mapping, changing or generating
        /// their ids.
        /// </summary>
        internal static readonly EntityTreeManager.EntityIdScopeId EntityIdScopeId = new EntityTreeManager.EntityIdScopeId();
        private EntityId _eventValueId = EntityId.Empty;

        /// <summary>
        /// EnsureValueAllowed must run before the template lookup, so a type the parent template
        /// does not list fails with DataModelException. The default value chosen here is 0, false
        /// or an empty string, set by the template's data type.
        /// </summary>
        public EventValueEntity(EventValue valueType, ICaseEventEntity parentEvent)
            : base(parentEvent.EntityTreeManager)
        {
            // The base constructor has already supplied EntityTreeManager, which the id generation
            // and cache setup rely on.
            GenerateNewId();
            InitializeCache();
            if (parentEvent == null)
            {
                throw new ArgumentNullException("parentEvent");
            }
            ParentEvent = parentEvent;
            Type = valueType;
            EnsureValueAllowed(Type);
            Template = parentEvent.Template.GetValueTemplate(Type);

            switch (Template.DataType)
            {
                case EventValueDataType.Int32:
                    _value = 0;
                    break;
                case EventValueDataType.Boolean:
                    _value = false;
                    break;
                case EventValueDataType.String:
                    _value = string.Empty;
                    break;
                default:
                    throw new DataModelException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.UnknownValueTypeFormatString, Template.DataType));
            }
        }

        /// <summary>
        /// Chains to the constructor above for validation and defaults, then replaces the fresh id
        /// with the one mapped from EventValueID. It checks that the stored DataType column matches
        /// the template before reading the value column for that type.
        /// </summary>
        public EventValueEntity(IDataRecord dataRecord, ICaseEventEntity parentEvent)
            : this((EventValue)dataRecord["EventValueTypeID"], parentEvent)
        {
            _eventValueId = EntityTreeManager.StateController.GetEntityId(EntityIdScopeId, (int)dataRecord["EventValueID"]);
            CheckForTypeMismatch((EventValueDataType)dataRecord["DataType"]);
            switch (Template.DataType)
            {
                case EventValueDataType.Int32:
                    _value = (int)dataRecord["IntValue"];
                    break;
                case EventValueDataType.Boolean:
                    _value = (bool)dataRecord["BoolValue"];
                    break;
                case EventValueDataType.String:
                    // A database null becomes an empty string, so ValueString stays non-null.
                    _value = DataFieldHelper.GetNullableDataField<string>(dataRecord["StringValue"], string.Empty);
                    break;
                default:
                    throw new DataModelException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.UnknownValueTypeFormatString, Template.DataType));
            }
        }

        private void InitializeCache()
        {
            // Registers the function that Cache uses to produce the formatted text under
            // CachedFieldIdFormattedValue. GetFormattedValue reads through this entry.
            Cache.Add(CachedFieldIdFormattedValue, () => EventValueAndVitalFormatter.FormatEventValue(this, MeasurementUnits));
        }

        private void CheckForTypeMismatch(EventValueDataType type)
        {
            if (Template.DataType != type)
            {
                throw new DataModelException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.EventValueDataTypeMismatchFormatString, Template.DataType, type));
            }
        }

        private void EnsureValueAllowed(EventValue type)
        {
            if (!ParentEvent.Template.Values.Contains(type))
            {
                throw new DataModelException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.ValueIsNotAllowedByTemplateFormatString, type, ParentEvent.Type));
            }
        }

        public IEventValueEntityTemplate Template { get; private set; }

        /// <summary>
        /// The new parent's template must also allow Type, or the constructor throws. The object
        /// initializer runs after the constructor, so it overwrites the freshly generated id and
        /// the default value. The shared value object is a boxed primitive or a string, both
        /// immutable. MarkAsDirty flags the copy as changed.
        /// </summary>
        public IEventValueEntity CreateCopy(ICaseEventEntity parentEventForCopy)
        {
            //   We specifically want to copy the Ids of all child entities so that we can keep track
            // of entities which are the same, but in different cases.
            var valueCopy = new EventValueEntity(Type, parentEventForCopy)
                            {
                                _eventValueId = _eventValueId.ToRuntimeOnlyId(),
                                _value = _value
                            };
            valueCopy.MarkAsDirty();
            return valueCopy;
        }

        public ICaseEventEntity ParentEvent { get; private set; }

        public EventValue Type { get; private set; }

        public object Value
        {
            get
            {
                return _value;
            }
        }

        public int ValueInt32Raw
        {
            get
            {
                CheckForTypeMismatch(EventValueDataType.Int32);
                return (int)_value;
            }
            set
            {
                CheckForTypeMismatch(EventValueDataType.Int32);
                ChangePrimaryProperty(ref _value, value);
            }
        }

        /// <summary>
        /// When units are Unknown, the raw integer is returned directly. Otherwise the checked cast
        /// throws OverflowException if the raw value is outside the short range. Example: a
        /// temperature with raw 3700 and Fahrenheit settings reads 98.6, and setting 98.6 stores
        /// 3700.
        /// </summary>
        public double ValueInt32InConfiguredUnits
        {
            get
            {
                return (Template.ValueUnits == EventValueUnits.Unknown
                    ? ValueInt32Raw
                    : UnitConverter.FromRaw(checked((short) ValueInt32Raw), Template.ValueUnits, MeasurementUnits));
            }
            set
            {
                // When units are Unknown, the double is cast to int, which drops any fraction.
                ValueInt32Raw = (Template.ValueUnits == EventValueUnits.Unknown
                    ? (int) value
                    : UnitConverter.ToRaw(value, Template.ValueUnits, MeasurementUnits));
            }
        }

        public bool ValueBoolean
        {
            get
            {
                CheckForTypeMismatch(EventValueDataType.Boolean);
                return (bool)_value;
            }
            set
            {
                CheckForTypeMismatch(EventValueDataType.Boolean);
                ChangePrimaryProperty(ref _value, value);
            }
        }

        public string ValueString
        {
            get
            {
                CheckForTypeMismatch(EventValueDataType.String);
                return (string)_value;
            }
            set
            {
                CheckForTypeMismatch(EventValueDataType.String);
                ChangePrimaryProperty(ref _value, value);
            }
        }

        public string GetFormattedValue()
        {
            return Cache.Read<string>(CachedFieldIdFormattedValue);
        }

        /// <summary>
        /// Requires TEnum to be exactly the template's enumeration type, not just any enum.
        /// </summary>
        public TEnum ToEnum<TEnum>() where TEnum : struct, IConvertible
        {
            if (Template.EnumerationType != typeof(TEnum))
            {
                throw new DataModelException(string.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.ConversionToEnumTypeMismatchFormatString, Template.EnumerationType, typeof(TEnum)));
            }

            return (TEnum)ToEnum();
        }

        /// <summary>
        /// Int32 values map through Enum.ToObject and strings are parsed by alias. A Boolean
        /// template with an enumeration type throws ArgumentException.
        /// </summary>
        public object ToEnum()
        {
            if (Template.EnumerationType == null)
            {
                throw new DataModelException(NonLocalizableStrings.ConversionToEnumIsNotAllowedByTemplate);
            }

            if (Template.DataType == EventValueDataType.Int32)
            {
                return Enum.ToObject(Template.EnumerationType, _value);
            }
            else if (Template.DataType == EventValueDataType.String)
            {
                return EnumParser.ParseByAlias(Template.EnumerationType, ValueString);
            }

            throw new ArgumentException(NonLocalizableStrings.ErrorInEntityTemplate);
        }

        #region IEntityWithId Members

        /// <inheritdoc/>
        public EntityId Id
        {
            get
            {
                return _eventValueId;
            }
            // Goes through ChangeId with this type's scope rather than assigning the field
            // directly.
            set
            {
                ChangeId(EntityIdScopeId, ref _eventValueId, value);
            }
        }

        /// <inheritdoc/>
        public void SetPersistentId(int persistentId)
        {
            ChangePersistentId(EntityIdScopeId, ref _eventValueId, persistentId);
        }

        /// <inheritdoc/>
        public void GenerateNewId()
        {
            GenerateNewId(EntityIdScopeId, ref _eventValueId);
        }

        #endregion
    }
}
