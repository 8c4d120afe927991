using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ObroRo.CodeStatDataModel.Entities.CustomFields;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations
{
    /// <summary>
    /// Set of extension methods for the <see cref="CustomFieldDataType"/> enumeration.
    /// </summary>
    public static class CustomFieldDataTypeExtensions
    {
        /// <summary>
        /// Gets the value validator that is associated with the specified custom field data type.
        /// </summary>
        /// <param name="dataType">The custom field data type.</param>
        /// <returns>
        /// Custom field value validator of supplied type.
        /// </returns>
        public static ICustomFieldValidator GetValueValidator (this CustomFieldDataType dataType)
        {
            // The lock protects LoadedValidators, because Dictionary does not support concurrent
            // writes. It also ensures each data type gets exactly one validator instance, shared
            // by every later caller.
            lock (SyncRoot)
            {
                ICustomFieldValidator validator;

                if (LoadedValidators.TryGetValue (dataType, out validator))
                {
                    return validator;
                }

                // GetFields also returns the enum's instance value field. The IsLiteral test below
                // keeps only the declared members.
                var possibleValues = typeof(CustomFieldDataType).GetFields();
                // Single throws if dataType is not a declared member. It also throws if two
                // members share the same value.
                var targetField = possibleValues
                    .Where (f => f.IsLiteral && (dataType == (CustomFieldDataType) f.GetRawConstantValue()))
                    .Single();

                // Single throws if the member has no CustomFieldValidatorAttribute. AllowMultiple
                // = false rules out more than one.
                var validatorType = targetField.GetCustomAttributes (typeof (CustomFieldValidatorAttribute), false)
                    .Cast<CustomFieldValidatorAttribute>()
                    .Single()
                    .ValidatorType;

                // The validator type needs a public parameterless constructor. If creation or the
                // cast fails, nothing is cached, so the next call tries again.
                validator = (ICustomFieldValidator) Activator.CreateInstance (validatorType);
                LoadedValidators[dataType] = validator;

                return validator;
            }
        }

        private static readonly object SyncRoot = new object();
        private static readonly Dictionary<CustomFieldDataType, ICustomFieldValidator> LoadedValidators = new Dictionary<CustomFieldDataType, ICustomFieldValidator>();
    }
}
