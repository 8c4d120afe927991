/*
 * View model for case import settings that edits a time preference and holds a nested
 * identifier-creation view model built from the same IImportingSettings. Edits stay local until
 * SaveChanges writes them back and saves, or until RollbackChanges reloads the settings and reads
 * them again. HasPendingChanges compares the local preference with the stored one and also
 * reflects the nested model, whose own HasPendingChanges notification is forwarded as a change of
 * this one.
 */
using System;
using ObroRo.CSS.ToolBox;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ImportingSettings.Abstract;
using ObroRo.Common.Presentation.Controls.CaseIdentifierCreation;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.Common.Presentation.Controls.CaseImportSettings
{
    public class CaseImportViewModel : ViewModelBase
    {
        private readonly IImportingSettings _settings;
        private readonly IdentifierCreationViewModel _caseIdViewModel;
        private bool _preferAdjustedTime;

       
        public CaseImportViewModel(IImportingSettings settings)
        {
            if (settings == null) throw new ArgumentNullException("settings");

            _settings = settings;
            PreferAdjustedTime = settings.PreferAdjustedTime;

            _caseIdViewModel = new IdentifierCreationViewModel(settings);

            _caseIdViewModel.RegisterPropertyChangedHandler(
                ReflectionHelper.GetPropertyName(_caseIdViewModel, x => x.HasPendingChanges),
                () => NotifyPropertyChanged(ReflectionHelper.GetPropertyName(this, x => x.HasPendingChanges)));

        }

        public IdentifierCreationViewModel CaseIdViewModel
        {
            get { return _caseIdViewModel; }
        }

        #region PreferAdjustedTime / PreferDeviceTime

        [DependsOnProperty("PreferDeviceTime")]
        public bool PreferAdjustedTime
        {
            get { return _preferAdjustedTime; }
            set { this.ChangeValueProperty("PreferAdjustedTime", ref _preferAdjustedTime, value); }
        }

        /// <summary>
        /// Both properties read and write the same field, this one as its negation, so setting
        /// PreferDeviceTime to true stores false in _preferAdjustedTime.
        /// </summary>
        [DependsOnProperty("PreferAdjustedTime")]
        public bool PreferDeviceTime
        {
            get { return !_preferAdjustedTime; }
            set { this.ChangeValueProperty("PreferDeviceTime", ref _preferAdjustedTime, !value); }
        }

        #endregion

        public bool IsValid()
        {
            return _caseIdViewModel.IsValid();
        }

        #region HasPendingChanges

        [DependsOnProperty("PreferAdjustedTime")]
        [DependsOnProperty("PreferDeviceTime")]
        public bool HasPendingChanges
        {
            get { return _caseIdViewModel.HasPendingChanges || (_preferAdjustedTime != _settings.PreferAdjustedTime); }
        }
        #endregion

        #region Methods

        public void RollbackChanges()
        {
            _caseIdViewModel.RollbackChanges();
            // Reload refreshes the stored settings before the preference is read back from them.
            _settings.Reload();
            PreferAdjustedTime = _settings.PreferAdjustedTime;
        }

        public void SaveChanges()
        {
            _caseIdViewModel.SaveChanges();
            _settings.PreferAdjustedTime = _preferAdjustedTime;
            _settings.Save();
            // The field did not change here, but the stored value it is compared with did, so
            // HasPendingChanges has to be raised explicitly.
            NotifyPropertyChanged(ReflectionHelper.GetPropertyName(this, x => x.HasPendingChanges));
        }

        #endregion
    }
}
