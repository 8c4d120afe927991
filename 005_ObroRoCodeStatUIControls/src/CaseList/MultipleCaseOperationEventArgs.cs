/*
 * Carries the case view models for an event that acts on several cases at once, exposed as
 * CaseViewModels; both constructors reject null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.UI.Controls.CaseList.ViewModels;

namespace ObroRo.CodeStat.UI.Controls.CaseList
{
    public class MultipleCaseOperationEventArgs : EventArgs
    {
        public IList<CaseViewModel> CaseViewModels { get; private set; }

        public MultipleCaseOperationEventArgs( IEnumerable<CaseViewModel> caseViewModels )
        {
            if (caseViewModels == null)
                throw new ArgumentNullException("caseViewModels");

            // The sequence is copied into a new list, so later changes to the source do not show
            // up here.
            CaseViewModels = caseViewModels.ToList();
        }

        public MultipleCaseOperationEventArgs(IList<CaseViewModel> caseViewModels)
        {
            if (caseViewModels == null)
                throw new ArgumentNullException("caseViewModels");
            
            // The caller's list is kept as it is, not copied. An argument typed as IList picks
            // this overload over the enumerable one.
            CaseViewModels = caseViewModels;
        }
    }
}
