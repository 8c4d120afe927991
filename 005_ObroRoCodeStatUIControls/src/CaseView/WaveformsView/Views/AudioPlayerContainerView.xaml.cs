/*
 * Wraps an ActiveX media player hosted in WPF for a device episode's audio. Loading points the
 * player at the view model's playlist path, and unloading stops playback and clears the URL.
 * Hiding the view pauses playback, or stops it when pause is unavailable. Player errors are shown
 * as an error status through the application-wide user interaction service.
 */
using AxObroRo.Interop.WMP;
using ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Common.Presentation.WindowsFormsHosting;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using System;
using System.Windows;
using AxHost = System.Windows.Forms.AxHost;
using Grid = System.Windows.Controls.Grid;
using MessageBoxImage = System.Windows.MessageBoxImage;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.Views
{
    public partial class AudioPlayerContainerView
    {
        public AudioPlayerContainerView()
        {
            InitializeComponent();

            IsVisibleChanged += AudioPlayerContainerViewIsVisibleChanged;
        }

        protected override void LoadDeviceEpisode(IDeviceEpisode episode, IDevicePatientRecordEntity dprEntity)
        {
            var viewModel = ViewerContainerViewModel as AudioPlayerContainerViewModel;

            // Only an AudioPlayerContainerViewModel supplies a playlist path; with no view model
            // or another type, the player's URL is left as it was.
            if (viewModel != null) _playerAxControl.URL = viewModel.PlaylistFilePath;
        }

        protected override void UnloadDeviceEpisode()
        {
            // stop is called only when the player reports it available; the URL is then cleared so
            // the episode's playlist is no longer loaded.
            if (_playerAxControl.Ctlcontrols.isAvailable["stop"]) _playerAxControl.Ctlcontrols.stop();
            _playerAxControl.URL = string.Empty;
        }

        protected override AxHost GetActiveXControl()
        {
            return _playerAxControl;
        }

        protected override FreezableWindowsFormsHost GetActiveXHost()
        {
            return _viewerHost;
        }

        private void AudioPlayerContainerViewIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only hiding matters here; becoming visible leaves playback as it is.
            if (IsVisible)
            {
                return;
            }

            //Forcing the ActiveX control to be created in case it isn't already
            ForceActiveXControlCreation();

            // Pause keeps the playback position; stop is the fallback, and if neither is available
            // nothing happens.
            if (_playerAxControl.Ctlcontrols.isAvailable["pause"])
            {
                _playerAxControl.Ctlcontrols.pause();
            }
            else if(_playerAxControl.Ctlcontrols.isAvailable["stop"])
            {
                _playerAxControl.Ctlcontrols.stop();
            }
        }

        private void PlayerAxControlErrorEvent(object sender, EventArgs e)
        {
            // Only the first entry of the player's error list is reported.
            var description = _playerAxControl.Error[0].errorDescription;

            ApplicationWideServices.Lookup<IUserInteractionService>().DisplayStatus(description, MessageBoxImage.Error);
        }
    }
}
