using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ObroRo.CodeStatDataModel.Resources;
using ObroRo.CodeStatDataModel.Utils.Attributes;
using ObroRo.CodeStatDataModel.Utils.Exceptions;

namespace ObroRo.CodeStatDataModel.Utils
{
    // Utility class for enum parsing. 
    public static class EnumParser
    {
        // Get enum value from the specified alias.
        public static TEnum ParseByAlias<TEnum>(string alias)
            where TEnum : struct, IConvertible // Actual instances of TEnum are expected to be just literal values of enum.
        {
            return (TEnum)ParseByAlias(typeof(TEnum), alias);
        }

        // Get enum value from the specified alias (using the specified enum type).
        public static object ParseByAlias(Type enumType, string alias)
        {
            // The struct, IConvertible constraint still admits non-enum types, and the non-generic
            // overload takes any Type, so enum-ness is checked at run time.
            if (!enumType.IsEnum)
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        NonLocalizableStrings.EnumTypeExpectedFormatString,
                        "TEnum",
                        enumType));
            }

            // Leading and trailing whitespace is ignored, but the alias comparison below is exact
            // and case-sensitive. A null alias throws here.
            alias = alias.Trim();

            var matchingFields = from field in enumType.GetFields()
                                 where (from StringAliasAttribute attr in field.GetCustomAttributes(typeof(StringAliasAttribute), false)
                                        where attr.Alias == alias
                                        select attr).Any()
                                 select field;

            var enumerator = matchingFields.GetEnumerator();
            // An unknown alias is not an error. It yields the value 0 of the enum, whether or not
            // the enum declares a member with that value.
            if (!enumerator.MoveNext())
            {
                // alias not found specified for any of the enum members
                // revert to zero representation
                return Enum.ToObject(enumType, 0);
            }

            var result = enumerator.Current;
            // Only a second match is looked for. Any number of duplicates gives the same
            // exception.
            if (enumerator.MoveNext())
            {
                // at least two members of the enum have the same alias defined
                throw new DataModelException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        NonLocalizableStrings.DuplicatedAliasInEnumFormatString,
                        enumType,
                        alias));
            }

            if (result == null)
            {
                throw new DataModelException(NonLocalizableStrings.UnexpectedError);
            }

            // This is boxed as the underlying integral type, while the zero fallback above is
            // boxed as the enum type. The generic overload's cast accepts both.
            return result.GetRawConstantValue(); 
        }

        /// <summary>
        /// Maps each aliased constant to the first alias found on it; members without an alias are
        /// left out. ToDictionary throws if two aliased members share one numeric value.
        /// </summary>
        public static Dictionary<TEnum, string> BuildAliasMap<TEnum>()
            where TEnum : struct, IConvertible
        {
            if (!typeof(TEnum).IsEnum)
            {
                throw new InvalidOperationException();
            }

            // We are only interested in const fields (enumerators
            // are implemented as const fields on the underlying type.
            var aliasedEnumValues =
                (from field in typeof(TEnum).GetFields()
                 where field.IsLiteral
                 select
                     new
                         {
                             field, 
                             aliasAttribute = (from StringAliasAttribute attr in field.GetCustomAttributes(typeof(StringAliasAttribute), false)
                                 select attr).FirstOrDefault()
                         }
                 into memberWithAlias
                 where memberWithAlias.aliasAttribute != null
                 select new
                     {
                         Value = (TEnum)memberWithAlias.field.GetRawConstantValue(),
                         Alias = memberWithAlias.aliasAttribute.Alias
                     });

            return aliasedEnumValues.ToDictionary(pair => pair.Value, pair => pair.Alias);
        }
    }
}
