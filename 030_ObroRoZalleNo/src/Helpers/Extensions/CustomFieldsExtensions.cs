using System.Linq;
using System.Collections.Generic;
using System.Collections;
using ObroRo.ZalleNo.CaseAccess;

namespace ObroRo.ZalleNo.Helpers.Extensions
{
    internal static class CustomFieldsExtensions
    {
        public static string FindValue(this IList<XCustomField> fields, string xmlDynaFieldName)
        {
            // When names repeat, the first match wins. The comparison is ordinal and
            // case-sensitive.
            XCustomField field = fields.Where(field1 => field1.Name == xmlDynaFieldName).FirstOrDefault();
            if (field != null)
            {
                return field.Value;
            }

            // if someone is requesting a specific field by Id, but it is missing from
            // the case for some reason, just return blank
            // We don't supply defaults here because until the PCR is actually generated
            // the defaults can potentially change (e.g., when switching countries)
            return string.Empty;
        }

        /// <summary>
        /// Returns the XCustomFeild associated with the xml Dynamic field name.
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="xmlDynaFieldName"></param>
        /// <returns></returns>
        public static XCustomField FindField(this IList<XCustomField> fields, string xmlDynaFieldName)
        {
            // Returns null when no field has the name, whereas FindValue returns an empty string.
            return fields.Where(field1 => field1.Name == xmlDynaFieldName).FirstOrDefault();
        }

        public static string FindValue(this IList<XCustomField> fields, ObroRo.CodeStatDataModel.Entities.Enumerations.CustomCardiacField fieldId)
        {
            // Maps the id to its XML name and then uses the string lookup, so a missing field also
            // yields an empty string.
            return FindValue(fields, XmlHelper.ToXmlDynaFieldName(fieldId));
        }

        public static string FindValue(this IList<XCustomField> fields, ObroRo.CodeStatDataModel.Entities.Enumerations.CustomResponseField fieldId)
        {
            return FindValue(fields, XmlHelper.ToXmlDynaFieldName(fieldId));
        }
    }

}
