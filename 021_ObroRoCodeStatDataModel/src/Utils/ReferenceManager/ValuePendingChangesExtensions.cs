/*
 * Helpers for testing ValuePendingChanges flags.
 */
#region Using

using System;

#endregion Using

namespace ObroRo.CodeStatDataModel.Utils.ReferenceManager
{
    public static class ValuePendingChangesExtensions
    {
        #region Public methods

        public static bool IsChanged(this ValuePendingChanges changes)
        {
            // Any value other than NoChanges, whatever flags it holds, counts as changed.
            return changes != ValuePendingChanges.NoChanges;
        }

        public static bool IsFlagSet(this ValuePendingChanges changes, ValuePendingChanges requestedFlag)
        {
            // Only the two single flags may be asked for. NoChanges or a combined value throws
            // ArgumentOutOfRangeException.
            if(requestedFlag != ValuePendingChanges.ValueHasChanges &&
               requestedFlag != ValuePendingChanges.ValueIsNotInRepository)
            {
                throw new ArgumentOutOfRangeException("requestedFlag");
            }

            return (changes & requestedFlag) == requestedFlag;
        }

        #endregion Public methods
    }
}
