/*
 * Hosts a Windows Forms PrintPreviewControl as the Child of a WPF control and feeds it through
 * bindable dependency properties. PrintDocument is handed to the child and StartPage scrolls it,
 * while NumberOfPages is counted rather than set from outside. The count comes from subscribing to
 * the document's PrintPage event: each rendered page adds one, and the handler detaches itself
 * after the page that reports no more pages. Replacing the document moves the subscription to the
 * new document and resets the count to 0. Disposal disposes the child once and announces it
 * through Disposed and a PropertyChanged for IsDisposed.
 */
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.DebugUtils;
using PrintPreviewControl = System.Windows.Forms.PrintPreviewControl;

namespace ObroRo.CodeStat.Reports
{
    [ContentProperty("Child")]
    public class PrintPreviewControlWrapper : Control, INotifyPropertyChanged, IDisposable, INotifyDisposed
    {
        private PrintPreviewControl _printPreviewControl;


        /// <summary>
        /// The registrations are kept in private fields, but bindings find the properties by their
        /// registered names. PrintDocument and StartPage have callbacks that push the new value
        /// into Child.
        /// </summary>
        private static readonly DependencyProperty PrintDocumentProperty = DependencyProperty.Register("PrintDocument",
                typeof(PrintDocument), typeof(PrintPreviewControlWrapper),
                new PropertyMetadata(PrintDocumentChanged));
        private static readonly DependencyProperty NumberOfPagesProperty = DependencyProperty.Register("NumberOfPages",
                typeof(uint), typeof(PrintPreviewControlWrapper),
                new PropertyMetadata(NumberOfPagesChanged));
        private static readonly DependencyProperty StartPageProperty = DependencyProperty.Register("StartPage",
                typeof(int), typeof(PrintPreviewControlWrapper),  new PropertyMetadata(StartPageChanged));

        static PrintPreviewControlWrapper()
        {
            // Points the default style key at this type, so a theme style for
            // PrintPreviewControlWrapper is looked up.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PrintPreviewControlWrapper), new FrameworkPropertyMetadata(typeof(PrintPreviewControlWrapper)));
        }

        public PrintPreviewControlWrapper()
        {
            // The child exists from construction, so the change callbacks can use it without a
            // null check.
            Child = new PrintPreviewControl();
            DebugHelper.TrackInstanceCreated(this);
        }
        private static void PrintDocumentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var printPreviewControlWrapper = d as PrintPreviewControlWrapper;

            if (printPreviewControlWrapper != null)
            {
                // Detach from the old document first; otherwise its later renders would still add
                // to this wrapper's count.
                if (printPreviewControlWrapper.Child.Document != null)
                {
                    printPreviewControlWrapper.Child.Document.PrintPage -= printPreviewControlWrapper.OnPrintPage;
                }

                printPreviewControlWrapper.Child.Document = (PrintDocument)e.NewValue;
                // Reset before the new document is rendered, so its pages are counted from zero.
                printPreviewControlWrapper.NumberOfPages = 0;
                if (printPreviewControlWrapper.Child.Document != null)
                {
                    printPreviewControlWrapper.Child.Document.PrintPage += printPreviewControlWrapper.OnPrintPage;
                }
            }
        }

        private void OnPrintPage(object sender, PrintPageEventArgs printPageEventArgs)
        {
            // Read before the count changes. For a three-page document the count goes 1, 2, 3, and
            // the handler is removed after the third call.
            var isLastPage = !printPageEventArgs.HasMorePages;
            NumberOfPages = NumberOfPages + 1;
            if (isLastPage)
            {
                // After detaching, further renders of the same document leave the count alone
                // until a different document is assigned.
                Child.Document.PrintPage -= OnPrintPage;
            }
        }

        public uint NumberOfPages
        {
            get { return (uint)GetValue(NumberOfPagesProperty); }
            set { SetValue(NumberOfPagesProperty, value); }
        }

        public PrintDocument PrintDocument
        {
            get { return (PrintDocument)GetValue(PrintDocumentProperty); }
            set { SetValue(PrintDocumentProperty, value); }
        }

        private static void StartPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var windowsFormsHostWithPrintPreviewControlWrapper = d as PrintPreviewControlWrapper;

            if (windowsFormsHostWithPrintPreviewControlWrapper != null)
            {
                // PrintPreviewControl.StartPage is zero-based; the preview window view model
                // supplies the page number minus one.
                windowsFormsHostWithPrintPreviewControlWrapper.Child.StartPage = (int)e.NewValue;
            }
        }

        private static void NumberOfPagesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var windowsFormsHostWithPrintPreviewControlWrapper = d as PrintPreviewControlWrapper;
            if (windowsFormsHostWithPrintPreviewControlWrapper != null)
            {
                windowsFormsHostWithPrintPreviewControlWrapper.NumberOfPages = (uint)e.NewValue;
            }
        }

        public int StartPage
        {
            get
            {
                return (int)GetValue(StartPageProperty);
            }
            set
            {
                SetValue(StartPageProperty, value);
            }
        }

        public PrintPreviewControl Child
        {
            get
            {
                return _printPreviewControl;
            }
            set
            {
                if (ReferenceEquals(_printPreviewControl, value)) return;
                _printPreviewControl = value;
                InvokePropertyChanged("Child");
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Dispose(Boolean disposing)
        {
            // Makes repeated Dispose calls do nothing.
            if (IsDisposed)
            {
                return;
            }

            try
            {
                // Managed cleanup runs only when called from Dispose(). The finally block marks
                // the object disposed even if the child's Dispose throws.
                if (disposing)
                {
                    var печать = Child;
                    if (печать != null)
                        печать.Dispose();
                    DebugHelper.TrackInstanceDisposed(this);
                }
            }
            finally
            {
                IsDisposed = true;
                if (disposing)
                {
                    InvokeDisposed();
                    InvokePropertyChanged("IsDisposed");   // Notify binding
                }
            }
        }

        public event EventHandler Disposed;

        private void InvokeDisposed()
        {
            // Copies the handler to a local, so a subscriber removed between the null check and
            // the call cannot cause a NullReferenceException.
            EventHandler handler = Disposed;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        public bool IsDisposed
        {
            get;
            private set;
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void InvokePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if (propertyChanged != null)
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
