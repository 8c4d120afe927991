/*
 * Event data holding the selection item that is about to be deleted; a null item is rejected, so
 * handlers can rely on Item being set.
 */
using System;

namespace ObroRo.CSS.UI.Administration.ViewModels.Events
{
    public class SelectionItemDeletingEventArgs : EventArgs
    {
        #region properties
        
        public SelectionItemEntityViewModel Item { get; private set; }

        #endregion
        #region c'tor

        public SelectionItemDeletingEventArgs(SelectionItemEntityViewModel item)
        {
            if (item == null) throw new ArgumentNullException("item");

            Item = item;
        }

        #endregion
    }
}
