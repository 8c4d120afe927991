/*
 * Keeps a list of port descriptions and passes counting, indexing, enumeration, adding, finding
 * and sorting straight to the inner List. Reload here only empties the list. Derived lists
 * override it to clear the list and then refill it from their own sources.
 */
using System.Collections;
using System.Collections.Generic;

using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm.Abstract;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.DevComm
{
    internal class PortInfoList : IPortInfoList
    {
        private readonly List<IPortInfo> _portInfoCollection = new List<IPortInfo>();

        public virtual void Reload()
        {
            _portInfoCollection.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return _portInfoCollection.GetEnumerator();
        }

        IEnumerator<IPortInfo> IEnumerable<IPortInfo>.GetEnumerator()
        {
            return _portInfoCollection.GetEnumerator();
        }

        public int Count
        {
            get
            {
                return _portInfoCollection.Count;
            }
        }

        /// <summary>
        /// An out-of-range index throws ArgumentOutOfRangeException from the inner list.
        /// </summary>
        public IPortInfo this[int idx]
        {
            get
            {
                return _portInfoCollection[idx];
            }
        }

        public void AddRange(IEnumerable<IPortInfo> portInfos)
        {
            _portInfoCollection.AddRange(portInfos);
        }

        public void Add(IPortInfo portInfo)
        {
            _portInfoCollection.Add(portInfo);
        }

        /// <summary>
        /// Returns the first matching port, or null when none match.
        /// </summary>
        public IPortInfo Find(System.Predicate<IPortInfo> predicate)
        {
            return _portInfoCollection.Find(predicate);
        }

        public void Sort(System.Comparison<IPortInfo> comparison)
        {
            _portInfoCollection.Sort(comparison);
        }
    }
}
