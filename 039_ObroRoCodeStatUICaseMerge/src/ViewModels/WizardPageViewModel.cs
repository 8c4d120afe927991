/*
 * Base for the merge wizard pages. It keeps the shared session and UI settings, both required, and
 * tracks whether the page is the current one, with change notification. Each page supplies its own
 * IsValid rule.
 */
using System;
using ObroRo.CodeStat.UI.CaseMerge.Model;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.UISettings;


namespace ObroRo.CodeStat.UI.CaseMerge.ViewModels
{
    public abstract class WizardPageViewModel : ViewModelBase
    {
        private bool _isCurrentPage;
        private readonly UIPropertyBag _uiSettings;

        
        protected WizardPageViewModel(string displayName, CaseMergeSession session, UIPropertyBag uiSettings) :
            base(displayName)
        {
            if (session == null) throw new ArgumentNullException("session");
            if (uiSettings == null) throw new ArgumentNullException("uiSettings");

            Session = session;
            _uiSettings = uiSettings;
        }

        public bool IsCurrentPage
        {
            get { return _isCurrentPage; }
            set { ChangeValueProperty("IsCurrentPage", ref _isCurrentPage, value); }
        }

        public UIPropertyBag UISettings
        {
            get { return _uiSettings; }
        }

        /// <summary>
        /// Set only in the constructor and never null afterwards.
        /// </summary>
        protected CaseMergeSession Session { get; private set; }

        internal abstract bool IsValid();
    }
}
