using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ObroRo.CodeStat.UI.Controls.EventEdit.ViewModels.FieldsViewModels;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CSS.ToolBox;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CodeStatDataModel.Entities.Templates;
using ObroRo.CodeStatDataModel.Entities.Templates.Abstract;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStat.UI.Controls.EventEdit.Resources;

namespace ObroRo.CodeStat.UI.Controls.EventEdit.ViewModels
{
    /// <summary>
    /// View-model for handling selection of subcategory for an event and related event-setup
    /// </summary>
    public class EventSubCategorySelectionViewModel : ViewModelBase
    {
        /// <summary>
        /// the event-category of all the subcategories to edit
        /// </summary>
        private readonly EventCategory _category;
        /// <summary>
        /// The eventeditor
        /// </summary>
        private readonly EventEditor _eventEditor;
        /// <summary>
        /// The subcategory for the event
        /// </summary>
        private readonly ViewModelBase _subCategory;
        /// <summary>
        /// Collection of event-values to edit
        /// </summary>
        private readonly ObservableCollection<EventValueField> _eventValues;
        /// <summary>
        /// Determines if the editor-view is readonly
        /// </summary>
        private readonly bool _isReadonlyMode;

        /// <summary>
        /// Initializes a new <see cref="EventSubCategorySelectionViewModel"/>-instance
        /// </summary>
        /// <param name="category">Defines which type of technical comment to edit</param>
        /// <param name="eventEditor">The event-editor for editing the selected subcategory</param>
        /// <param name="isReadonlyMode">Determines if the editor-view is readonly</param>
        public EventSubCategorySelectionViewModel(EventCategory category, EventEditor eventEditor, bool isReadonlyMode)
        {
            // Checked first because the constructor reads OriginalEvent right away.
            if (eventEditor == null)
                throw new ArgumentNullException("eventEditor");

            _category = category;
            _eventEditor = eventEditor;
            _isReadonlyMode = isReadonlyMode;
			
            // Must exist before UpdateEventValueFields runs below.
            _eventValues = new ObservableCollection<EventValueField>();
            string eventValueTitle = String.Format(LocalizableEventEditStrings.EventValueLabelFormatString,
                                                    _category.ToLocalizedString());
            if (_category == EventCategory.UserAnnotation)
            {
                var userAnnotationField = new EditableEnumerableField(eventValueTitle,
                   255, !isReadonlyMode, EnumerateUserAnnotations());
                userAnnotationField.ValueChanged += UserAnnotationChanged;
                // Preselection is only made when the original event is in this category. Otherwise
                // its annotation text or type name would not match any item.
                if (_category == _eventEditor.OriginalEvent.Template.Category)
                    userAnnotationField.DisplayValue = userAnnotationField.FindItem(GetEventSubCategoryString(_eventEditor.OriginalEvent));
                _subCategory = userAnnotationField;
                UpdateEventValueFields(EventType.TCM_Manual_Annotation);
            }
            else
            {
                var subCategoryField = new EnumerableField<EventSubCategoryItem>(eventValueTitle, 0, false, !isReadonlyMode, EnumerateSubCategories(_category));
                subCategoryField.ValueChanged += EventSubCategoryChanged;
                if (_category == _eventEditor.OriginalEvent.Template.Category)
                {
                    // If the original event's value is not listed, the first item is used. An
                    // empty list leaves null.
                    subCategoryField.DisplayValue = subCategoryField.FindItem(GetEventSubCategoryString(_eventEditor.OriginalEvent)) ?? subCategoryField.Items.FirstOrDefault();
                } 
                else if (subCategoryField.Items.Count > 0)
                    subCategoryField.DisplayValue = subCategoryField.Items.First();
                // IsValid casts on this exact shape. _subCategory must be either an
                // EditableEnumerableField or an EnumerableFieldWrapper around
                // EnumerableField<EventSubCategoryItem>.
                _subCategory = new EnumerableFieldWrapper(subCategoryField);
                UpdateEventValueFields(GetEventType(subCategoryField.DisplayValue));
            }
        }

        /// <summary>
        /// Gets a value indicating if the current entered state of the view-model is valid
        /// </summary>
        public bool IsValid
        {
            get
            {
                bool subCategoryValid;

                if (_subCategory is EditableEnumerableField)
                    subCategoryValid = ((EditableEnumerableField) _subCategory).IsValid;
                else
                {
                    var subCategoryViewModel = (EnumerableField<EventSubCategoryItem>) ((EnumerableFieldWrapper) _subCategory).EnumerableViewModel;
                    subCategoryValid = subCategoryViewModel.IsValid;
                }

                // An empty value list counts as valid.
                bool eventValuesValid = _eventValues.All(v => v.IsValid);
                
                return subCategoryValid && eventValuesValid;
            }
        }

        /// <summary>
        /// Gets the list of available subcategories
        /// </summary>
        public ViewModelBase SubCategory
        {
            get
            {
                return _subCategory;
            }
        }
        
        /// <summary>
        /// Gets the list of event-values for the selected subcategory
        /// </summary>
        public ObservableCollection<EventValueField> EventValues
        {
            get
            {
                return _eventValues;
            }
        }

        /// <summary>
        /// Gets a value that describes what category/type a specified incident-event
        /// would be suitable for.
        /// </summary>
        /// <param name="caseEvent">The event to get category/type for. Should only be events that
        /// actually originates from a device and not virtual events</param>
        /// <returns>A value to show on an enumerating list item</returns>
        private static string GetEventSubCategoryString(ICaseEventEntity caseEvent)
        {
            // Obtain the "value" we want to use for the event in the event selection list
            switch (caseEvent.Template.Category)
            {
                // For the Technical Comment event we want to use the annotation, which might lead to
                // entries such as "My dog ate my manual"
                case EventCategory.UserAnnotation:

                // For the CPR meanings set we want to use the textual value for the event
                case EventCategory.CPRAnnotation:
                    // TechnicalComment falls through into the CPR case, and this check separates
                    // them. CPR stores an alias, so it is parsed back to the meaning and
                    // localized, which matches the display text EnumerateSubCategories gives its
                    // items.
                    if (caseEvent.Template.Category == EventCategory.CPRAnnotation)
                    {
                        var s = caseEvent.GetStringEventValueOrDefault(EventValue.String0500, String.Empty);
                        var meaning = EnumParser.ParseByAlias<EventCPRMeaning>(s);
                        return meaning.ToLocalizedString();
                    }
                    return caseEvent.GetStringEventValueOrDefault(EventValue.String0500, String.Empty);

                // For all other events use the type of the event
                default:
                    // Matches the names EnumerateSubCategories uses for its non-CPR items, so
                    // FindItem can locate the original event.
                    return caseEvent.RepositorySession.StorageType.GetEventTypeName(caseEvent.Type);
            }
        }

        /// <summary>
        /// Returns localized user annotations
        /// </summary>
        public IEnumerable<string> EnumerateUserAnnotations()
        {
            // The current annotation comes first, so it stays selectable even when it is not
            // configured. Distinct keeps the first occurrence, so a configured duplicate does not
            // move it from the top.
            return _eventEditor.OriginalEvent.GetFormattedEventValueOrDefault(EventValue.String0500, string.Empty).ToSingleElementEnumerable().
                Concat(_eventEditor.OriginalEvent.RepositorySession.ConfigurationAccessor.
                        GetSelectionItemList(SelectionItemCategory.UserAnnotation).Select(x => x.Text).
                        Where(t => !string.IsNullOrEmpty(t)).OrderBy(txt => txt)).Distinct();
        }

        /// <summary>
        /// Enumerates all available subcategories for a category
        /// </summary>
        /// <param name="category">The category to enumerate subcategories for</param>
        /// <returns>Enumeration of subcategories</returns>
        private IEnumerable<EventSubCategoryItem> EnumerateSubCategories(EventCategory category)
        {
            // All CPR items share EventType.eIECPRAnnotationText and differ only in alias. Meanings without
            // an alias are skipped.
            if (category == EventCategory.CPRAnnotation)
            {
                // Since we're dealing with CPR-group; we don't need to enumerate all events
                // in the EventTemplate-structure. Instead we'll use the EventCPRMeaning-enumeration
                 return Enum.GetValues(typeof (EventCPRMeaning)).Cast<EventCPRMeaning>().
                    Select(m => new {Meaning = m, Alias = m.GetAlias()}).Where(p => !String.IsNullOrEmpty(p.Alias)).
                    Select(p => new EventSubCategoryItem(EventType.eIECPRAnnotationText, p.Meaning.ToLocalizedString(), p.Alias));
            }

            IEventEntityTemplateList eventList = EntityTemplates.EventTemplates.SelectByCategory(category).
                SelectByStorageType(_eventEditor.OriginalEvent.RepositorySession.StorageType);

            // TCM_Annotation is never offered. Items are ordered by their ToString text.
            return eventList.Where(p => p.Key != EventType.TCM_Annotation).
                             Select(p => new EventSubCategoryItem(p.Key, _eventEditor.OriginalEvent.RepositorySession.StorageType.GetEventTypeName(p.Key), string.Empty)).
                             OrderBy(x => x.ToString());
        }
		
        /// <summary>
        /// Sets the current list of event-values to enter for the selected subcategory
        /// </summary>
        /// <param name="eventType"></param>
        private void UpdateEventValueFields(EventType eventType)
        {
            // Cleared in place rather than replaced, because the readonly collection is what the
            // view binds to.
            _eventValues.Clear();

            // No eventvalues for technical comments
            if (eventType == EventType.TCM_Manual_Annotation || eventType == EventType.eIECPRAnnotationText)
                return;

            IEventEntityTemplate template = EntityTemplates.EventTemplates.ByType(eventType);
            foreach (IEventValueEntityTemplate valueTemplate in template.Values)
            {
                bool isInteger = valueTemplate.DataType == EventValueDataType.Int32;
                // The specific value types are checked before the general integer rule, so they
                // take precedence over ValidateIntegerValue.
                var eventValue = new EventValueField(_eventEditor, isInteger ? 15 : 255, valueTemplate, !_isReadonlyMode);
                if (valueTemplate.ValueType == EventValue.EnergyMeasured)
                    eventValue.ValidationHandler = EventEditValidation.ValidateShockEnergyValue;
                else if (valueTemplate.ValueType == EventValue.CPRProcedureAttemptCount)
                    eventValue.ValidationHandler = EventEditValidation.ValidateNumberOfAttemptsValue;
                else if (isInteger)
                    eventValue.ValidationHandler = EventEditValidation.ValidateIntegerValue;
                _eventValues.Add(eventValue);
            }
        }

        /// <summary>
        /// Gets the event type for a specified subcategory item
        /// </summary>
        /// <param name="subCategory">The subcategory item to get event type for</param>
        private EventType GetEventType(EventSubCategoryItem subCategory)
        {
            // Technical comments always map to the manual annotation type, whatever the item.
            if (_category == EventCategory.UserAnnotation)
                return EventType.TCM_Manual_Annotation;

            // Used when no subcategory is selected.
            if (subCategory == null)
                return EventType.Max;

            return subCategory.EventType;
        }
        
        /// <summary>
        /// Callback from the subcategory viewmodel when we are entering a new custom user annotation
        /// </summary>
        /// <param name="userAnnotation">The new, entered, user-annotation</param>
        private void UserAnnotationChanged(string userAnnotation)
        {
            // The annotation is stored on every edit. The value fields are rebuilt only when the
            // type actually changes.
            _eventEditor.ModifyEventValue(EventValue.String0500, userAnnotation);

            if (_eventEditor.EventType != EventType.TCM_Manual_Annotation)
            {
                _eventEditor.EventType = EventType.TCM_Manual_Annotation;
                UpdateEventValueFields(EventType.TCM_Manual_Annotation);
            }
        }

        /// <summary>
        /// Callback from the subcategory viewmodel when the user is selecting either a new
        /// subcategory or an (known) user-annotation
        /// </summary>
        /// <param name="subCategoryObject">The new, selected, subcategory</param>
        private void EventSubCategoryChanged(EventSubCategoryItem subCategoryObject)
        {
            EventSubCategoryItem subCategory = subCategoryObject;

            if (subCategory == null)
                throw new ArgumentException("subCategoryObject");

            // User-annotation
            EventType eventType = GetEventType(subCategory);
            switch (eventType)
            {
                case EventType.TCM_Manual_Annotation:
                    // When entering a pre-made standard user-annotation we should store this (known) annotation
                    // into the event.
                    _eventEditor.ModifyEventValue(EventValue.String0500, subCategory.ToString());
                    break;

                case EventType.eIECPRAnnotationText:
                    // CPR items share one type, so the selected meaning is recorded as annotation
                    // text. GetEventSubCategoryString reads it back with ParseByAlias.
                    _eventEditor.ModifyEventValue(EventValue.String0500, subCategory.AnnotationText);
                    break;
            }

            // Reselecting an item of the same type keeps the value fields and whatever was entered
            // in them.
            if (_eventEditor.EventType != eventType)
            {
                _eventEditor.EventType = eventType;
                UpdateEventValueFields(eventType);
            }
        }
    }
}
