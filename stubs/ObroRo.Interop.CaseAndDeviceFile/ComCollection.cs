// Stand-in for ObroRo.Interop.CaseAndDeviceFile (interop of the native case-file and device-episode component):
// the base of its collections. As in the type library, items are indexed from 1 to Count; enumeration walks a
// snapshot, so items can be removed while enumerating.
using System;
using System.Collections;
using System.Collections.Generic;

namespace ObroRo.Interop.CaseAndDeviceFile
{
    internal abstract class ComCollection<TItem> : IEnumerable
    {
        protected readonly List<TItem> Items = new List<TItem>();

        public int Count
        {
            get { return Items.Count; }
        }

        protected TItem ItemAt(int index)
        {
            if (index < 1 || index > Items.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return Items[index - 1];
        }

        protected void RemoveAt(int index)
        {
            ItemAt(index);
            Items.RemoveAt(index - 1);
        }

        public IEnumerator GetEnumerator()
        {
            return Items.ToArray().GetEnumerator();
        }
    }
}
