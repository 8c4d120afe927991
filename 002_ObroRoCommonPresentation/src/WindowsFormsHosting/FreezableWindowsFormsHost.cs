/*
 * WPF control that hosts a Windows Forms control and can swap it for a still picture of it.
 * Turning IsFrozen true hides the child through ChildVisibility and, if the control is loaded,
 * visible and has a child, first draws the child to a bitmap exposed as FrozenImage. Turning it
 * false drops the picture and sets ChildVisibility back to Visible. Child, FrozenImage and
 * ChildVisibility raise PropertyChanged only when their value actually changes. Disposal clears
 * native focus held inside the child, disposes the child, and raises Disposed and a change of
 * IsDisposed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.CSS.ToolBox.Events;
using ObroRo.Common.Presentation.Core;
using WFControl = System.Windows.Forms.Control;
using System.Windows.Controls;

namespace ObroRo.Common.Presentation.WindowsFormsHosting
{
    /// <summary>
    /// Stores drawing of native control.
    /// To draw use <see cref="FreezableWindowsFormsHost"/> property <see cref="FreezableWindowsFormsHost.FrozenImage"/>
    /// </summary>
    [ContentProperty("Child")]
    public class FreezableWindowsFormsHost : Control, INotifyPropertyChanged, IDisposable, INotifyDisposed
    {
        #region Dependency properties declaration

        #region IsFrozen

        /// <summary/>
        public static readonly DependencyProperty IsFrozenProperty =
            DependencyProperty.Register("IsFrozen", typeof(bool), typeof(FreezableWindowsFormsHost),
            new PropertyMetadata(false, IsFrozenChanged));

        #endregion

        #endregion

        static FreezableWindowsFormsHost()
        {
            // Points the default style key at this type, so the default style is looked up by this
            // type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FreezableWindowsFormsHost),
                new FrameworkPropertyMetadata(typeof(FreezableWindowsFormsHost)));
        }

        public FreezableWindowsFormsHost()
        {
            DebugHelper.TrackInstanceCreated(this);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region INotifyDisposed

        public event EventHandler Disposed;

        private void InvokeDisposed()
        {
            var handler = Disposed; if (handler != null) handler(this, System.EventArgs.Empty);
        }

        public bool IsDisposed { get; private set; }

        #endregion

        /// <summary>
        /// A second call returns at once. IsDisposed is set in the finally block, so the instance
        /// counts as disposed even if disposing the child throws; Disposed and the IsDisposed
        /// change are raised only on the disposing path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (IsDisposed) return;

            try
            {
                if (disposing)
                {
                    WFControl child = this.Child;
                    if (child != null)
                    {
                        // Focus is cleared before the child is disposed, while its window handle
                        // still exists to be compared.
                        ResetFocus(child);
                        child.Dispose();
                    }

                    DebugHelper.TrackInstanceDisposed(this);
                }
            }
            finally
            {
                IsDisposed = true;

                if (disposing)
                {
                    InvokeDisposed();
                    InvokePropertyChanged("IsDisposed");
                }
            }
        }

        // http://stackoverflow.com/questions/5547494/in-a-wpf-winforms-host-scenario-should-the-winforms-child-handle-disposed-even/6052942#6052942
        private static void ResetFocus(WFControl control)
        {
            // Native focus is cleared only when the focused window is a descendant of the child's
            // window; focus anywhere else is left alone.
            IntPtr focusedHandle = NativeMethods.GetFocus();
            if (!NativeMethods.IsChild(control.Handle, focusedHandle)) return;

            NativeMethods.SetFocus(IntPtr.Zero);
        }

        #endregion

        #region IsFrozen

        public bool IsFrozen
        {
            get { return (bool)GetValue(IsFrozenProperty); }
            set { SetValue(IsFrozenProperty, value); }
        }

        private static void IsFrozenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var thisobj = (FreezableWindowsFormsHost)d;

            bool oldIsFrozen = (bool)e.OldValue;
            bool newIsFrozen = (bool)e.NewValue;
            // Repeated values, and any change on a disposed instance, are ignored.
            if (oldIsFrozen == newIsFrozen || thisobj.IsDisposed) return;

            WFControl child = thisobj.Child;

            // The snapshot is taken only when there is something on screen to draw; in every other
            // case, including unfreezing, FrozenImage is reset to null.
            if (newIsFrozen && thisobj.IsLoaded && thisobj.IsVisible && child != null)
            {
                var image = ImagingHelper.DrawToBitmapSource(child);
                // Freezing makes the bitmap read-only and usable across threads.
                if (image.CanFreeze)
                {
                    image.Freeze();
                }
                thisobj.FrozenImage = image;
            }
            else
            {
                thisobj.FrozenImage = null;
            }

            // Focus is read before the child is hidden; if the child had it when freezing, the
            // host takes focus so keyboard focus does not stay in the hidden child.
            bool isFocused = child != null && child.Focused;
            thisobj.ChildVisibility = newIsFrozen ? Visibility.Hidden : Visibility.Visible;
            if (newIsFrozen)
            {
                if (isFocused)
                {
                    thisobj.Focus();
                }
            }
        }

        #endregion

        #region Child

        public WFControl Child
        {
            get { return _child; }
            set
            {
                if (ReferenceEquals(_child, value)) return;
                _child = value;
                InvokePropertyChanged("Child");
            }
        }
        private WFControl _child;

        #endregion

        #region FrozenImage

        public ImageSource FrozenImage
        {
            get
            {
                return _frozenImage;
            }
            private set
            {
                if (ReferenceEquals(_frozenImage, value)) return;
                _frozenImage = value;
                InvokePropertyChanged("FrozenImage");
            }
        }

        private ImageSource _frozenImage;
        #endregion

        #region ChildVisibility

        public Visibility ChildVisibility
        {
            get { return _childVisibility; }
            private set
            {
                if (_childVisibility == value) return;
                _childVisibility = value;
                InvokePropertyChanged("ChildVisibility");
            }
        }

        /// <summary>
        /// Starts as Visibility.Visible, the enum's default value, so the child is shown until the
        /// host is first frozen.
        /// </summary>
        private Visibility _childVisibility;

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void InvokePropertyChanged(string propertyName)
        {
            var ph = PropertyChanged; if (ph != null) ph(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
