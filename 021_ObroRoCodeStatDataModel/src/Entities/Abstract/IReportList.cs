/*
 * Declares the COM list of reports owned by a device patient record, and it combines the
 * trackable-collection and entity-collection contracts. A report is looked up by
 * ReferencingEntityId through ById, created by type through CreateNew, and removed with Delete.
 * CopyItems builds the list for a copied record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils.Attributes;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    [Guid("B30C4DE8-2897-46DE-882C-E7EF87412D95")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IReportList : ITrackableCollection<IReportEntity>, IEntityCollection<IReportEntity>
    {
        [DispId(-4)]
        new IEnumerator GetEnumerator();

        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        IDevicePatientRecordEntity ParentDevicePatientRecord { get; }

        [DispId(0)]
        new IReportEntity this[int index] { get; }
        [DispId(1)]
        new int Count { get; }
        IReportEntity ById(ReferencingEntityId reportId);

        /// <summary>
        /// Hidden from COM because its Func&lt;IReportEntity, bool&gt; parameter is a generic
        /// delegate type that COM cannot marshal.
        /// </summary>
        [ComVisible(false)]
        IReportList SelectAsReadOnly(Func<IReportEntity, bool> selector);
        /// <summary>
        /// IReportEntity declares Type without a setter, so a report's type is chosen through this
        /// argument.
        /// </summary>
        IReportEntity CreateNew(ReportType type);
        IReportEntity AddCopy(IReportEntity entity); //Like an ordinary Add but sets the entity's ParentEntity, clones it.

        void Delete(IReportEntity item);
        void Sort();

        IReportList CopyItems(IDevicePatientRecordEntity parentDevicePatientRecordForCopy);
    }
}
