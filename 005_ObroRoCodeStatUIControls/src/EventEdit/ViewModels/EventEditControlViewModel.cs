/*
 * Builds the field view models for an event editing form and wires each editable field's
 * ValueChanged to the matching property of an EventEditor, which holds the pending changes. Every
 * field is read-only when the entity tree is not open as writable. Category and subcategory fields
 * exist only for editable events. Choosing a category clears the editor's event values and shows a
 * subcategory selector that is cached per category. CanUpdateEvent combines the editor's own check
 * with the validity of every field, and UpdateEvent hands the work to the editor to produce the
 * updated entity.
 */
namespace ObroRo.CodeStat.UI.Controls.EventEdit.ViewModels
{
    using System.Linq;
    using System.Collections.Generic;
    using CodeStat.Presentation.Core;
    using global::Common.FeatureKey.Abstract;
    using Common.Presentation.Core;
    using CodeStatDataModel.Entities.Abstract;
    using CodeStatDataModel.Entities.Enumerations;
    using CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
    using CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
    using CSS.ToolBox.ServiceLocator;
    using CSS.ToolBox.ServiceLocator.Abstract;
    using FieldsViewModels;
    using Resources;
    using UI.Controls.BusinessLogic;

    public class EventEditControlViewModel : ChildAsyncViewModel
    {
        private readonly EventEditor _eventEditor;
        private readonly TextField _date;
        private readonly TextField _time;
        private readonly EditableEnumerableField _provider;
        private readonly TextFieldWithEditPopup _note;
        private readonly EnumerableField<EnumLocalizer<EventCategory>> _category;
        private readonly EnumerableFieldWrapper _categoryWrapper;
        private readonly BooleanField _includeWaveform;
        private readonly BooleanField _disableCprEventBehavior;
        /// <summary>
        /// Selecting a category a second time reuses the view model built the first time instead of
        /// creating a new one.
        /// </summary>
        private readonly Dictionary<EventCategory, EventSubCategorySelectionViewModel> _eventSubCategoriesCache;
        private EventSubCategorySelectionViewModel _eventSubCategory;
        private readonly bool _isReadonlyMode;

        //Constructors
        public EventEditControlViewModel(ICaseEventEntity caseEvent, IRootContext rootContext)
            : base(rootContext)
        {
            _eventEditor = new EventEditor(caseEvent);
            _eventSubCategoriesCache = new Dictionary<EventCategory, EventSubCategorySelectionViewModel>();
            // This flag is computed once. Each field receives its negation as its editable flag.
            _isReadonlyMode = !caseEvent.EntityTreeManager.IsOpenAsWritable;

            // Date and time are created as not editable and get no ValueChanged handler, so they
            // only display the editor's strings.
            _date = new TextField(LocalizableEventEditStrings.Date, 255, false)
            {
                DisplayValue = _eventEditor.DateString
            };

            _time = new TextField(LocalizableEventEditStrings.Time, 255, false)
            {
                DisplayValue = _eventEditor.TimeString
            };

            // The provider choices are the configured event providers' ids, sorted in ascending
            // order.
            var providers = from p in _eventEditor.OriginalEvent.RepositorySession.ConfigurationAccessor.EventProviders
                            select p.ProviderId;

            var sortedProviders = providers.OrderBy(x => x);

            _provider = new EditableEnumerableField(LocalizableEventEditStrings.Provider, CodeStatDataModel.ValidationConstants.MaxProviderIdTextLength, !_isReadonlyMode, sortedProviders);
            _provider.ValueChanged += provider => { _eventEditor.ProviderId = provider; };
            _provider.DisplayValue = _eventEditor.ProviderId;

            var noteField = new TextField(LocalizableEventEditStrings.Note, CodeStatDataModel.ValidationConstants.MaxEventNoteTextLength, !_isReadonlyMode);
            noteField.ValueChanged += note => { _eventEditor.Note = note.ToString(); };
            noteField.DisplayValue = _eventEditor.Note;
            // The note field is wrapped for popup editing, and CanUpdateEvent reads its validity
            // through _note.TextField.
            _note = new TextFieldWithEditPopup(RootContext, noteField);

            if (_eventEditor.IsEventEditable)
            {
                // When the EditResusReports trait is enabled, the list has four entries with
                // CPRAnnotation first. Otherwise it has three.
                var hasCreateResusReportAceessPermissions = ApplicationWideServices.Lookup<IConfigurationService>()
                    .Configuration.FeatureSpecificSettings.FeatureInfo.FeatureKeyInfo.IsEnabled(TraitTypeEnum.EditResusReports);

                //If user does not have "create (resuscitation) report" rights, then Resuscitation Report category is not shown to him in event category list
                var allEventCategories = hasCreateResusReportAceessPermissions 
                    ? new[]
                    {
                        LocalizationHelper.CreateLocalizer(EventCategory.CPRAnnotation),
                        LocalizationHelper.CreateLocalizer(EventCategory.Assessment),
                        LocalizationHelper.CreateLocalizer(EventCategory.Procedure),
                        LocalizationHelper.CreateLocalizer(EventCategory.Outcome)
                    }
                    : new[]
                    {
                        LocalizationHelper.CreateLocalizer(EventCategory.Assessment),
                        LocalizationHelper.CreateLocalizer(EventCategory.Procedure),
                        LocalizationHelper.CreateLocalizer(EventCategory.Outcome)
                    };

                // For events that are not editable, _category and _categoryWrapper stay null, so
                // the Category property returns null and CanUpdateEvent skips the category check.
                _category = new EnumerableField<EnumLocalizer<EventCategory>>(LocalizableEventEditStrings.Category,
                    255, false, !_isReadonlyMode, allEventCategories);
                _category.ValueChanged += CategoryChanged;
                // The initial selection is found by comparing localized strings with the original
                // template's category. For example, a template in CPRAnnotation while the trait is
                // disabled matches nothing and yields null.
                _category.DisplayValue = allEventCategories.FirstOrDefault(c => c.LocalizedValue == _eventEditor.OriginalEvent.Template.Category.ToLocalizedString());
                _categoryWrapper = new EnumerableFieldWrapper(_category);
            }

            _includeWaveform = new BooleanField(LocalizableEventEditStrings.IncludeWaveform, !_isReadonlyMode);
            _includeWaveform.ValueChanged += value => { _eventEditor.IncludeWaveform = value; };
            _includeWaveform.DisplayValue = _eventEditor.IncludeWaveform;
            // The checkbox is hidden for uneditable events and for events of type
            // CPRHighLevelDeviceEvent.
            _includeWaveform.IsVisible = _eventEditor.IsEventEditable && _eventEditor.OriginalEvent.Type != ObroRo.Interop.LifenetInterfaceDefs.EventType.CPRHighLevelDeviceEvent;

            _disableCprEventBehavior = new BooleanField(LocalizableEventEditStrings.DisableCprEventBehavior, !_isReadonlyMode);
            _disableCprEventBehavior.ValueChanged += value => { _eventEditor.DisableCPRAnnotation = value; };
            // The checkbox starts checked only when the original event's CPR meaning is already
            // Disabled. It is shown only when that meaning can be disabled.
            _disableCprEventBehavior.DisplayValue = _eventEditor.OriginalEvent.GetCPRMeaning() == EventCPRMeaning.Disabled;
            _disableCprEventBehavior.IsVisible = _eventEditor.OriginalEvent.CanDisableCPRMeaning();
        }

        //Properties
        public TextField Date { get { return _date; } }
        public TextField Time { get { return _time; } }
        public EditableEnumerableField Provider { get { return _provider; } }
        public TextFieldWithEditPopup Note { get { return _note; } }
        public EnumerableFieldWrapper Category { get { return _categoryWrapper; } }
        public EventSubCategorySelectionViewModel EventSubCategory { get { return _eventSubCategory; } private set { ChangeRefProperty("EventSubCategory", ref _eventSubCategory, value); } }
        public BooleanField IncludeWaveform { get { return _includeWaveform; } }
        public BooleanField DisableCprEventBehavior { get { return _disableCprEventBehavior; } }

        //Event handlers
        private void CategoryChanged(EnumLocalizer<EventCategory> eventCategory)
        {
            // Event values are cleared on every category change, including a change to no
            // category.
            _eventEditor.ClearEventValues();

            EventSubCategorySelectionViewModel categoryViewModel = null;
            // A null category skips the lookup, so EventSubCategory becomes null and is ignored by
            // CanUpdateEvent.
            if (eventCategory != null && !_eventSubCategoriesCache.TryGetValue(eventCategory.Value, out categoryViewModel))
            {
                categoryViewModel = new EventSubCategorySelectionViewModel(eventCategory.Value, _eventEditor, _isReadonlyMode);
                _eventSubCategoriesCache.Add(eventCategory.Value, categoryViewModel);
            }

            EventSubCategory = categoryViewModel;
        }

        //Methods
        public bool CanUpdateEvent()
        {
            // The property is read once into a local, so the null test and the IsValid call use
            // the same instance.
            var subCategory = EventSubCategory;

            // The && operators short-circuit, so the editor's own check runs first and the field
            // checks run only if it passes.
            return _eventEditor.CanUpdateEvent() 
                && _provider.IsValid
                && _note.TextField.IsValid
                && _includeWaveform.IsValid
                && _disableCprEventBehavior.IsValid
                && (_category == null || _category.IsValid)
                && (subCategory == null || subCategory.IsValid);
        }

        /// <summary>
        /// This method does not call CanUpdateEvent itself, so callers are expected to check it
        /// first.
        /// </summary>
        public ICaseEventEntity UpdateEvent()
        {
            return _eventEditor.UpdateEvent();
        }
    }
}
