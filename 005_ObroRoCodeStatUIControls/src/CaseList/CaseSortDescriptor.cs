/*
 * Describes how a case list is sorted: which case field to sort by and whether the order is
 * reversed. CreateComparer turns that choice into an IComparer over case summaries by picking a
 * key selector for the field and comparing the keys through IComparable. The descriptor is a value
 * type with value equality, so two descriptors with the same field and direction are equal and
 * hash alike.
 */
using System;
using System.Collections.Generic;

using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStat.UI.Controls.CaseList
{
    public struct CaseSortDescriptor
    {
        public CaseField KeyField { get; set; }
        public bool Descending { get; set; }

        /// <summary>
        /// Chaining to this() zero-initializes the struct so its auto-properties can be assigned
        /// inside the constructor. Enum.IsDefined rejects values outside CaseField, such as a cast
        /// integer, before they can reach the key selector switch.
        /// </summary>
        public CaseSortDescriptor(CaseField keyField, bool descending = false) : this()
        {
            if (!Enum.IsDefined(typeof(CaseField), keyField))
                throw new ArgumentOutOfRangeException("keyField");

            KeyField = keyField;
            Descending = descending;
        }
        
        /// <summary>
        /// The key selector is picked once here and captured by the lambda, so KeyField changes
        /// made later do not affect a comparer that already exists.
        /// </summary>
        public IComparer<ICaseSummaryEntity> CreateComparer()
        {
            var keySelector = GetEntityKeySelector();

            // Descending order swaps the operands instead of negating the result, so each key's
            // own CompareTo decides the order in both directions.
            return !Descending
                ? new CaseComparer((l, r) => keySelector(l).CompareTo(keySelector(r)))
                : new CaseComparer((l, r) => keySelector(r).CompareTo(keySelector(l)));
        }

        /// <summary>
        /// Maps each CaseField to a function that returns a comparable key. Any value not listed
        /// throws, so adding an enum member needs a case here as well.
        /// </summary>
        private Func<ICaseSummaryEntity, IComparable> GetEntityKeySelector()
        {
            switch (KeyField)
            {
                case CaseField.None:
                    // Every case gets the same key, so all comparisons return 0 and the sort
                    // applies no key order.
                    return caseSummary => 0;
                case CaseField.PatientLastName:
                    return caseSummary => caseSummary.PatientLastName;
                case CaseField.PatientFirstName:
                    return caseSummary => caseSummary.PatientFirstName;
                case CaseField.PatientMiddleName:
                    return caseSummary => caseSummary.PatientMiddleName;
                case CaseField.UserEnteredPatientId:
                    return caseSummary => caseSummary.UserEnteredPatientId;
                case CaseField.UserEnteredIncidentId:
                    return caseSummary => caseSummary.UserEnteredIncidentId;
                case CaseField.AdjustedStartTime:
                    // A missing start time becomes DateTime.MinValue, so cases without a time sort
                    // first in ascending order and last in descending order.
                    return caseSummary => caseSummary.AdjustedStartTime.HasValue ? caseSummary.AdjustedStartTime.Value : DateTime.MinValue;
                case CaseField.DeviceModelString:
                    return caseSummary => caseSummary.DeviceModelString;
                case CaseField.DeviceId:
                    return caseSummary => caseSummary.DeviceId;
                case CaseField.HasAttachments:
                    // The flag is negated because false compares below true. A case with
                    // attachments gets the key false and so comes first in ascending order.
                    return caseSummary => !caseSummary.HasAttachments;
                case CaseField.HasAudio:
                    return caseSummary => !caseSummary.HasAudio;
                case CaseField.StatusString:
                    return caseSummary => caseSummary.StatusString;
                case CaseField.Notes:
                    return caseSummary => caseSummary.Notes;
                default:
                    // Only reachable through a KeyField that was assigned through the setter
                    // rather than checked by the constructor.
                    throw new ArgumentOutOfRangeException();
            }
        }

        #region Class CaseComparer

        /// <summary>
        /// Adapts a comparison delegate to IComparer so it can be passed to sorting APIs that take
        /// a comparer.
        /// </summary>
        private class CaseComparer : IComparer<ICaseSummaryEntity>
        {
            private readonly Func<ICaseSummaryEntity, ICaseSummaryEntity, int> _comparer;

            public CaseComparer(Func<ICaseSummaryEntity, ICaseSummaryEntity, int> comparer)
            {
                if (comparer == null)
                    throw new ArgumentNullException("comparer");

                _comparer = comparer;
            }

            public int Compare(ICaseSummaryEntity left, ICaseSummaryEntity right)
            {
                return _comparer(left, right);
            }
        }

        #endregion

        #region Object members

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            // The exact type check rejects every other boxed type, so the cast on the next line
            // cannot fail.
            if (obj.GetType() != typeof(CaseSortDescriptor)) return false;
            return Equals((CaseSortDescriptor)obj);
        }

        public bool Equals(CaseSortDescriptor other)
        {
            // Two descriptors are equal only when both the key field and the direction match.
            return Equals(other.KeyField, KeyField) && other.Descending.Equals(Descending);
        }

        public override int GetHashCode()
        {
            // The multiply can overflow. unchecked lets it wrap instead of throwing in a checked
            // build. Multiplying by 397 before the XOR keeps the field and the direction from
            // cancelling each other out.
            unchecked
            {
                return (KeyField.GetHashCode() * 397) ^ Descending.GetHashCode();
            }
        }

        public static bool operator ==(CaseSortDescriptor left, CaseSortDescriptor right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(CaseSortDescriptor left, CaseSortDescriptor right)
        {
            return !left.Equals(right);
        }
        #endregion
    }
}
