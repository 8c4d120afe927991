/*
 * A string-valued event field that passes name, maximum length and editability on, always with
 * true as the fourth argument.
 */
namespace ObroRo.CodeStat.UI.Controls.EventEdit.ViewModels.FieldsViewModels
{
    public class TextField : EventFieldBase<string>
    {
        public TextField(string fieldName, int maxLength, bool isEditable = true) : base(fieldName, maxLength, isEditable, true) { }
    }
}
