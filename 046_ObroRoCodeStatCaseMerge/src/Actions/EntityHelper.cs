/*
 * Compares two entities property by property through reflection and folds the per-field results
 * into one verdict. CompareEntities gathers the simple properties of both entities and reads each
 * one's value from both sides into an EntityFieldComparisonResult. It then merges those results
 * with MergeComparisonResults. Field values themselves are judged by GenericFieldComparer, reached
 * through CompareFieldValues. ResolveFieldLabel looks up a display label for a property in the
 * repository session and falls back to the property name.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CSS.ToolBox;

namespace ObroRo.CodeStat.CaseMerge.Actions
{
    internal static class EntityHelper
    {
        public static EntityComparisonDetails CompareEntities(IEntity first, IEntity second)
        {
            if (first == null)
                throw new System.ArgumentNullException("first");
            if (second == null)
                throw new System.ArgumentNullException("second");

            // The union of both entities' fields is taken so that a property present on either
            // side is compared; Distinct keeps one entry when both report the same PropertyInfo.
            var fields = EnumEntityFields(first).Concat(EnumEntityFields(second)).Distinct().ToArray();

            var entityFieldComparisonResults =
                fields.Select(p => CompareEntityFields(first, second, p)).ToArray();

            return new EntityComparisonDetails(
                entityFieldComparisonResults,
                MergeComparisonResults(entityFieldComparisonResults.Select(p => p.Result)));
        }

        internal static ComparisonResult MergeComparisonResults(IEnumerable<ComparisonResult> results)
        {
            // Common and Unspecified carry no preference, so they are dropped before the distinct
            // results left are counted. For example, [Common, FirstCasePrioritized,
            // FirstCasePrioritized] leaves one entry and yields FirstCasePrioritized, while
            // [FirstCasePrioritized, SecondCasePrioritized] yields Discrepant.
            var arrayResults = results
                .Where(p => p != ComparisonResult.Common && p != ComparisonResult.Unspecified)
                .Distinct()
                .ToArray();

            switch (arrayResults.Length)
            {
                case 0:
                    // Nothing left, including empty input, means no field differs.
                    return ComparisonResult.Common;

                case 1:
                    return arrayResults[0];

                default:
                    return ComparisonResult.Discrepant;
            }
        }

        public static ComparisonResult CompareFieldValues(object fieldValueInFirstEntity, object fieldValueInSecondEntity)
        {
            return GenericFieldComparer.CompareFields(fieldValueInFirstEntity, fieldValueInSecondEntity);
        }

        public static string ResolveFieldLabel(IRepositorySession session, PropertyInfo fieldProperty)
        {
            var fieldLabelType = typeof(FieldLabel<,>).MakeGenericType(fieldProperty.DeclaringType, fieldProperty.PropertyType);
            // The label type is closed over the property's declaring type and its value type, and
            // the first stored entity whose PropertyName matches is used.
            var fieldLabel = session.FindEntities(fieldLabelType, string.Format("PropertyName='{0}'", fieldProperty.Name)).Cast<ILabel>().FirstOrDefault();
            
            if (fieldLabel != null)
            {
                return fieldLabel.Label;
            }

            // Without a stored label, the bare property name is shown.
            return fieldProperty.Name;
        }

        private static EntityFieldComparisonResult CompareEntityFields(IEntity first, IEntity second, PropertyInfo fieldProperty)
        {
            // Null index arguments suffice because indexed properties are excluded when the fields
            // are enumerated.
            var firstEntityFieldValue = fieldProperty.GetValue(first, null);
            var secondEntityFieldValue = fieldProperty.GetValue(second, null);

            var entityFieldComparisonResult = new EntityFieldComparisonResult(
                fieldProperty, firstEntityFieldValue, secondEntityFieldValue);

            return entityFieldComparisonResult;
        }

        /// <summary>
        /// Only readable, non-indexed properties are taken, and any whose type is an entity or an
        /// IEnumerable other than string is skipped, so nested entities and collections are not compared here.
        /// </summary>
        private static IEnumerable<PropertyInfo> EnumEntityFields(IEntity entity)
        {
            var readableProperties = entity.GetSupportedProperties(p => p.CanRead && !p.GetIndexParameters().Any());

            return readableProperties
                .Where(p => !typeof(IEntity).IsAssignableFrom(p.PropertyType))
                .Where(p => p.PropertyType == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(p.PropertyType));
        }
    }
}
