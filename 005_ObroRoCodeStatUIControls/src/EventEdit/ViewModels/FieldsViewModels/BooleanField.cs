/*
 * Boolean event field view model that adds a settable IsVisible flag to its base field.
 */
using ObroRo.CodeStatDataModel.BusinessLogic;

namespace ObroRo.CodeStat.UI.Controls.EventEdit.ViewModels.FieldsViewModels
{
    public class BooleanField : EventFieldBase<bool>
    {
        public BooleanField(string fieldName, bool isEditable) : base(fieldName, 0, isEditable, false)
        {
        }

        public bool IsVisible { get; set; }
    }
}
