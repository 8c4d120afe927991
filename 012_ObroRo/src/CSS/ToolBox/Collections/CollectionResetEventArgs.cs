/*
 * Carries the full item lists from before and after a collection reset. The constructor takes the
 * new items first and the old items second.
 */
using System;
using System.Collections;

namespace ObroRo.CSS.ToolBox.Collections
{
    public class CollectionResetEventArgs : EventArgs
    {
        public IList OldItems { get; private set; }
        public IList NewItems { get; private set; }

        public CollectionResetEventArgs(IList newItems, IList oldItems)
        {
            NewItems = newItems;
            OldItems = oldItems;
        }
    }
}
