using System;
using ObroRo.CodeStat.UI.Controls.CaseList;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CSS.ToolBox.ReferenceCounting;

namespace ObroRo.CodeStat.UI.Controls.MainWindow
{
    /// <summary>
    /// event args to request to open a case view
    /// </summary>
    public class CaseViewOpenRequestedEventArgs : EventArgs
    {
        /// <summary>
        /// parent-child reference to the case entity which has been loaded by the view model.
        /// View Model must dispose this reference at the View Model thread.
        /// </summary>
        public RefCounted<ICaseEntity> CaseEntityRef { get; private set; }

        /// <summary>
        /// defines the type of view to open
        /// </summary>
        public CaseViewMode Mode { get; private set; }

        /// <summary>
        /// A title for the case view if the name will not be taken from the entity (provided by CaseEntityRef)
        /// </summary>
        public string CaseTitle { get; private set; }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="caseEntityRef">parent -> child reference to the loaded case entity</param>
        /// <param name="mode">which view to use to display the case</param>
        /// <param name="caseTitle">view title</param>
        public CaseViewOpenRequestedEventArgs(RefCounted<ICaseEntity> caseEntityRef, CaseViewMode mode, string caseTitle = null)
        {
            // A null reference is refused because receivers release it and rely on it to hold the
            // case. The title may be null, in which case the name comes from the entity.
            if (caseEntityRef == null)
            {
                throw new ArgumentNullException("caseEntityRef");
            }

            // The reference is stored as given. The receiver releases it on the view model thread.
            CaseEntityRef = caseEntityRef;
            Mode = mode;
            CaseTitle = caseTitle;
        }
    }
}
