/*
 * A generic view model that pairs any item with a display name for list-style controls.
 * DisplayName changes go through ChangeRefProperty from the base class, and ToString returns the
 * display name so that controls falling back to ToString show that text.
 */
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CSS.UI.Administration.ViewModels
{
    public class ItemsControlViewModelBase<T> : ViewModelBase
    {
        #region fields

        private string _displayName;

        #endregion
        #region c'tor

        public ItemsControlViewModelBase(T itemsControlUnit, string displayName)
        {
            ItemsControlUnit = itemsControlUnit;
            DisplayName = displayName;
        }

        #endregion
        #region properties

        /// <summary>
        /// Gets the item used to display the enum.
        /// </summary>
        public T ItemsControlUnit { get; private set; }

        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                ChangeRefProperty("DisplayName", ref _displayName, value);
            }
        }

        #endregion
        #region methods

        /// <summary>
        /// Returns null if the instance was built with a null display name.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        #endregion
    }
}
