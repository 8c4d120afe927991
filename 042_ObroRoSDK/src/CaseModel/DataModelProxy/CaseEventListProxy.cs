/*
 * Presents the data model's event list through the SDK with hidden events filtered out. The base
 * class gets a predicate that keeps only entities whose IsHidden is false, and index and id
 * lookups go through that filter.
 */
using ObroRo.CodeStatDataModel.Entities.Abstract;
using Dm = ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
	internal class CaseEventListProxy : SdkFilteringWritableCollectionProxy<Dm.ICaseEventList, ICaseEventEntity, ICaseEvent>, ICaseEventList
	{
		/// <summary>
		/// Lists built through this constructor are read-only.
		/// </summary>
		public CaseEventListProxy(ISdkEntity parent, Dm.ICaseEventList list) : this(parent, list, true)
		{
		}

		public CaseEventListProxy(ISdkEntity parent, Dm.ICaseEventList list, bool isReadOnly) : base(parent, list, isReadOnly,
			(p, i) => new CaseEventProxy(p, i), e => ! e.IsHidden)
		{
		}

		#region Implementation of ICaseEventList

		System.Collections.IEnumerator ICaseEventList.GetEnumerator()
		{
			return GetEnumerator();
		}

		public ICaseEvent this[int index]
		{
			// The caller's index counts only visible events, so TranslateIndex converts it to a
			// position in the full wrapped collection before the lookup.
			get { return GetProxy(Collection[TranslateIndex(index)]); }
		}

		public ICaseEvent ById(ReferencingEntityId id)
		{
			var proxied = Collection.ById(id);
			// An id that is unknown or that belongs to a hidden event gives null rather than a
			// proxy.
			return proxied == null || !FilterEntity(proxied) ? null : GetProxy(proxied);
		}

		#endregion
	}
}
