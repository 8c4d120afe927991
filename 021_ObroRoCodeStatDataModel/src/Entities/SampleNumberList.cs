using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;

namespace ObroRo.CodeStatDataModel.Entities
{
    /// <summary>
    /// List of sample numbers collected based on filtering from another list of samples.
    /// </summary>
    [ProgId("RS10v1CsDataModel.SampleNumberList")]
    [Guid("E30CE322-0B3A-40B1-A887-605AA45655D0")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof (ISampleNumberList))]
    [ComVisible(true)]
    public class SampleNumberList : ReadOnlyList<int>, ISampleNumberList
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SampleNumberList"/> class.
        /// </summary>
        public SampleNumberList(ICPRSamplePointsEntity parentCprSamplePoints, List<int> sampleNumbers)
            : base(sampleNumbers)
        {
            // parentCprSamplePoints is not checked, so ParentCPRSamplePoints can be null.
            ParentCPRSamplePoints = parentCprSamplePoints;
        }

        /// <summary>
        /// Gets the parent CPR sample points list from which this instance was calculated.
        /// </summary>
        public ICPRSamplePointsEntity ParentCPRSamplePoints { get; private set; }

        /// <summary>
        /// Returns an enumerator that iterates through all sample numbers in this instance.
        /// </summary>
        IEnumerator ISampleNumberList.GetEnumerator()
        {
            // COM clients see ISampleNumberList, so this explicit non-generic enumerator lets them
            // iterate. It forwards to the list's own enumerator.
            return GetEnumerator();
        }
    }
}
