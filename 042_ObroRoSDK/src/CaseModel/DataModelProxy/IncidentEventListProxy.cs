/*
 * Wraps a data-model list of incident events so each item is exposed as an IncidentEventProxy.
 * Proxies come from the base class cache, so the same entity always yields the same proxy object.
 */
using System.Collections;
using System.Collections.Generic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using Dm = ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
    /// <summary>
    ///     Encapsulates information about list of incident events
    /// </summary>
    internal class IncidentEventListProxy : SdkCollectionProxy<Dm.IIncidentEventList, IIncidentEventEntity, IIncidentEvent>, IIncidentEventList
    {
        /// <summary>
        /// The factory receives this list proxy as the parent of each event proxy, because the base
        /// GetProxy passes itself.
        /// </summary>
        public IncidentEventListProxy(ISdkEntity parent, Dm.IIncidentEventList list)
            : base(parent, list, (p, i) => new IncidentEventProxy(p, i))
        {
        }

        #region IEnumerable<IIncidentEvent> Members

        IEnumerator IIncidentEventList.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region IIncidentEventList Members

        public IIncidentEvent this[int index]
        {
            // Indexes the raw collection directly, without FilterEntity or TranslateIndex, so
            // indexing and enumeration agree only while no filter is overridden.
            get { return GetProxy(this.Collection[index]); }
        }

        public int Count
        {
            get { return Collection.Count; }
        }

        #endregion
    }
}
