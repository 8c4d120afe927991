/*
 * Base class for administration pages. It holds the page's selected state, whether edits are
 * allowed, and a per-property validation table whose entries decide CanOk. The validation helpers
 * record an error text, or an empty string on success, and return the stored value. The
 * constructor looks up the application launcher once and caches whether the importer may run. That
 * cached value gates the open-importer command for the page's lifetime.
 */
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.LifeNetSettings.ConfigurationBag.Components.Abstract;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ApplicationId = ObroRo.LifeNetSettings.ConfigurationBag.Components.Abstract.ApplicationId;

namespace ObroRo.CSS.UI.Administration.ViewModels
{
    public abstract class PageViewModel : ViewModelBase
    {
        private bool _isSelected;

        private readonly bool _canOpenImporter;
        private readonly IApplicationLauncherService _applicationsLauncher;

        /// <summary>
        /// Maps a property name to its current error text, where an empty string means the property
        /// passed validation.
        /// </summary>
        protected Dictionary<string, string> DictionaryOfValidatedFields;

        protected PageViewModel(string displayName, bool allowChanges) : base(displayName)
        {
            DictionaryOfValidatedFields = new Dictionary<string, string>();
            AllowChanges = allowChanges;

            // The launch capability is read only here, so a change in it after construction is not
            // seen by CanOpenImporter.
            _applicationsLauncher = ApplicationWideServices.Lookup<IApplicationLauncherService>();
            _canOpenImporter = _applicationsLauncher.CanRunApplication(ApplicationId.CsImporter);
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                ChangeValueProperty("IsSelected", ref _isSelected, value);
            }
        }

        public virtual ObservableCollection<PageViewModel> Pages
        {
            get { return null; }
        }

        public bool AllowChanges { get; protected set; }

        public virtual bool CanOk()
        {
            // True when every recorded text is null or empty, which includes the case where no
            // property has been validated yet.
            return DictionaryOfValidatedFields.All(validatedField => String.IsNullOrEmpty(validatedField.Value));
        }

        public virtual bool CanApplyChanges()
        {
            // Defaults to false, so only pages that override this ever offer applying changes.
            return false;
        }

        public virtual void SaveChanges()
        {

        }

        public virtual void CancelChanges()
        {

        }

        /// <summary>
        /// Stores the error for the property, overwriting any earlier one, and returns it, so a
        /// validator can return this call directly.
        /// </summary>
        protected string ValidationFailed(string propertyName, string errorText)
        {
            UpdateDictionaryOfValidatedFields(propertyName, errorText);
            return DictionaryOfValidatedFields[propertyName];
        }

        protected string ValidationFailed(string propertyName, string errorFormatString, params object[] parameters)
        {
            // string.Format throws if the format string asks for more parameters than were passed.
            var error = string.Format(errorFormatString, parameters);
            return ValidationFailed(propertyName, error);
        }

        protected string ValidationSucceeded(string propertyName)
        {
            // The entry is kept with an empty value rather than removed, so the property stays
            // recorded as validated.
            UpdateDictionaryOfValidatedFields(propertyName, String.Empty);
            return DictionaryOfValidatedFields[propertyName];
        }

        private void UpdateDictionaryOfValidatedFields(string propertyName, string propertyValue)
        {
            if (!DictionaryOfValidatedFields.ContainsKey(propertyName))
            {
                DictionaryOfValidatedFields.Add(propertyName, propertyValue);
            }
            else
            {
                DictionaryOfValidatedFields[propertyName] = propertyValue;
            }
        }

        private DelegateCommand _openImporterCommand;
        public ICommand OpenImporterCommand
        {
            // The command is created on first access and then reused. Its execution runs through
            // HandleExceptions, and its enabled state follows the cached importer capability.
            get { return _openImporterCommand ?? (_openImporterCommand = new DelegateCommand(() => HandleExceptions(OpenImporterClick), () => CanOpenImporter)); }
        }

        public bool CanOpenImporter
        {
            get { return _canOpenImporter; }
        }

        private void OpenImporterClick()
        {
            // Guards direct calls made while the importer is unavailable, even though the command
            // is disabled in that case.
            if (!CanOpenImporter)
            {
                throw new InvalidOperationException();
            }

            _applicationsLauncher.RunApplication(ApplicationId.CsImporter);
        }

    }
}
