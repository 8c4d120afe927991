/*
 * Holds the outcome of comparing two entities field by field: the per-field results together with
 * one merged result. EntityHelper.CompareEntities builds it, and both properties are set only
 * here.
 */
using System.Collections.Generic;

namespace ObroRo.CodeStat.CaseMerge.Actions
{
    internal class EntityComparisonDetails
    {
        public EntityComparisonDetails(
            IEnumerable<EntityFieldComparisonResult> fieldsComparisonResults,
            ComparisonResult totalResult)
        {
            // A null field sequence is rejected up front; an empty one is accepted.
            if (fieldsComparisonResults == null)
                throw new System.ArgumentNullException("fieldsComparisonResults");

            FieldsComparisonResults = fieldsComparisonResults;
            TotalResult = totalResult;
        }

        /// <summary> Результат попарного сравнения полей сущностей . </summary>
        public IEnumerable<EntityFieldComparisonResult> FieldsComparisonResults { get; private set; }

        /// <summary> Суммарный результат сравнения. </summary>
        public ComparisonResult TotalResult { get; private set; }
    }
}
