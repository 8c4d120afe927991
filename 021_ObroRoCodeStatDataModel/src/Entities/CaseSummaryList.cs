/*
 * Plain list of case summaries, visible to COM, that adds only an explicit non-generic enumerator
 * for the COM interface.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStatDataModel.Entities
{
    /// <exclude />
    [ProgId("RS10v1CsDataModel.CaseSummaryList")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ICaseSummaryList))]
    [Guid("23538339-4135-45A7-AD9A-CD8BC9E2FB3B")]
    public class CaseSummaryList : List<ICaseSummaryEntity>, ICaseSummaryList
    {
        /// <summary>
        /// Satisfies ICaseSummaryList's non-generic GetEnumerator by returning List's own
        /// enumerator.
        /// </summary>
        IEnumerator ICaseSummaryList.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
