/*
 * Declares the COM collection of report identifiers bound to one case event. It mirrors
 * IReport2ReportBindingList, but it holds ReferencingEntityId values and is owned by an
 * ICaseEventEntity. Its new enumerator, indexer and Count hide the base members so that COM sees
 * them under dispatch IDs -4, 0 and 1. CopyItems produces the list for a copied event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils.Attributes;
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    [Guid("91BF9A59-DA4E-4870-B324-C2A192AE8D35")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IReportBindingList : ITrackableCollection<ReferencingEntityId>
    {
        [DispId(-4)]
        new IEnumerator GetEnumerator();

        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        ICaseEventEntity ParentEvent { get; }

        [DispId(0)]
        new ReferencingEntityId this[int index] { get; }

        [DispId(1)]
        new int Count { get; }
        bool Contains(ReferencingEntityId reportId);
        ReferencingEntityId Add(ReferencingEntityId reportId); //Supercedes Microsoft method because we need a return value. It is this method that adds entities to collection
        void Delete(ReferencingEntityId reportId);

        IReportBindingList CopyItems(ICaseEventEntity parentEventForCopy);
    }
}
