using System.Collections;
using System.Windows.Controls;

namespace ObroRo.Common.Presentation.Controls
{
    /// <summary>
    /// This interface exposes extended ListBox functionality, namely the ability for multiple items
    /// to be selected. The Selected items can be obtained, and all Selected items can be set.
    /// </summary>
	public interface IListBoxEx
	{
        /// <summary>
        /// Holds every selected item, not just one. SelectItems clears this list before selecting
        /// the given items.
        /// </summary>
        IList SelectedItems { get; }

		/// <summary>
		/// Clears the Listbox selections, and sets new selections based on the given
		/// IEnumerable of items.
		/// </summary>
		/// <param name="items">Items to select.</param>
		void SelectItems(IEnumerable items);

		/// <summary>
		/// Event fired when the selected items change.
		/// </summary>
        event SelectionChangedEventHandler SelectionChanged;
	}
}
