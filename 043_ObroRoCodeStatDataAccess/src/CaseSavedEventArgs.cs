/*
 * Carries the persistent id and the revision bytes of a case that was saved.
 */
using System;

namespace ObroRo.CodeStatDataAccess
{
    public class CaseSavedEventArgs : CaseEventArgs
    {
        #region Constructors

        /// <summary>
        /// Initializes a new <see cref="CaseSavedEventArgs"/> instance.
        /// </summary>
        public CaseSavedEventArgs(int casePersistendId, byte[] caseRevision)
            : base(casePersistendId)
        {
            if (caseRevision == null)
            {
                throw new ArgumentNullException("caseRevision");
            }

            // The array is stored as given, without a copy, so later changes to the caller's array
            // show through CaseRevision.
            CaseRevision = caseRevision;
        }

        #endregion

        #region Properties

        public byte[] CaseRevision { get; private set; }

        #endregion
    }
}
