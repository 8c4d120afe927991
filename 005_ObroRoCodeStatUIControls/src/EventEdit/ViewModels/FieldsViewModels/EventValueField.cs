/*
 * A text field bound to one value of the edited event: it shows the original value as text and
 * reports every change to the EventEditor as a pending edit.
 */
using ObroRo.CodeStat.UI.Controls.EventEdit.Resources;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Templates.Abstract;

namespace ObroRo.CodeStat.UI.Controls.EventEdit.ViewModels.FieldsViewModels
{
    public class EventValueField : TextField
    {
        private readonly EventEditor _eventEditor;
        private readonly IEventValueEntityTemplate _valueTemplate;

        public EventValueField(
            EventEditor eventEditor,
            int maxLength, 
            IEventValueEntityTemplate valueTemplate,
            bool editable = true)
            : base(string.Format(LocalizableEventEditStrings.EventValueLabelFormatString, valueTemplate.Label), maxLength, editable)
        {
            if (eventEditor == null)
            {
                throw new System.ArgumentNullException("eventEditor");
            }
            if (valueTemplate == null)
            {
                throw new System.ArgumentNullException("valueTemplate");
            }

            // The handler is subscribed and the editor and template fields are assigned before
            // DisplayValue is set below, so the initial text is already recorded as an edit; a
            // stored false shows as "False" and is later parsed back to false.
            ValueChanged += DetailParameterChanged;           
            _eventEditor = eventEditor;
            _valueTemplate = valueTemplate;

            // A value missing from the original event shows an empty field, and since empty text
            // differs from the initial null, that empty text is reported as well.
            IEventValueEntity value = eventEditor.OriginalEvent.Values.ByType(valueTemplate.ValueType);
            if (value != null)
            {
                switch (value.Template.DataType)
                {
                    case EventValueDataType.Int32:                      
                        DisplayValue = value.ValueInt32InConfiguredUnits.ToString();
                        break;

                    case EventValueDataType.Boolean:
                        DisplayValue = value.ValueBoolean.ToString();
                        break;

                    case EventValueDataType.String:
                        DisplayValue = value.ValueString;
                        break;

                    default:                    
                        throw new System.ArgumentOutOfRangeException();
                }
            }
            else
            {
                DisplayValue = string.Empty;
            }
        }

        private void DetailParameterChanged(string value)
        {
            _eventEditor.ModifyEventValue(_valueTemplate.ValueType, value);
        }
    }
}
