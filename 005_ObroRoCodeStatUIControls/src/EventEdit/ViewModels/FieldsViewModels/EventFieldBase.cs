using System;
using System.Collections.Generic;
using ObroRo.CSS.ToolBox;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CodeStat.UI.Controls.EventEdit.ViewModels.FieldsViewModels
{
    /// <summary>
    /// Reresents base class for various Editor fields
    /// </summary>
    /// <typeparam name="TDisplayValue">Dislay value type</typeparam>
    public abstract class EventFieldBase<TDisplayValue> : ViewModelBase
    {
        private string _fieldLabel;               
        private TDisplayValue _displayValue;
        private readonly bool _isEditable;
        private readonly int _maxLength;
        private readonly bool _showLabel;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventFieldBase{TDisplayValue}" /> class.
        /// </summary>        
        /// <param name="fieldName">Field name</param>
        /// <param name="maxLength">Maximum length</param>
        /// <param name="isEditable">Flag. If true, the field is editable</param>
        /// <param name="showLabel">Flag. If true, the field will contain the label</param>
        /// <exception cref="System.ArgumentOutOfRangeException">If maxLength less than zero.</exception>
        protected EventFieldBase(
            string fieldName, 
            int maxLength, 
            bool isEditable = true, 
            bool showLabel = true)
            : base(fieldName)
        {
            // Zero is accepted, and only negative lengths throw.
            if (maxLength < 0)
            {
                throw new ArgumentOutOfRangeException("maxLength");
            }

            FieldLabel = fieldName;
            _isEditable = isEditable;
            _maxLength = maxLength;
            _showLabel = showLabel;
        }

        /// <summary>
        /// Occurs when value changed
        /// </summary>
        public event Action<TDisplayValue> ValueChanged;

        /// <summary>
        /// Invokes the <see cref="ValueChanged"/> event
        /// </summary>
        protected void InvokeValueChanged()
        {
            // The handler is copied to a local so it cannot become null between the check and the
            // call.
            Action<TDisplayValue> valueChanged = ValueChanged;

            if (valueChanged != null)
            {
                valueChanged(_displayValue); 
            }
        }

        /// <summary>
        /// Field label
        /// </summary>
        public string FieldLabel
        {
            get { return _fieldLabel; }
            set
            {
                ChangeRefProperty("FieldLabel", ref _fieldLabel, value);                
            }
        }

        /// <summary>
        /// Value displayed in the Editor field
        /// </summary>        
        public TDisplayValue DisplayValue
        {
            get 
            { 
                return _displayValue; 
            }            
            set
            {
                // Setting an equal value is ignored and raises neither PropertyChanged nor
                // ValueChanged. Setting the same text twice therefore notifies only once.
                if (EqualityComparer<TDisplayValue>.Default.Equals(_displayValue, value))
                {
                    return;
                }

                _displayValue = value;
                // PropertyChanged is raised before ValueChanged, and ValueChanged receives the
                // already stored value.
                NotifyPropertyChanged("DisplayValue");
                InvokeValueChanged();
            }
        }

        /// <summary>
        /// Validation handler. Must return the error string or empty string if field is valid
        /// </summary>        
        public Func<TDisplayValue, string> ValidationHandler { get; set; }

        /// <summary>
        /// Gets the validation error for a specified property.
        /// </summary>
        public override string this[string columnName]
        {            
            get 
            {
                // Only DisplayValue is validated. Without a handler every value is valid, and an
                // empty string also means valid.
                if (columnName == "DisplayValue" && ValidationHandler != null)
                {
                    return ValidationHandler(DisplayValue);                    
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the field is editable
        /// </summary>
        public bool IsEditable
        {
            get { return _isEditable; }
        }

        /// <summary>
        /// Returns a <see cref="T:System.String" /> that represents the current <see cref="EventFieldBase{TDisplayValue}" />.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String" /> that represents the current <see cref="EventFieldBase{TDisplayValue}" />.
        /// </returns>
        public override string ToString()
        {
            return FieldLabel;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is valid
        /// </summary>
        public bool IsValid
        {
            get 
            { 
                // IsValid is true when the indexer returns null or empty for the DisplayValue
                // property name.
                string error = this[ReflectionHelper.GetPropertyName<EventFieldBase<TDisplayValue>, TDisplayValue>(this, x => x.DisplayValue)];
                return string.IsNullOrEmpty(error); 
            }
        }

        /// <summary>
        /// Gets the maximum length of field data
        /// </summary>
        public int MaxLength
        {
            get
            {
                return _maxLength;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to show the field label
        /// </summary>
        public bool ShowLabel
        {
            get
            {
                return _showLabel;
            }
        }
    }
}
