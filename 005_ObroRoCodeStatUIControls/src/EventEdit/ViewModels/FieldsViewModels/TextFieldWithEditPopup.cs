/*
 * View model that shows a text field's label and opens a text editor popup to change the field's
 * value. Each run of the command builds a new editor that is read-only when the field is not
 * editable, limited to the field's maximum length and seeded with its current display value.
 */
using System;
using System.Windows.Input;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.Shared.ViewModels;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CodeStat.UI.Controls.EventEdit.ViewModels.FieldsViewModels
{
    public class TextFieldWithEditPopup : ChildAsyncViewModel
    {
        private readonly TextField _textField;
        private ICommand _showEditPopupCommand;

        public TextFieldWithEditPopup(IRootContext rootContext, TextField textField)
            :base(rootContext)
        {
            _textField = textField;
        }

        public string FieldLabel => _textField.FieldLabel;
        public TextField TextField => _textField;
        public bool ShowLabel => _textField.ShowLabel;

        public ICommand ShowEditPopupCommand => _showEditPopupCommand ?? (_showEditPopupCommand = new DelegateCommand(ShowEditPopup));

        private void ShowEditPopup()
        {
            var editor = new TextEditorViewModel(!_textField.IsEditable, _textField.MaxLength, _textField.DisplayValue,
                Resources.LocalizableEventEditStrings.NotePopupTitle);
            editor.EditingCompleted += (s, e) =>
                {
                    RootContext.RemoveBlockingPopupViewModel(editor);
                    // The popup is taken off the root context first, then the trimmed text is
                    // written back, so "  note " becomes "note". Cancel only removes the popup.
                    _textField.DisplayValue = editor.Text.Trim();
                };
            editor.EditingCanceled += (s, e) => RootContext.RemoveBlockingPopupViewModel(editor);

            RootContext.EnqueueBlockingPopupViewModel(editor);
        }
    }
}
