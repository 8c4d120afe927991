/*
 * Exposes an event's values to the SDK, keyed by SdkEventValue. Each lookup converts the SDK kind
 * with ToOriginalType, queries the data model list, and wraps any hit in an EventValueProxy.
 */
using System.Collections;
using System.Collections.Generic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using Dm = ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.SDK.Types;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
	internal class EventValueListProxy : SdkCollectionProxy<Dm.IEventValueList, IEventValueEntity, IEventValue>, IEventValueList
	{
		public EventValueListProxy(ISdkEntity parent, Dm.IEventValueList list) : base(parent, list, (p, i) => new EventValueProxy(p, i))
		{
		}
		#region Implementation of IEnumerable

		IEnumerator IEventValueList.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		public IEventValue this[SdkEventValue valueType]
		{
			// Use ByType to get null for a missing kind. This indexer leaves a missing kind to the
			// wrapped collection's own indexer.
			get { return GetProxy(Collection[valueType.ToOriginalType()]); }
		}

		public int Count
		{
			get { return Collection.Count; }
		}

		public IEventValue ByType(SdkEventValue type)
		{
			var proxied = Collection.ByType(type.ToOriginalType());
			// A kind that is not in the list gives null rather than a proxy.
			return proxied == null ? null : GetProxy(proxied);
		}

		public bool Contains(SdkEventValue key)
		{
			return Collection.ContainsValue(key.ToOriginalType());
		}
	}
}
