/*
 * Groups several merge actions under one field entry and derives a single resolution from them.
 * The constructor splits the children into case fields still Unspecified and everything else.
 * Setting Resolution later passes the choice only to the first group. Execute runs the second
 * group, then the first. IsFirstCaseMeaningful is true when any child reports it.
 */
namespace ObroRo.CodeStat.CaseMerge.Actions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Abstract;
    using CodeStatDataModel.Entities.Abstract;

    internal sealed class CompositeMergeAction : CaseField
    {
        // ReSharper disable once StyleCop.SA1650
        public CompositeMergeAction(string fieldCategory, string fieldName, string firstEntityLabel, string secondEntityLabel, IEnumerable<IMergeAction> fieldMergeActions)
            : base(fieldCategory, fieldName)
        {
            if (fieldMergeActions == null)
            {
                throw new ArgumentNullException("fieldMergeActions");
            }

            // Materialised once, so the caller's sequence is enumerated a single time.
            var actions = fieldMergeActions.ToArray();
            this._initiallyDiscrepantFields =
                actions.OfType<ICaseField>()
                    .Where(f => f.Resolution == Resolution.Unspecified)
                    .ToArray();
            // Except yields distinct elements, so an action passed twice among the resolved ones
            // is kept once; this group also holds every child that is not an ICaseField.
            this._initiallyResolvedFields =
                actions.Except(this._initiallyDiscrepantFields)
                    .ToArray();

            FirstValueString = firstEntityLabel ?? String.Empty;
            SecondValueString = secondEntityLabel ?? String.Empty;

            // Any open discrepancy leaves the whole group Unspecified until Resolution is set.
            if (this._initiallyDiscrepantFields.Length > 0)
            {
                base.Resolution = Resolution.Unspecified;
                return;
            }

            var initiallyResolvedCaseFields = this._initiallyResolvedFields.OfType<ICaseField>().ToArray();
            var resolutions =
                initiallyResolvedCaseFields
                    .Select(ma => ma.Resolution)
                    .Distinct()
                    .ToArray();

            // Example: TakeFromFirstCase plus TakeFromSecondCase gives two distinct values, hence
            // Combine; two TakeFromFirstCase children give TakeFromFirstCase; no case-field
            // children give Indifferent.
            switch (resolutions.Length)
            {
                case 0:
                    base.Resolution = Resolution.Indifferent;
                    break;
                case 1:
                    base.Resolution = resolutions[0];
                    break;
                default:
                    base.Resolution = Resolution.Combine;
                    break;
            }

            // Children that are not case fields carry no resolution; e.g. one TakeFromFirstCase
            // field plus one InternalMergeAction gives 2 != 1, hence Combine.
            if (this._initiallyResolvedFields.Length > 0 && this._initiallyResolvedFields.Length != initiallyResolvedCaseFields.Length)
            {
                base.Resolution = Resolution.Combine;
            }
        }

        // ReSharper disable once StyleCop.SA1650
        public CompositeMergeAction(string fieldCategory, string fieldName, string firstEntityLabel, string secondEntityLabel, params IMergeAction[] fieldMergeActions)
            : this(fieldCategory, fieldName, firstEntityLabel, secondEntityLabel, (IEnumerable<IMergeAction>)fieldMergeActions)
        {
        }

        public override Resolution Resolution
        {
            get
            {
                return base.Resolution;
            }

            set
            {
                base.Resolution = value;

                // Children resolved at construction keep their own choice; only those that started
                // Unspecified take the new value.
                foreach (var action in this._initiallyDiscrepantFields)
                {
                    action.Resolution = value;
                }
            }
        }

        public override bool IsFirstCaseMeaningful
        {
            get
            {
                if (!this._initiallyResolvedFields.Any(f => f.IsFirstCaseMeaningful))
                {
                    return this._initiallyDiscrepantFields.Any(f => f.IsFirstCaseMeaningful);
                }

                return true;
            }
        }

        public override void Execute(ICaseEntity firstCase, ICaseEntity secondCase, ICaseEntity targetCase)
        {
            // Resolved children run before the ones that started discrepant.
            foreach (var action in this._initiallyResolvedFields.Concat(this._initiallyDiscrepantFields))
            {
                action.Execute(firstCase, secondCase, targetCase);
            }
        }

        private readonly IMergeAction[] _initiallyResolvedFields;

        private readonly ICaseField[] _initiallyDiscrepantFields;
    }
}
