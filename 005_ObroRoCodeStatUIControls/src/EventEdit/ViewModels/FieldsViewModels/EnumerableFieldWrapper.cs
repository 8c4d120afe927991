/*
 * Wraps an enumerable view model for display with a label that is always shown.
 */
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CodeStat.UI.Controls.EventEdit.ViewModels.FieldsViewModels
{
    public class EnumerableFieldWrapper : ViewModelBase
    {
        public EnumerableFieldWrapper(ViewModelBase enumerableViewModel)
        {
            EnumerableViewModel = enumerableViewModel;
            // The label is copied once here, so later changes to the wrapped model's DisplayName
            // do not reach it.
            FieldLabel = enumerableViewModel.DisplayName;
        }

        public ViewModelBase EnumerableViewModel { get; private set; }

        public string FieldLabel { get; private set; }

        public bool ShowLabel
        {
            get { return true; }
        }
    }
}
