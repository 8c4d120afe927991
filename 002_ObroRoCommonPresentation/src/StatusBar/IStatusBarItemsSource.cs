using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ObroRo.Common.Presentation.StatusBar
{
    /// <summary>
    /// Should be implemented by SBSs that contain platform-independent business logic.
    /// </summary>
    public interface IStatusBarItemsSource : INotifyPropertyChanged
    {
        /// <summary>
        /// A read-only view, so consumers can observe changes but cannot add or remove items.
        /// </summary>
        ReadOnlyObservableCollection<StatusBarItemViewModel> StatusBarItems { get; }
    }
}
