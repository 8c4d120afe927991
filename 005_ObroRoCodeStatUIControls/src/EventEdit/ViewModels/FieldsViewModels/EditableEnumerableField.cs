/*
 * A text list field that is always editable, passing its name, length limit, selection flag and
 * items to the base.
 */
using System.Collections.Generic;

namespace ObroRo.CodeStat.UI.Controls.EventEdit.ViewModels.FieldsViewModels
{
    public class EditableEnumerableField : EnumerableField<string>
    {
        public EditableEnumerableField(
            string fieldName, 
            int maxLength, 
            bool allowSelectItems, 
            IEnumerable<string> items)
            :base(fieldName, maxLength, true, allowSelectItems, items)
        {
        }        
    }
}
