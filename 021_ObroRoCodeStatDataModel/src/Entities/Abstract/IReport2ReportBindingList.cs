/*
 * Declares the COM collection of ReportDPRIdPair values owned by a report; it is the type behind
 * IReportEntity.SecondaryReportBindings. The enumerator, indexer and Count are re-declared with
 * new so they carry standard dispatch IDs: -4 for enumeration, 0 for the default indexed value and
 * 1 for Count. Pairs are added with Add, which returns a pair, and removed with Delete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Remoting.Messaging;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils.Attributes;
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    [Guid("A82756E0-E53A-4B54-8775-090FBBC2C564")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IReport2ReportBindingList : ITrackableCollection<ReportDPRIdPair>
    {
        [DispId(-4)]
        new IEnumerator GetEnumerator();

        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        IReportEntity ParentReport { get; }

        [DispId(0)]
        new ReportDPRIdPair this[int index] { get;  }

        [DispId(1)]
        new int Count { get; }
        bool Contains(ReportDPRIdPair reportDPRIdPair);
        ReportDPRIdPair Add(ReportDPRIdPair reportDPRIdPair); //Supercedes Microsoft method because we need a return value. It is this method that adds entities to collection
        void Delete(ReportDPRIdPair reportDPRIdPair);

        IReport2ReportBindingList CopyItems(IReportEntity parentReportForCopy);
    }
}
