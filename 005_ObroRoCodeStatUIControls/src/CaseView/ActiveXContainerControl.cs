using System;
using System.Windows;
using System.Windows.Forms;
using ObroRo.Common.Presentation.WindowsFormsHosting;

namespace ObroRo.CodeStat.UI.Controls.CaseView
{
    /// <summary>Base class for hosting an ActiveX control within a wrapping WPF Window</summary>
    public abstract class ActiveXContainerControl : CalibratedControl
    {
        /// <summary>
        /// Grab WindowsFormsHost that wraps the ActiveX control handled by this container.
        /// This method has to be overridden in derived classes to make the container
        /// work correctly.
        /// </summary>
        /// <returns>WindowsFormsHost wrapping the ActiveX control.</returns>
        protected abstract FreezableWindowsFormsHost GetActiveXHost();


        /// <summary>
        /// Grab content ActiveX control handled by this container.
        /// This method has to be overridden in derived classes to make the container
        /// work correctly.
        /// </summary>
        /// <returns>Content ActiveX control.</returns>
        protected abstract AxHost GetActiveXControl();


        /// <summary>Setup itself as an active X container</summary>
        protected ActiveXContainerControl()
        {
            // These handlers are virtual, so derived containers extend them with an override
            // rather than subscribing again.
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// OnLoaded called after the layout occured to force
        /// instantiation of ActiveX content control.
        /// </summary>
        protected virtual void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Creation is forced on Loaded so the ActiveX control exists even when nothing in the
            // XAML has touched it.
            ForceActiveXControlCreation();
        }

        /// <summary>
        /// OnUnloaded hides the content control because after the control is freed
        /// accessing the underlying ActiveX content control creates it.
        /// </summary>
        protected virtual void OnUnloaded(object sender, RoutedEventArgs e)
        {
            FreezableWindowsFormsHost fw = GetActiveXHost();

            if (fw != null)
            {
                // Without a host there is nothing to hide.
                fw.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>Launch launcher when requested</summary>
        protected void OnCalibrationRequest(object sender, EventArgs e)
        {
            // This has an event-handler signature so it can be attached directly to an event that
            // requests calibration.
            RequestScreenCalibration();
        }

        /// <summary>
        /// This is a helper method that ensures the access the described
        /// ActiveX untrusted wrapper does even if it was not actually used via
        /// the XAML.
        /// </summary>
        protected void ForceActiveXControlCreation()
        {
            FreezableWindowsFormsHost fw = GetActiveXHost();
            if (fw != null)
            {
                // The host is made visible for a moment so ApplyTemplate builds it even when it is
                // hidden or collapsed. The old visibility is then restored, so callers see no
                // change.
                Visibility currVisibility = fw.Visibility;
                fw.Visibility = Visibility.Visible;
                fw.ApplyTemplate();
                fw.Visibility = currVisibility;
            }
        }

        /// <summary>
        /// This method has to be overridden to set initialize the
        /// underlying ActiveX with the required data.
        /// </summary>
        protected abstract void InitializeActiveX();
    }
}
