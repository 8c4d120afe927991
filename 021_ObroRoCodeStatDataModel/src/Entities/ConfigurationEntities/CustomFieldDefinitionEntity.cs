using System.Data;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.CustomFields;
using ObroRo.CodeStatDataModel.Utils;
namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities
{
    /// <summary>
    /// Represents description of parameters of a data-entry custom field.
    /// </summary>
    [Guid("950A41F4-675C-4031-AC69-75EDADF6B6E5")]
    [ProgId("RS10v1CsDataModel.CustomFieldDefinitionEntity")]
    [ComDefaultInterface(typeof(ICustomFieldDefinitionEntity))]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class CustomFieldDefinitionEntity : FieldDefinitionEntity, ICustomFieldDefinitionEntity
    {        
        /// <summary>
        /// The data-entry custom field data type.
        /// </summary>
        CustomFieldDataType _dataType;

        /// <summary>
        /// The data-entry custom field default value.
        /// </summary>
        string _defaultValue;
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomFieldDefinitionEntity"/> class using the specified entity tree
        /// manager, custom field type, hidden-or-not flag and custom label string.
        /// </summary>
        /// <param name="entityTreeManager">The entity tree manager to be used to query the tree state.</param>
        /// <param name="hidden">The hidden-or-not flag.</param>
        /// <param name="label">The label string filled appropriately for a custom field or null if it is not (i.e. for a system field).</param>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if fieldId is not related to any custom fields.</exception>
        public CustomFieldDefinitionEntity(IEntityTreeManager entityTreeManager, DataEntryField fieldId, bool hidden = false, string label = null)
            : base(entityTreeManager, fieldId, true, true, ValidationConstants.MaxCustomFieldTextLength, hidden, label)
        {
            // Runs after the base constructor, which has already rejected None. Custom fields can
            // always be hidden and relabeled.
            if (!fieldId.IsCustomField()) throw new ArgumentOutOfRangeException("fieldId");            
            
            // The data-record constructor overwrites this after chaining here.
            _defaultValue = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomFieldDefinitionEntity"/> class using the specified entity tree
        /// manager and data row.
        /// </summary>
        /// <param name="entityTreeManager">The entity tree manager to be used to query the tree state.</param>        
        /// <param name="dataRecord">The data row to obtain parameters'values from.</param>
        public CustomFieldDefinitionEntity(IEntityTreeManager entityTreeManager, IDataRecord dataRecord)
            : this(entityTreeManager, (DataEntryField)dataRecord["FieldDefinitionID"], (bool)dataRecord["IsHidden"], DataFieldHelper.GetNullableDataField<string>(dataRecord["Label"], string.Empty))
        {
            // Replaces the empty default set by the chained constructor.
            _defaultValue = DataFieldHelper.GetNullableDataField<string>(dataRecord["DefaultValue"], string.Empty);
            _dataType = (CustomFieldDataType) dataRecord["CustomFieldDataTypeID"];
            // Overwrites the empty revision set by the base constructor.
            Revision = (byte[])dataRecord["Revision"];

        }
        /// <summary>
        /// Gets or sets the data-entry custom filed data type.
        /// WARNING: It is wrong to change value of this property if the <see cref="CustomFieldDefinitionEntity.CanHideField"/>
        /// property has false value.
        /// </summary>
        public CustomFieldDataType DataType {
            get { return _dataType; }
            set
            {
                // An unchanged value returns early, so the entity is not marked dirty.
                if (value == _dataType)
                    return;
                _dataType = value;
                this.MarkAsDirty();
            }
        }

        /// <summary>
        /// Gets or sets the data-entry custom filed default value.
        /// </summary>
        public String DefaultValue {
            get { return _defaultValue; }
            set
            {
                // String equality is ordinal, so a change only in letter case still marks the
                // entity dirty.
                if (value == _defaultValue)
                    return;

                _defaultValue = value;
                this.MarkAsDirty();
            }

        }

        /// <summary>
        /// Returns a value indicating whether the current instance compatible to given custom field definition entity instance. Compatibility
        /// means that the only base state is checked (the label).
        /// </summary>
        /// <param name="definitionToCheck">The definition entity to check.</param>
        /// <returns>True if the given definition entity is compatible with the current instance. Otherwise false is returned.</returns>
        public bool IsCompatible(ICustomFieldDefinitionEntity definitionToCheck)
        {
            // Both labels must be non-null. They are compared after trimming, ignoring case, under
            // the current culture.
            return (String.Compare(Label.Trim(), definitionToCheck.Label.Trim(), true) == 0);
        }

        /// <summary>
        /// Gets the custom field value validator corresponding to the data-type of the current custom field definition.
        /// </summary>        
        public ICustomFieldValidator ValueValidator
        {
            get
            {
                // Looked up on every read, so the validator follows later DataType changes.
                return DataType.GetValueValidator();
            }
        }
    }
}
