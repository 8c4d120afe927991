/*
 * First wizard page. Holds no data and reports valid unconditionally.
 */
using ObroRo.CodeStat.UI.CaseMerge.Model;
using ObroRo.CodeStat.UI.CaseMerge.Resources;
using ObroRo.Common.Presentation.UISettings;


namespace ObroRo.CodeStat.UI.CaseMerge.ViewModels
{
    internal class WelcomePageViewModel : WizardPageViewModel
    {
        public WelcomePageViewModel(CaseMergeSession session, UIPropertyBag uiSettings)
            : base(LocalizableStrings.PageDisplayNameWelcome, session, uiSettings)
        {
        }

        internal override bool IsValid()
        {
            return true;
        }
    }
}
