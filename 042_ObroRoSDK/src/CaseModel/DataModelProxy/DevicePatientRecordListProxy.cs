/*
 * Gives SDK access to the data model's device patient records. It indexes and counts the wrapped
 * collection directly and wraps each record in a DevicePatientRecordProxy through GetProxy, and it
 * has no members to add or remove records.
 */
using System.Collections;
using System.Collections.Generic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using Dm = ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;

namespace ObroRo.SDK.CaseModel.DataModelProxy
{
	internal class DevicePatientRecordListProxy : SdkCollectionProxy<Dm.IDevicePatientRecordList, IDevicePatientRecordEntity, IDevicePatientRecord>, IDevicePatientRecordList
	{
		public DevicePatientRecordListProxy(ISdkEntity parent, Dm.IDevicePatientRecordList list)
			: base(parent, list, (p, i) => new DevicePatientRecordProxy(p, i))
		{}

		#region Implementation of IEnumerable

		IEnumerator IDevicePatientRecordList.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		public IDevicePatientRecord this[int index]
		{
			// The index is passed through unchanged with no filtering, so bounds checking is left
			// to the wrapped collection.
			get { return GetProxy(Collection[index]); }
		}

		public int Count
		{
			get { return Collection.Count; }
		}
	}
}
