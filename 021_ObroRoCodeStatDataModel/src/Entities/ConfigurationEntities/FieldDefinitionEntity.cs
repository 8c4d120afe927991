using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.EntityTreeManager;
using ObroRo.CodeStatDataModel.Utils;
using System.Runtime.InteropServices;
using System;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities
{
    /// <summary>
    /// Represents description of parameters of a data-entry field.
    /// </summary>
    [Guid("69A9BD1F-7CE6-483A-BADF-0372CF2F13AB")]
    [ProgId("RS10v1CsDataModel.FieldDefinitionEntity")]
    [ComDefaultInterface(typeof(IFieldDefinitionEntity))]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public abstract class FieldDefinitionEntity : RootEntity, IFieldDefinitionEntity
    {
        /// <summary>
        /// An entity ID.
        /// </summary>
        readonly DataEntryField _fieldId;

        /// <summary>
        /// Determines whether the data-entry filed can be hidden during a review.
        /// </summary>
        readonly bool _canHideField;

        /// <summary>
        /// Determines whether the data-entry filed label can be edited during a review.
        /// </summary>
        readonly bool _canEditLabel;

        /// <summary>
        /// The maximum number of chars for the data entry field 
        /// </summary>
        readonly int _maxTextLength;

        /// <summary>
        /// A data-entry filed hidden or not flag.
        /// </summary>
        bool _isHidden;

        /// <summary>
        /// A data-entry filed label string.
        /// </summary>
        string _label;

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldDefinitionEntity"/> class using the specified entity tree
        /// manager, certain field ID, hide and label-edit permissions, maximum text length, hidden-or-not flag, label string.
        /// </summary>
        /// <param name="entityTreeManager">The entity tree manager to be used to query the tree state.</param>
        /// <param name="fieldId">The data-entry field ID.</param>
        /// <param name="isHidden">The hidden-or-not flag.</param>
        /// <param name="label">The label string filled appropriately for a custom field or null if it is not (i.e. for a system field).</param>        
        protected FieldDefinitionEntity(IEntityTreeManager entityTreeManager, DataEntryField fieldId, bool canHideField, bool canEditLabel, int maxTextLength, 
            bool isHidden = false, string label = null) : base(entityTreeManager)
        {
            // None is rejected before any state is set.
            if (fieldId == DataEntryField.None) throw new ArgumentOutOfRangeException("fieldId");

            // Starts as an empty array, not null. Loading from a data record overwrites it.
            Revision = new byte[0];

            _fieldId = fieldId;
            _canHideField = canHideField;
            _maxTextLength = maxTextLength;
            _canEditLabel = canEditLabel;            
            _isHidden = isHidden;

            // Only the constructor trims the label. Values set through Label are stored as given.
            _label = label == null? label : label.Trim();
        }

        /// <summary>
        /// Gets the data-entry field ID.
        /// </summary>
        public DataEntryField FieldId { get { return _fieldId; } }

        /// <summary>
        /// Gets a value indicating whether the data-entry filed can be hidden during a review.
        /// </summary>
        public bool CanHideField
        {
            get { return _canHideField; }
        }

        /// <summary>
        /// Gets a value indicating whether the data-entry filed label can be edited during a review.
        /// </summary>
        public bool CanEditLabel
        {
            get { return _canEditLabel; }
        }

        /// <summary>
        /// Gets the maximum text length in chars allowed for this field.
        /// </summary>
        public int MaxTextLength
        {
            get { return _maxTextLength; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the data-entry filed hidden or not during the current review.
        /// WARNING: It is wrong to change value of this property if the <see cref="CanHideField"/> property has false value.
        /// </summary>
        public bool IsHidden
        {
            get { return _isHidden; }
            set
            {
                // Throws even when the value is unchanged, so callers must check CanHideField
                // first.
                if (!CanHideField) throw new NotSupportedException();
                ChangePrimaryProperty(ref _isHidden, value);
            }
        }

        /// <summary>
        /// Gets or sets the data-entry filed label string.
        /// WARNING: It is wrong to use this property if the <see cref="CanEditLabel"/> property has false value.
        /// It is RECOMMENDED to use the standard, default ("none") value as the <see cref="Label"/> property value for the system fields: empty, null, etc.
        /// </summary>
        public string Label 
        { 
            get {return _label;}
            set
            {
                // Throws even when the value is unchanged, so callers must check CanEditLabel
                // first.
                if (!CanEditLabel) throw new NotSupportedException();
                ChangePrimaryProperty(ref _label, value);
            }
        }

        /// <summary>
        /// Gets or sets the entity revision.
        /// </summary>
        public byte[] Revision { get; set; }
    }
}
