using System;

namespace ObroRo.CodeStatDataModel.Utils.Attributes
{
    /// <summary>
    /// Associates a custom field data type with the type of its value validator.
    /// </summary>
    [AttributeUsage (AttributeTargets.Field, AllowMultiple = false)]
    public sealed class CustomFieldValidatorAttribute : Attribute
    {
        /// <summary>
        /// Gets the type of the value validator.
        /// </summary>
        public Type ValidatorType
        {
            // The getter is public and the setter private, so the value is fixed once the
            // attribute is constructed.
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomFieldValidatorAttribute"/> class.
        /// </summary>
        /// <param name="validatorType">The type of the value validator.</param>
        public CustomFieldValidatorAttribute (Type validatorType)
        {
            // The type is not checked here. GetValueValidator instantiates it and casts the
            // instance to ICustomFieldValidator, so a wrong type fails only at the first lookup.
            ValidatorType = validatorType;
        }
    }
}
