/*
 * Mirrors the event value list for vital signs. Lookups by SdkEventValue are converted to the
 * data-model kind and answered by the event's vital list, and each hit is wrapped as a
 * VitalSignProxy.
 */
using System.Collections;
using System.Collections.Generic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.SDK.Types;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
	internal class VitalSignListProxy : SdkCollectionProxy<IEventVitalList, IEventVitalEntity, IVitalSign>, IVitalSignList
	{
		public VitalSignListProxy(ISdkEntity parent, IEventVitalList list) : base(parent, list, (p, i) => new VitalSignProxy(p, i))
		{
		}

		#region Implementation of IEnumerable

		IEnumerator IVitalSignList.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		IVitalSign IVitalSignList.this[SdkEventValue vitalType]
		{
			// This indexer is implemented explicitly, so it can be reached only through an
			// IVitalSignList reference and not on the proxy class itself.
			get { return GetProxy(Collection[vitalType.ToOriginalType()]); }
		}

		public int Count
		{
			get { return Collection.Count; }	
		}

		public IVitalSign ByType(SdkEventValue type)
		{
			var proxied = Collection.ByType(type.ToOriginalType());
			// A vital that is not present gives null.
			return proxied == null ? null : GetProxy(proxied);
		}

		public bool Contains(SdkEventValue key)
		{
			// Uses ContainsVital, the vital list's counterpart of the value list's ContainsValue.
			return Collection.ContainsVital(key.ToOriginalType());
		}
	}
}
