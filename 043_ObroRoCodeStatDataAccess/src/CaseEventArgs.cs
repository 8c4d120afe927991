/*
 * Event argument types that carry a case's persistent id; the loaded variant also carries the case
 * revision bytes and rejects a null revision.
 */
using System;

namespace ObroRo.CodeStatDataAccess
{
    public class CaseEventArgs : EventArgs
    {
        public int CasePersistentId
        {
            get;
            private set;
        }

        public CaseEventArgs(int caseId)
        {
            CasePersistentId = caseId;
        }
    }

    public class CaseDeletedEventArgs : CaseEventArgs
    {
        public CaseDeletedEventArgs(int casePersistentId)
            : base(casePersistentId)
        {
        }
    }

    public class CaseLoadedEventArgs : CaseEventArgs
    {
        public byte[] CaseRevision
        {
            get;
            private set;
        }

        public CaseLoadedEventArgs(int casePersistendId, byte[] caseRevision)
            : base(casePersistendId)
        {
            // The array is stored as given, so later changes to the caller's array show through
            // CaseRevision.
            if (caseRevision == null)
            {
                throw new ArgumentNullException("caseRevision");
            }
            CaseRevision = caseRevision;
        }
    }
}
