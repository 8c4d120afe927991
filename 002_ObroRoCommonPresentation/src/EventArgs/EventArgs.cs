/*
 * Event argument classes that carry what a view model wants shown or asked, such as a status
 * message, a confirmation question or a file dialog request, and carry the user's answer back.
 * ViewModelBase raises an event with one of these objects, and its subscriber may fill in Result
 * or set Handled. Otherwise the application-wide user interaction service does the work.
 */
#region Using Directives

using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;

#endregion

namespace ObroRo.Common.Presentation.EventArgs
{
    /// <summary>
    /// EventArg for displaying Status messages.
    /// </summary>
    public class StatusEventArgs : System.EventArgs
    {
        public string StatusMessage { get; private set; }
        public MessageBoxImage StatusType { get; private set; }
        /// <summary>
        /// If no subscriber sets this to true, OnStatusDisplay passes the message to the user
        /// interaction service's DisplayStatus.
        /// </summary>
        public bool Handled { get; set; }
        public StatusEventArgs(string statusMessage, MessageBoxImage statusType)
        {
            StatusMessage = statusMessage;
            StatusType = statusType;
        }
    }

    /// <summary>
    /// EventArg for displaying Request for user Confirmation.
    /// </summary>
    public class RequestEventArgs : System.EventArgs
    {
        public string RequestMessage { get; private set; }
        public MessageBoxButton Buttons { get; private set; }
        public MessageBoxImage Icon { get; private set; }
        /// <summary>
        /// This is set by a subscriber, or by DisplayRequest when Handled stays false; until then
        /// it holds the enum default, MessageBoxResult.None.
        /// </summary>
        public MessageBoxResult Result {get; set;}
        public bool Handled { get; set; }

        /// <summary>
        /// With only a message, the request becomes a yes/no question shown with a question icon.
        /// </summary>
        public RequestEventArgs(string requestMessage)
            : this(requestMessage, MessageBoxButton.YesNo, MessageBoxImage.Question)
        {
           
        }
        public RequestEventArgs(string requestMessage,
            MessageBoxButton buttons,
            MessageBoxImage icon)
        {
            this.RequestMessage = requestMessage;
            this.Buttons = buttons;
            this.Icon = icon;
            
        }
    }

    /// <summary>
    /// EventArg for displaying OpenFileDialog for browsing Multiple Files.
    /// </summary>
    public class MultipleFilesForOpenRequestedEventArgs:FileRequestedEventArgs
    {
        /// <summary>
        /// For file requests there is no Handled flag; the service fills this only when the event
        /// has no subscribers at all.
        /// </summary>
        public IEnumerable<string> Result { get; set; }

        public MultipleFilesForOpenRequestedEventArgs(string filter, bool dereferenceLinks)
            : base(filter, dereferenceLinks)
        {
        }
    }

    /// <summary>
    /// EventArg for displaying SaveFileDialog.
    /// </summary>
    public class FileForSaveRequestedEventArgs : FileRequestedEventArgs
    {
        public string Result { get; set; }

        public string DefaultName { get; protected set; }

        public FileForSaveRequestedEventArgs(string filter, bool dereferenceLinks, string defaultName):
            base(filter,dereferenceLinks)
        {
            DefaultName = defaultName;
        }

        /// <summary>
        /// Without a name, DefaultName becomes an empty string rather than null.
        /// </summary>
        public FileForSaveRequestedEventArgs(string filter, bool dereferenceLinks)
            : this(filter, dereferenceLinks, string.Empty) { }
    }
}
