/*
 * A service that talks with the user through message boxes and file choosers. It shows a status
 * message and asks a question whose answer comes back as a MessageBoxResult. It also asks for one
 * or several files to open or a file to save, and shows the about box.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;

namespace ObroRo.CSS.ToolBox.ServiceLocator.Abstract
{
    [ComVisible(true)]
    public interface IUserInteractionService : IService
    {
        void DisplayStatus(string message, MessageBoxImage icon);

        MessageBoxResult DisplayRequest(string message, MessageBoxButton buttons, MessageBoxImage icon);

        string RequestSingleFileForOpen(string filter, bool dereferenceLinks);

        IEnumerable<string> RequestMultipleFilesForOpen(string filter, bool dereferenceLinks);

        string RequestFileForSave(string filter, bool dereferenceLinks, string defaultName);

        void ShowAboutBox();
    }
}
