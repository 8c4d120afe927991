using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

using ObroRo.CSS.ToolBox.Localization;
using ObroRo.CodeStat.CaseMerge.Actions;
using ObroRo.CodeStat.CaseMerge.Resources;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStat.CaseMerge
{
    /// <summary>
    /// Contains methods to simplify dealing with the passive entities.
    /// </summary>
    internal static class EntityHelper
    {
        #region AreEntitiesEquals<TEntity> Method

        /// <summary>
        /// Determines if two entity objects are equal based on the value of all their Visible and HasValue fields.
        /// </summary>
        /// <typeparam name="TEntity">The type of the entity objects compared.</typeparam>
        /// <param name="first">The first entity object to be compared.</param>
        /// <param name="second">The second entity object to be compared.</param>
        /// <returns>true if both entity objects are equal. false otherwise.</returns>
        public static bool AreEntitiesEqual<TEntity>(TEntity first, TEntity second)
            where TEntity : IWritableEntity
        {
            // Only a Common result counts as equal. A one-sided priority or a Discrepant result
            // both count as not equal.
            return CompareEntities<TEntity>(first, second) == ComparisonResult.Common;
        }

        #endregion

        #region IsEntityBlank<TEntity> Method

        /// <summary>
        /// Determines whether the entity object has nulls/default values in all Visible and HasValue fields.
        /// </summary>
        /// <typeparam name="TEntity">
        /// The compile time type of the entity object. This is typically an IEntityInterface implemented by the entity.
        /// However, if the entity has complex private or protected properties, the concrete type should be used.
        /// </typeparam>
        /// <param name="entity">The entity object which will be checked.</param>
        /// <param name="excludedFields">The optional list of property info objects tagged with fields which will not be checked.</param>
        /// <returns>
        /// true if the entity is blank, i.e. its Visible and HasValue fields contain nulls/default values;
        /// otherwise false.
        /// </returns>
        public static bool IsEntityBlank<TEntity>(TEntity entity, params PropertyInfo[] excludedFields)
            where TEntity : IWritableEntity
        {
            // The compile-time type, not the runtime type, decides which properties are read.
            // ListEntityProperties rejects any type that is not an interface.
            return IsEntityBlank(typeof(TEntity), entity, excludedFields);
        }

        /// <summary>
        /// Determines whether the entity object has nulls/default values in all Visible and HasValue fields.
        /// </summary>
        /// <param name="entityType">The compile time type of the entity object.</param>
        /// <param name="first">The entity object which will be checked.</param>
        /// <param name="excludedFields">The optional list of property info objects tagged with fields which will not be checked.</param>
        /// <returns>
        /// true if the entity is blank, i.e. its Visible and HasValue fields contain nulls/default values;
        /// otherwise false.
        /// </returns>
        static bool IsEntityBlank(Type entityType, Object first, params PropertyInfo[] excludedFields)
        {
            // A field counts as blank when its localized string is null or empty. Nested CaseField
            // and MetaDataEntity properties are checked recursively through their declared
            // property type, and the same exclusions apply at every level.
            var comparisonResults = ListEntityProperties(entityType, EntityPropertyCategory.Primary)
                .Except(excludedFields)
                .Select(f => String.IsNullOrEmpty(f.GetValue(first, null).ToLocalizedStringAuto()))
                .Concat(
                    ListEntityProperties(entityType, EntityPropertyCategory.ChildEntity, EntityPropertyCategory.PartialEntity)
                        .Select(f => Object.ReferenceEquals(f.GetValue(first, null), null) || IsEntityBlank(f.PropertyType, f.GetValue(first, null), excludedFields))
                )
                .Distinct()
                .ToArray();

            // All on an empty array returns true, so an entity with no checked fields counts as
            // blank. Distinct leaves at most true and false, which does not change the outcome.
            return comparisonResults.All(f => f);
        }

        #endregion

        #region CompareEntities<TEntity> Method

        /// <summary>
        /// Determines if two entity objects are equal based on the value of all their PropertyEntity fields.
        /// </summary>
        /// <typeparam name="TEntity">The type of the entity objects compared.</typeparam>
        /// <param name="first">The first entity object to be compared.</param>
        /// <param name="second">The second entity object to be compared.</param>
        /// <param name="excludedFields">The optional list of property infos refering to the fields which will be ignored</param>
        /// <returns>true if both entity objects are equal. false otherwise.</returns>
        public static ComparisonResult CompareEntities<TEntity>(TEntity first, TEntity second, params PropertyInfo[] excludedFields)
            where TEntity : IWritableEntity
        {
            return CompareEntities(typeof(TEntity), first, second, excludedFields);
        }

        /// <summary>
        /// This non-generic overload exists for the recursion, which only knows each nested
        /// property's declared type.
        /// </summary>
        static ComparisonResult CompareEntities(Type entityType, Object first, Object second, params PropertyInfo[] excludedFields)
        {
            // Null entities are compared before any reflection. Both null gives Common. Otherwise
            // the side holding an entity, even a blank one, takes priority.
            if (Object.ReferenceEquals(first, null) && Object.ReferenceEquals(second, null))
            {
                return ComparisonResult.Common;
            }

            if (Object.ReferenceEquals(first, null))
            {
                return ComparisonResult.SecondCasePrioritized;
            }

            if (Object.ReferenceEquals(second, null))
            {
                return ComparisonResult.FirstCasePrioritized;
            }

            // Plain fields go to GenericFieldComparer, and nested entities recurse with the same
            // exclusions. Only the set of results matters to the merge, so Distinct does not
            // change the outcome.
            var comparisonResults = ListEntityProperties(entityType, EntityPropertyCategory.Primary)
                .Except(excludedFields)
                .Select(f => GenericFieldComparer.CompareFields(f.GetValue(first, null), f.GetValue(second, null)))
                .Concat(
                    ListEntityProperties(entityType, EntityPropertyCategory.ChildEntity, EntityPropertyCategory.PartialEntity)
                        .Select(f => CompareEntities(f.PropertyType, f.GetValue(first, null), f.GetValue(second, null), excludedFields))
                )
                .Distinct()
                .ToArray();

            return MergeComparisonResults(comparisonResults);
        }

        /// <summary>
        /// The merge follows these rules. Common results are ignored. Any Unspecified wins. If
        /// every remaining result favours one side, that side wins. Any other mix is Discrepant.
        /// Examples: {Common, First, First} gives First; {First, Second} gives Discrepant; {First,
        /// Unspecified} gives Unspecified; no arguments gives Common.
        /// </summary>
        public static ComparisonResult MergeComparisonResults(params ComparisonResult[] comparisonResults)
        {
            // Common is dropped first, so fields that are equal in both cases do not block a
            // one-sided priority.
            comparisonResults = comparisonResults.Where(r => r != ComparisonResult.Common).ToArray();

            // Significant changes:
            if (comparisonResults.Length > 0)
            {
                // This check runs before the All tests, so a single Unspecified overrides any
                // priority.
                if (comparisonResults.Any(r => r == ComparisonResult.Unspecified)) return ComparisonResult.Unspecified;

                if (comparisonResults.All(r => r == ComparisonResult.FirstCasePrioritized)) return ComparisonResult.FirstCasePrioritized;

                if (comparisonResults.All(r => r == ComparisonResult.SecondCasePrioritized)) return ComparisonResult.SecondCasePrioritized;
            }
            else
            {
                return ComparisonResult.Common;
            }

            // This is reached when the remaining results mix both sides or include Discrepant.
            return ComparisonResult.Discrepant;
        }

        #endregion

        #region ResolveFieldLabel Method

        /// <summary>
        /// Retrieves labels from Predefined and Central fields.
        /// </summary>
        /// <param name="repositorySession">The open repository session.</param>
        /// <param name="property">
        /// The property of a passive entity for which the label should be provided.
        /// The property must be tagged with one of the following attributes:
        /// HasFieldDefinitionAttribute, LabeledFieldAttribute.
        /// </param>
        /// <returns>The localized label of the Predefined or Central field.</returns>
        public static String ResolveFieldLabel(IRepositorySession repositorySession, PropertyInfo property)
        {
            // Check if the property has a label from middleware
            var dataEntryField = property
                .GetCustomAttributes(typeof(HasFieldDefinitionAttribute), false)
                .Cast<HasFieldDefinitionAttribute>()
                .Select(attr => attr.FieldId)
                .SingleOrDefault();

            // A HasFieldDefinitionAttribute takes precedence over a LabeledFieldAttribute. A
            // FieldId equal to the default value is treated as if the attribute were absent.
            // SingleOrDefault throws if the attribute appears more than once.
            if (dataEntryField != default(DataEntryField))
            {
                // The session is used only on this path. A property labelled only through
                // LabeledFieldAttribute needs no session.
                IPredefinedFieldDefinitionEntity fieldDef = repositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(dataEntryField);
                // A hidden predefined field yields null rather than a label, and
                // ResolveEntityLabel relies on that to skip it.
                return fieldDef.IsHidden ? null : fieldDef.Label;
            }

            // Check if the property have a label defined localy
            var displayLabel = property
                .GetCustomAttributes(typeof(LabeledFieldAttribute), false)
                .Cast<LabeledFieldAttribute>()
                .Select(attr => attr.FieldLabel)
                .SingleOrDefault();

            // A default FieldLabel is treated as no label.
            if (displayLabel != default(FieldLabel))
            {
                return displayLabel.ToLocalizedString();
            }

            // A property carrying neither attribute is a caller error. The message is not
            // localized, so it is formatted with the invariant culture.
            throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, NonLocalizableStrings.PropertyHasNoAssociatedLabelFormatString, property));
        }

        #endregion

        #region ResolveEntityLabel<TEntity> Method

        /// <summary>
        /// Returns the text representation of the passive entity based on all of the fields it is made up of.
        /// All the entity's fields are checked for Predefined and Central labels.
        /// </summary>
        /// <typeparam name="TEntity">The compile time type of the entity object.</typeparam>
        /// <param name="entity">The non-null entity to be represented.</param>
        /// <param name="excludedFields">The optional list of property info objects tagged with fields which will not be resolved.</param>
        /// <returns>The text representation of the entity based on all of it's fields combined.</returns>
        public static String ResolveEntityLabel<TEntity>(TEntity entity, params PropertyInfo[] excludedFields)
             where TEntity : IWritableEntity
        {
            // Only Field properties are listed; nested entities are not included. Hidden fields
            // and fields with an empty value string are skipped. The format call uses the current
            // culture.
            IEnumerable<String> labelStrings =
                from property in ListEntityProperties(typeof(TEntity), EntityPropertyCategory.Primary).Except(excludedFields)
                let label = ResolveFieldLabel(entity.RepositorySession, property)
                where label != null
                let valueString = property.GetValue(entity, null).ToLocalizedStringAuto()
                where !String.IsNullOrEmpty(valueString)
                select String.Format(LocalizableStrings.FieldLabelAndValueFormatString, label, valueString);

            // Lines are separated, not terminated, by line breaks. Two qualifying fields give two
            // lines with one break between them, and no qualifying field gives an empty string.
            var entityLabelStringBuilder = new StringBuilder();
            foreach (var labelString in labelStrings)
            {
                if (entityLabelStringBuilder.Length > 0)
                {
                    entityLabelStringBuilder.AppendLine();
                }
                entityLabelStringBuilder.Append(labelString);
            }

            return entityLabelStringBuilder.ToString();
        }

        #endregion

        #region ListEntityProperties Method

        /// <summary>
        /// Reads all properties of an entity object, including its base entities.
        /// </summary>
        /// <param name="entityType">The Type of the entity object whose properties we need to list.</param>
        /// <param name="categories">The categories of properties which need to be listed.</param>
        /// <returns>All properties reflecting to a property of the specified entity.</returns>
        public static IEnumerable<PropertyInfo> ListEntityProperties(Type entityType, params EntityPropertyCategory[] categories)
        {
            if (entityType == null) throw new ArgumentNullException("entityType");

            // Single throws unless every listed property carries exactly one
            // EntityPropertyAttribute.
            return ListEntityProperties(entityType)
                .Select(p => new { p, cat = p.GetCustomAttributes(typeof(EntityPropertyAttribute), false).Cast<EntityPropertyAttribute>().Single().Category })
                .Where(a => categories.Contains(a.cat))
                .Select(a => a.p);
        }

        /// <summary>
        /// Reads a list of properties of an interface, also from its base interfaces.
        /// </summary>
        /// <param name="type">The type which will have its properties listed. Must be an interface type.</param>
        /// <returns>All type's properties, including its base classes.</returns>
        static IEnumerable<PropertyInfo> ListEntityProperties(this Type type)
        {
            // Only interface types are accepted, because base types are found through
            // GetInterfaces.
            if (!type.IsInterface) throw new ArgumentOutOfRangeException("type");

            // An interface type reports only its own declared properties, so base interfaces are
            // walked explicitly.
            return
                type.GetProperties()
                .Concat(type.GetInterfaces().SelectMany(i => i.ListEntityProperties()));
        }

        #endregion
    }
}
