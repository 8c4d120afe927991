/*
 * Equality comparer that treats two device patient records as equal when both DeviceId and
 * DeviceSerialNumber match, for hash-based collections and LINQ set operations.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.ZalleNo.CaseAccess
{
    [SuppressMessage("Microsoft.Interoperability", "CA1409:ComVisibleTypesShouldBeCreatable")]
    internal class DevicePatientRecordByDeviceComparer : IEqualityComparer<IDevicePatientRecordEntity>
    {
        public bool Equals(IDevicePatientRecordEntity x, IDevicePatientRecordEntity y)
        {
            // Two nulls compare equal, while one null against a record compares unequal.
            if (x == null || y == null)
            {
                return ReferenceEquals(x, y);
            }

            return x.DeviceId == y.DeviceId && x.DeviceSerialNumber == y.DeviceSerialNumber;
        }

        public int GetHashCode(IDevicePatientRecordEntity dpr)
        {
            if (dpr == null)
            {
                throw new ArgumentNullException("dpr");
            }

            // This throws on a null record. Records equal by both fields always get the same XOR
            // hash.
            return dpr.DeviceId.GetHashCode() ^ dpr.DeviceSerialNumber.GetHashCode();
        }
    }
}
