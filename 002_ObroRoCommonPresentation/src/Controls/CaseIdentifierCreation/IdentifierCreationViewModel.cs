/*
 * Lets a user edit the incident and patient identifier templates held by the importing settings,
 * and insert macro tokens such as "<Model>" at the current caret. The templates are copied from
 * the settings at construction and edited locally. IsValid and the indexer ask the settings to
 * validate them, SaveChanges writes them back and saves, and RollbackChanges reloads the settings
 * and copies the templates again. The view reports caret positions through the Sink properties and
 * receives the post-insert caret through the Source properties; each pair shares one field per
 * template.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.Resources;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ImportingSettings.Abstract;

namespace ObroRo.Common.Presentation.Controls.CaseIdentifierCreation
{
    public class IdentifierCreationViewModel : ViewModelBase
    {
        #region Data members

        /// <summary>
        /// Fixed list of eight macro tokens with localized display names, wrapped read-only so
        /// bindings cannot add or remove entries.
        /// </summary>
        private readonly ReadOnlyObservableCollection<OptionViewModel<string>> _macros;

        private OptionViewModel<string> _selectedMacro;

        private readonly IImportingSettings _settings;
        /// <summary>
        /// Working copies that differ from the settings until SaveChanges; HasPendingChanges
        /// compares them.
        /// </summary>
        private string _incidentIdTemplate;

        /// <summary>
        /// Character index where the next incident macro insert goes; both incident caret
        /// properties read and write it.
        /// </summary>
        private volatile int _incidentTemplateCaretPosition;
        private string _patientIdTemplate;

        private volatile int _patientTemplateCaretPosition;

        #endregion

        #region Construction


        /// <summary>
        /// Throws ArgumentNullException for null settings; the first macro starts out as both the
        /// selected macro and the option marked IsSelected.
        /// </summary>
        public IdentifierCreationViewModel(IImportingSettings settings) : base(string.Empty)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            _settings = settings;

            _incidentIdTemplate = settings.IncidentIdTemplate;
            _patientIdTemplate = settings.PatientIdTemplate;

            _macros = new ReadOnlyObservableCollection<OptionViewModel<string>>(new ObservableCollection<OptionViewModel<string>>
            {
                new OptionViewModel<string>(LocalizableStrings.CaseIdentificationDeviceId, "<DeviceID>") {IsSelected = true},
                new OptionViewModel<string>(LocalizableStrings.CaseIdentificationDeviceModel, "<Model>"),
                new OptionViewModel<string>(LocalizableStrings.CaseIdentificationDevicePatientRecordId, "<DPRID>"),
                new OptionViewModel<string>(LocalizableStrings.CaseIdentificationDevicePowerOnTime, "<PowerOnTime>"),
                new OptionViewModel<string>(LocalizableStrings.CaseIdentificationDeviceSerialNumber, "<SerialNumber>"),
                new OptionViewModel<string>(LocalizableStrings.CaseIdentificationDeviceSiteNumber, "<Site>"),
                new OptionViewModel<string>(LocalizableStrings.CaseIdentificationIncidentId, "<IncidentID>"),
                new OptionViewModel<string>(LocalizableStrings.CaseIdentificationPatientId, "<PatientID>")
            });

            _selectedMacro = _macros[0];

            // Both commands are enabled only while a macro is selected.
            InsertMacroToIncidentCommand = new DelegateCommand(InsertMacroToIncidentIdTemplate, () => SelectedMacro != null);
            InsertMacroToPatientCommand = new DelegateCommand(InsertMacroToPatientIdTemplate, () => SelectedMacro != null);
        }

        #endregion

        #region  \ Binding Properties \

        public ReadOnlyObservableCollection<OptionViewModel<string>> Macros
        {
            get { return _macros; }
        }

        public OptionViewModel<string> SelectedMacro
        {
            get { return _selectedMacro; }
            set
            {
                if (ReferenceEquals(value, _selectedMacro))
                {
                    return;
                }
                _selectedMacro = value;
                NotifyPropertyChanged("SelectedMacro");
            }
        }

        public string IncidentIdTemplate
        {
            get { return _incidentIdTemplate; }
            set
            {
                if (_incidentIdTemplate == value) return;
                _incidentIdTemplate = value;
                NotifyPropertyChanged("IncidentIdTemplate");
            }
        }

        /// <summary>
        /// Sink and Source share _incidentTemplateCaretPosition and differ only in which change
        /// they raise, so the view can write the caret through one binding and get the updated
        /// caret through the other.
        /// </summary>
        public int IncidentTemplateCaretPositionSink
        {
            get { return _incidentTemplateCaretPosition; }
            set
            {
                if (value == _incidentTemplateCaretPosition) return;
                _incidentTemplateCaretPosition = value;
                NotifyPropertyChanged("IncidentTemplateCaretPositionSink");
            }
        }

        public int IncidentTemplateCaretPositionSource
        {
            get { return _incidentTemplateCaretPosition; }
            set
            {
                if (value == _incidentTemplateCaretPosition) return;
                _incidentTemplateCaretPosition = value;
                NotifyPropertyChanged("IncidentTemplateCaretPositionSource");
            }
        }

        public int PatientTemplateCaretPositionSink
        {
            get { return _patientTemplateCaretPosition; }
            set
            {
                if (value == _patientTemplateCaretPosition) return;
                _patientTemplateCaretPosition = value;
                NotifyPropertyChanged("PatientTemplateCaretPositionSink");
            }
        }

        public int PatientTemplateCaretPositionSource
        {
            get { return _patientTemplateCaretPosition; }
            set
            {
                if (value == _patientTemplateCaretPosition) return;
                _patientTemplateCaretPosition = value;
                NotifyPropertyChanged("PatientTemplateCaretPositionSource");
            }
        }

        public ICommand InsertMacroToIncidentCommand { get; private set; }

        /// <summary>
        /// Inserts the selected macro's token at the caret, e.g. template "ABC", caret 1 and
        /// "&lt;Model&gt;" give "A&lt;Model&gt;BC" with caret 1 + 7 = 8. The caret must lie between
        /// 0 and the template length, or String.Insert throws.
        /// </summary>
        private void InsertMacroToIncidentIdTemplate()
        {
            string macro = SelectedMacro.Value;
            string newTemplate = _incidentIdTemplate.Insert(_incidentTemplateCaretPosition, macro);

            // The insert position is copied before the template is set, so the new caret is
            // computed from it even if handlers of the template change write another caret into
            // the shared field.
            int caretPosition = _incidentTemplateCaretPosition;
            IncidentIdTemplate = newTemplate;
            IncidentTemplateCaretPositionSource = caretPosition + macro.Length;
        }

        public ICommand InsertMacroToPatientCommand { get; private set; }

        /// <summary>
        /// Same steps as the incident insert, working on the patient template and caret.
        /// </summary>
        private void InsertMacroToPatientIdTemplate()
        {
            string macro = SelectedMacro.Value;
            string newTemplate = _patientIdTemplate.Insert(_patientTemplateCaretPosition, macro);

            int caretPosition = _patientTemplateCaretPosition;
            PatientIdTemplate = newTemplate;
            PatientTemplateCaretPositionSource = caretPosition + macro.Length;
        }

        public string PatientIdTemplate
        {
            get { return _patientIdTemplate; }
            set
            {
                if (_patientIdTemplate == value) return;
                _patientIdTemplate = value;
                NotifyPropertyChanged("PatientIdTemplate");
            }
        }

        #endregion

        #region \ Functions \

        /// <summary>
        /// True only if the settings validator returns null or an empty message for both templates.
        /// </summary>
        public bool IsValid()
        {
            return string.IsNullOrEmpty(_settings.ValidateIdentificationTemplate(IncidentIdTemplate)) &&
                   string.IsNullOrEmpty(_settings.ValidateIdentificationTemplate(PatientIdTemplate));
        }

        /// <summary>
        /// True while either working template differs, by ordinal comparison, from the value stored
        /// in the settings.
        /// </summary>
        [DependsOnProperty("IncidentIdTemplate")]
        [DependsOnProperty("PatientIdTemplate")]
        public bool HasPendingChanges
        {
            get
            {
                return !string.Equals(_patientIdTemplate, _settings.PatientIdTemplate, StringComparison.Ordinal) ||
                       !string.Equals(_incidentIdTemplate, _settings.IncidentIdTemplate, StringComparison.Ordinal);
            }
        }

        /// <summary>
        /// Reload comes first so the templates copied afterwards are the stored values; the carets
        /// go back to 0 so the next insert starts at the beginning.
        /// </summary>
        public void RollbackChanges()
        {
            _settings.Reload();

            _incidentTemplateCaretPosition = 0;
            _patientTemplateCaretPosition = 0;

            IncidentIdTemplate = _settings.IncidentIdTemplate;
            PatientIdTemplate = _settings.PatientIdTemplate;
        }

        /// <summary>
        /// Nothing about the templates changes here, only the settings they are compared with, so
        /// HasPendingChanges is raised by hand to report that it is now false.
        /// </summary>
        public void SaveChanges()
        {
            _settings.IncidentIdTemplate = IncidentIdTemplate;
            _settings.PatientIdTemplate = PatientIdTemplate;
            _settings.Save();

            NotifyPropertyChanged("HasPendingChanges");
        }

        #endregion

        #region \ ViewModelBase \

        /// <summary>
        /// Per-property error text: the validator's message for either template, and null, meaning
        /// no error, for any other name.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "IncidentIdTemplate":
                        return _settings.ValidateIdentificationTemplate(IncidentIdTemplate);

                    case "PatientIdTemplate":
                        return _settings.ValidateIdentificationTemplate(PatientIdTemplate);

                    default:
                        return null;
                }
            }
        }

        #endregion
    }
}
