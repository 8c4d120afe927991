/*
 * Exposes the data model's comment list to SDK callers as a collection of comment proxies, each
 * built from its entity through GetProxy. Index and count go straight to the wrapped list, and
 * AddNew creates the entity there before wrapping it.
 */
using System.Collections;
using System.Collections.Generic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using Dm = ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
	internal class CaseCommentListProxy : SdkWritableCollectionProxy<Dm.ICaseCommentList, ICaseCommentEntity, ICaseComment>,
		ICaseCommentList
	{
		public CaseCommentListProxy(
			ISdkEntity parent, Dm.ICaseCommentList list)
			: base(parent, list, false, (p, i) => new CaseCommentProxy(p, i))
		{}

		#region Implementation of IEnumerable

		IEnumerator ICaseCommentList.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		public ICaseComment this[int index]
		{
			get { return GetProxy(Collection[index]); }
		}

		public int Count
		{
			get { return Collection.Count; }
		}

		public ICaseComment AddNew()
		{
			var entity = Collection.CreateNew();
			// New comments start with the current local time, so callers only need to fill in the
			// user name and text.
			entity.DateTime = System.DateTime.Now;
			return GetProxy(entity);
		}
	}
}
