/*
 * Hosts a viewer control inside a WPF container and keeps it in step with the
 * ViewerContainerViewModel found in DataContext. Loading, DataContext changes and visibility
 * changes drive it: a new view model is subscribed for color scheme changes, the viewer's
 * configuration is pushed, and the device episode is handed to LoadDeviceEpisode only when it is a
 * different instance from the one already loaded. Subclasses supply the host, the control and the
 * load and unload steps; while GetActiveXHost and GetActiveXControl return null, every load
 * attempt stops early. Failures are shown in place of the viewer as red text through LoadingError.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ObroRo.CodeStatDataModel.Utils.ReferenceManager.COMAdapters;
using ObroRo.Common.Presentation.WindowsFormsHosting;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView
{
    /// <summary>
    /// Container control for ActiveX using WindowsFormsHost.
    /// </summary>
    public class ViewerContainerControl : ActiveXContainerControl
    {
        #region Class fields

        /// <summary>
        /// Episode last passed to LoadDeviceEpisode. It is compared by reference to skip reloading
        /// the same instance, and it is cleared on a failure or on any change of LoadingError, so
        /// the next attempt loads again.
        /// </summary>
        IDeviceEpisode _loadedEpisode;
        string _loadingErrorProperty;
        #endregion
        #region Constructor

        /// <summary>
        /// Create default instance.
        /// </summary>
        protected ViewerContainerControl()
        {
            // Both handlers stay attached for the control's lifetime; a DataContext swap only
            // rewires the view model's color scheme event.
            DataContextChanged += ViewerContainerControlDataContextChanged;
            IsVisibleChanged += ViewerContainerControlIsVisibleChanged;
        }

        #endregion
        #region Overrides

        protected override void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            base.OnLoaded(sender, e);
            // Episode loading requires IsLoaded, so an attempt made on a DataContext change before
            // loading is repeated here.
            LoadDeviceEpisodeIfAvailable();
        }

        protected override FreezableWindowsFormsHost GetActiveXHost()
        {
            return null;
        }

        protected override System.Windows.Forms.AxHost GetActiveXControl()
        {
            return null;
        }

        protected override void InitializeActiveX()
        {
            
        }
        #endregion
        #region Helper functions

        void ViewerContainerControlDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Reassigning the same object is a no-op, so animation is not stopped and the episode
            // is not reloaded.
            if (ReferenceEquals(e.OldValue, e.NewValue))
                return;

            ViewerContainerViewModel oldViewModel = e.OldValue as ViewerContainerViewModel;
            ViewerContainerViewModel newViewModel = e.NewValue as ViewerContainerViewModel;

            if (oldViewModel != null)
            {
                // Unsubscribing keeps a replaced view model from triggering configuration updates
                // on this control, and its auto rendering is stopped because it is no longer
                // shown.
                oldViewModel.ColorSchemeChanged -= OnColorSchemeChanged;
                oldViewModel.StopAnimation();
            }

            if (newViewModel != null)
            {
                newViewModel.ColorSchemeChanged += OnColorSchemeChanged;
            }

            // Creation of the hosted control is requested before the load attempt, which returns
            // early while the host or the control is missing.
            ForceActiveXControlCreation();
            LoadDeviceEpisodeIfAvailable();
        }

        protected virtual void OnColorSchemeChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.AxHost viewerAxControl = GetActiveXControl();
            if (!IsLoaded || viewerAxControl == null)
                return;

            UpdateConfiguration(viewerAxControl);
        }

        void ViewerContainerControlIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ViewerContainerViewModel viewModel = ViewerContainerViewModel;
            if (viewModel != null)
            {
                // Any visibility change, whether showing or hiding, stops the view model's auto
                // rendering.
                viewModel.StopAnimation();
        }
        }

        void LoadDeviceEpisodeIfAvailable()
        {
            try
            {
                FreezableWindowsFormsHost viewerHost = GetActiveXHost();
                System.Windows.Forms.AxHost viewerAxControl = GetActiveXControl();
                ViewerContainerViewModel viewModel = ViewerContainerViewModel;

                // A missing precondition is not treated as an error; a later Loaded or DataContext
                // change retries the load.
                if (!IsLoaded || viewerHost == null || viewerAxControl == null || viewModel == null)
                    return;

                IDeviceEpisodeReference episodeReference = viewModel.DeviceEpisode;
                if (episodeReference == null)
                    return;

                // Configuration is pushed on every attempt, even when the episode is unchanged, so
                // changed settings or a new active color scheme reach the viewer.
                UpdateConfiguration(viewerAxControl);

                IDeviceEpisode episode = episodeReference.Value;
                // For example, if the reference yields the same episode object as last time, the
                // viewer keeps its content; a new object causes unload, load and caching.
                if (!ReferenceEquals(episode, _loadedEpisode))
                {
                    //Prevent rendering while we are switching from one episode to another:
                    viewerHost.Visibility = Visibility.Collapsed;

                    UnloadDeviceEpisode();
                    LoadDeviceEpisode(episode, viewModel.ReportEntity.ParentDevicePatientRecord);
                    _loadedEpisode = episode;
                }

                // The host is shown again only after a successful switch; if LoadDeviceEpisode
                // throws, it stays collapsed and the error template is shown instead.
                viewerHost.Visibility = Visibility.Visible;

                LoadingError = null;
            }
            catch (Exception ex)
            {
                // Forgetting the episode makes the next attempt reload it rather than treat it as
                // already shown.
                _loadedEpisode = null;
                LoadingError = string.Format(LocalizableCaseViewStrings.CannotLoadDeviceReportViewFormatString, AppEventLogger.GetShortExceptionMessage(ex));
            }
        }

        void UpdateConfiguration(System.Windows.Forms.AxHost viewerAxControl)
        {
            // A viewer without IConfigurableViewer gets no settings, but InitializeActiveX still
            // runs for every control.
            IConfigurableViewer configurableViewer = viewerAxControl.GetOcx() as IConfigurableViewer;
            if (configurableViewer != null)
            {
                // The configuration is looked up from the application-wide service on each call,
                // so the currently active scheme is used.
                IProductConfiguration configuration = ApplicationWideServices.Lookup<IConfigurationService>().Configuration;
                configurableViewer.SetConfiguration(configuration.FeatureSpecificSettings);
                configurableViewer.SetColorScheme(configuration.FeatureSpecificSettings.DisplayColorSchemasConfig.ActiveScheme);
            }

            InitializeActiveX();
        }

        protected virtual void LoadDeviceEpisode(IDeviceEpisode episode, IDevicePatientRecordEntity dprEntity)
        {
        }

        protected virtual void UnloadDeviceEpisode()
        {
        }

        /// <summary>
        /// Attempts to call the EditPrimaryEventCommand.
        /// </summary>
        /// <returns>true if the command was executed, false otherwise</returns>
        protected bool TryEditPrimaryEvent()
        {
            var viewModel = ViewerContainerViewModel;
            // EditPrimaryEvent throws InvalidOperationException when there is no primary event, an
            // async task is running or a blocking popup is open; checking CanExecute first turns
            // those cases into a false return.
            if (viewModel != null && viewModel.EditPrimaryEventCommand.CanExecute(null))
            {
                viewModel.EditPrimaryEventCommand.Execute(null);
                return true;
            }

            return false;
        }
        #endregion
        #region Properties

        /// <summary>
        /// Returns the ViewerContainerViewModel instance.
        /// <remarks>
        /// Shorthand for <code>DataContext as ViewerContainerViewModel</code>.
        /// </remarks>
        /// </summary>
        protected ViewerContainerViewModel ViewerContainerViewModel
        {
            get { return DataContext as ViewerContainerViewModel; }
        }

        protected string LoadingError
        {
            get
            {
                return _loadingErrorProperty;
            }
            set
            {
                // An equal string returns early, so repeated null assignments after successful
                // loads leave the cached episode and the template untouched.
                if (value == _loadingErrorProperty)
                    return;

                _loadingErrorProperty = value;
                _loadedEpisode = null;

                if (string.IsNullOrEmpty(value))
                {
                    // Clearing the local error template lets the template from the style or the
                    // default apply again, which restores the viewer.
                    this.ClearValue(TemplateProperty);
                }
                else
                {
                    // Show a textbox with error message.
                    var nestedElementFactory = new FrameworkElementFactory(typeof(TextBlock));
                    nestedElementFactory.SetValue(MarginProperty, new Thickness(8, 4, 0, 0));
                    nestedElementFactory.SetValue(TextBlock.TextProperty, value);
                    nestedElementFactory.SetValue(TextBlock.ForegroundProperty, new SolidColorBrush(Colors.Red));
                    nestedElementFactory.SetValue(TextBlock.FontStyleProperty, FontStyles.Italic);
                    nestedElementFactory.SetValue(TextBlock.FontSizeProperty, 14.0);
                    nestedElementFactory.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap);

                    // A local Template replaces the whole visual tree, so the hosted viewer is not
                    // displayed while an error is set.
                    Template = new ControlTemplate(typeof(ViewerContainerControl))
                    {
                        VisualTree = nestedElementFactory
                    };
                }
            }
        }
        #endregion
    }
}
