using System;

namespace ObroRo.CodeStat.UI.Controls.CaseView.NewCaseCreation
{
    /// <summary>
    /// Carries the persistent id of the newly saved case, the same kind of id that SelectCasesById
    /// matches.
    /// </summary>
    public class NewCaseCreatedEventArgs : EventArgs
    {
        public int CasePersistentId { get; private set; }

        public NewCaseCreatedEventArgs(int casePersistentId)
        {
            CasePersistentId = casePersistentId;
        }
    }
}
